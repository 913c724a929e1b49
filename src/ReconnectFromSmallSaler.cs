/*
 * Sent by Connect after a new socket opens if a session is stored; its Exeute is empty.
 */
using Assets.Scripts.Operations;

public class ReconnectFromSmallSaler : GlobalNetWorkClass
{
    public SessionInfo sessionInfo;
    public override void Exeute()
    {
        
    }
}
