/*
 * Server message carrying one offer; its Exeute is empty.
 */
using Assets.Scripts.Tools;

public class SendReportToSmallSaler : GlobalNetWorkClass
{
    public Offer offer;
    public override void Exeute()
    {
      
    }
}
