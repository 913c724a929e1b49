/// <summary>
/// Server message whose text is passed to UniversalScript.DebugThreadsafeM when it is executed.
/// </summary>
public class DebugThreadsafe : GlobalNetWorkClass
{
    public string Message;
    public override void Exeute()
    {
        UniversalScript.DebugThreadsafeM(Message);
    }
}
