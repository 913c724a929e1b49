/*
 * Keep-alive sent when no data has arrived for more than five seconds; its Exeute is empty.
 */
using Assets.Scripts;




public class PingToServer : GlobalNetWorkClass
{
    public override void Exeute()
    {
      
    }
}
