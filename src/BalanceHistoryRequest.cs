/*
 * Client-to-server request that carries the session; its Exeute body is empty.
 */
using Assets.Scripts.Operations;

public class BalanceHistoryRequest : GlobalNetWorkClass
{

    public SessionInfo SessionInfo;




    public override void Exeute()
    {
        
    }
}
