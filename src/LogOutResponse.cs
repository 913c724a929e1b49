/*
 * Server logout reply; executing it shows only the login panel.
 */
using Assets.Scripts;





public class LogOutResponse : GlobalNetWorkClass
{



    public override void Exeute()
    {
        UniversalScript.ActivateThisPanelOnly(UniversalScript.LoginPanel);
    }
}
