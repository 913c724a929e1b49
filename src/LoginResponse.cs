/*
 * Successful login reply: it stores the session, shows the dashboard and requests a catalogue
 * update from the cached version.
 */
using System;
using Assets.Scripts.Operations;
using UnityEngine;

public class LoginResponse : GlobalNetWorkClass
{
    public SessionInfo SessionInfo;
    public override void Exeute()
    {


        Debug.Log("login id in success: " + this.SessionInfo.Id);
        // The session must be stored before SetclientID and the request below, which both read it.
        // Connect also checks it to choose between reconnecting and logging out.
        UniversalScript.sessionInfo = this.SessionInfo;
        Debug.Log("login id in success");
        UniversalScript .ActivateThisPanelOnly(UniversalScript.DashboardPanel);
        UniversalScript.SetclientID(UniversalScript.sessionInfo.Id);
        NetWorkScript.SendData(new OfferUpdateRequest
        {

            SessionInfo = UniversalScript.sessionInfo,
            Version = UniversalScript.OfferHolder.Version


        });


    }
}
