/*
 * Logout request. Connect also queues one locally when no session exists, and executing it shows
 * only the login panel.
 */
using Assets.Scripts.Operations;
using UnityEngine.SceneManagement;

public class LogOutRequestSmallSaler : GlobalNetWorkClass
{
    public SessionInfo SessionInfo;
    public override void Exeute()
    {

        UniversalScript.ActivateThisPanelOnly(UniversalScript.LoginPanel);
    }


}
