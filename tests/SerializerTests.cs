/*
 * Checks that Serializer round-trips a message through bytes keeping its type and text, returns
 * null for null, and rejects an AllOfferHolder with InvalidDataException.
 */
using Xunit;

public class SerializerTests
{
    [Fact]
    public void ByteArrayRoundTripKeepsTypeAndValues()
    {
        var bytes = Serializer.ObjectToByteArray(new StringMessage { Message = "round trip" });

        var back = Assert.IsType<StringMessage>(Serializer.ByteArrayToObject(bytes));

        Assert.Equal("round trip", back.Message);
        Assert.Null(Serializer.ObjectToByteArray(null));
        Assert.Throws<System.IO.InvalidDataException>(() => Serializer.ByteArrayToObject(Serializer.ObjectToByteArray(new Assets.Scripts.Operations.AllOfferHolder())));
    }
}
