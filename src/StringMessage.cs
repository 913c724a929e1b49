/// <summary>
/// Server text message: Exeute opens the message panel, shows the text and hides the loading
/// animation.
/// </summary>
public class StringMessage : GlobalNetWorkClass
{
    public string Message;
    public override void Exeute()
    {
        UniversalScript.ActivateThisPanel(UniversalScript.MessagePanel);
        UniversalScript.MessageText.text = Message;
        UniversalScript.LoadingAnimationPanelStatic.SetActive(false);
    }
}
