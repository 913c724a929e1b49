/*
 * Server message with one offer: Exeute stores it as the chosen Sabaqli offer, opens the Sabaqli
 * panel and fills it through ApplySabaqliInfo.
 */
using Assets.Scripts.Tools;
using UnityEngine;

public class SabaqliToSmallSaller : GlobalNetWorkClass
{

    public Offer offer;
    public override void Exeute()
    {
        Debug.Log("sabaqli bool ");
        UniversalScript.chosenOfferSabaqli = offer;   
       
        UniversalScript.ActivateThisPanel(UniversalScript.SabaqliPanelStatic);
        UniversalScript.SabaqliPanelStatic.GetComponent<ApplySabaqliInfo>().Apply(offer);


    }
}
