/*
 * Client-to-server request that carries the session; its Exeute is empty.
 */
using Assets.Scripts.Operations;

public class ConvertBonusFromSmallSaler : GlobalNetWorkClass
{
    public SessionInfo SessionInfo;
    public override void Exeute()
    {
    }
}
