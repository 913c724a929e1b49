/*
 * Reply to a reconnect: it shows the dashboard, reapplies the stored session id and requests
 * offers using the cached catalogue version.
 */
using UnityEngine;

public class ConnectedResponse : GlobalNetWorkClass
{
    public override void Exeute()
    {
        Debug.Log("reconnected success this client is online");
        UniversalScript.ActivateThisPanelOnly(UniversalScript.DashboardPanel);


        Debug.Log("goingf to chech seson info: " + UniversalScript.sessionInfo.Id);
        // This needs sessionInfo to be set; Connect only sends a reconnect when it is not null.
        UniversalScript.SetclientID(UniversalScript.sessionInfo.Id);
        // now check version of offers

        Debug.Log("current version " + UniversalScript.OfferHolder.Version + " checking new offer version... ");
        // SendData serialises and sends on its own thread, so Exeute returns before the request
        // goes out.
        NetWorkScript.SendData(new OfferUpdateRequest
        {

            SessionInfo = UniversalScript.sessionInfo,
            Version = UniversalScript.OfferHolder.Version


        });


    }


}
