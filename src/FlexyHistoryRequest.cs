/*
 * Client-to-server history request that carries the session; its Exeute is empty.
 */
using Assets.Scripts.Operations;

public class FlexyHistoryRequest : GlobalNetWorkClass
{

    public SessionInfo SessionInfo;




    public override void Exeute()
    {
        
    }
}
