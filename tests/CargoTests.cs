/*
 * Checks that a deserialised Cargo envelope queues its message only for the DebugThreadsafe type
 * tag, out of three tags tried. Each envelope is built by serialising a DebugThreadsafe cargo and
 * rewriting its TypeOfCargo tag, then executed; the shared queue is then read under its lock.
 */
using System.Linq;
using Xunit;

[Collection("app")]
public class CargoTests
{
    private readonly App app;

    public CargoTests(App app)
    {
        this.app = app;
    }

    [Fact]
    public void OnlyKnownMessageTypesAreQueued()
    {
        foreach (var type in new[] { "NoSuchMessage", "Repo", "DebugThreadsafe" })
        {
            var envelope = Serializer.SerialiseToString(Cargo.GetInstance(new DebugThreadsafe { Message = "cargo " + type }))
                .Replace(">DebugThreadsafe</TypeOfCargo>", ">" + type + "</TypeOfCargo>");
            ((Cargo)Serializer.DeSerialiseFromString(typeof(Cargo), envelope)).Exeute();
        }

        lock (UniversalScript.Qlock)
        {
            // The "cargo " prefix leaves out any other DebugThreadsafe messages already in the
            // queue.
            var queued = UniversalScript.MessageQueue.ToArray().OfType<DebugThreadsafe>().Select(m => m.Message).Where(m => m.StartsWith("cargo "));
            Assert.Equal(new[] { "cargo DebugThreadsafe" }, queued);
        }
    }
}
