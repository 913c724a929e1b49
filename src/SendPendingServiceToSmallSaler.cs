/*
 * Server message with pending service entries; Exeute passes them to the pending-service display
 * in the order received.
 */
using System.Collections.Generic;
using Assets.Scripts.Tools;

public class SendPendingServiceToSmallSaler : GlobalNetWorkClass
{
    public List<PendingService> pendingServices;
    public override void Exeute()
    {
        UniversalScript.DisplayPendingServiceHistory(pendingServices);
    }
}
