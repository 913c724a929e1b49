/*
 * Client-to-server request that carries the session; its Exeute is empty.
 */
using Assets.Scripts.Operations;

public class GetListForResseller : GlobalNetWorkClass
{


    public SessionInfo SessionInfo;

   


    public override void Exeute()
    {
        
    }
}
