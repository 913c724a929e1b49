/*
 * Server message listing offers; Exeute logs how many arrived, then passes the list unchanged to
 * UniversalScript.DisplayOffers.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Operations;
using Assets.Scripts.Tools;
using UnityEngine;

public class SendListOfOffersToSmallSaler : GlobalNetWorkClass
{

    public List<Offer> offers;
    public override void Exeute()
    {
        Debug.Log("offer count is "+this.offers.Count);
        UniversalScript.DisplayOffers(this.offers);
    }
}
