/// <summary>
/// Ping reply; refreshing LastConnectedTime keeps the ten-second check from closing the socket.
/// </summary>
public class PongToClient : GlobalNetWorkClass
{
    public override void Exeute()
    {
        NetWorkScript.LastConnectedTime = System.DateTime.Now;
    }


}
