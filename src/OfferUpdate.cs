/*
 * Server message carrying a full catalogue: static offers, non-static offers, products and a
 * version. Exeute bundles them into an AllOfferHolder and writes it to
 * UniversalScript.VersionPath. It then rebuilds the shared product lists by goods or services, and
 * the per-operator offer lists. Each shared list is replaced by a new list instead of being
 * cleared.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Operations;
using Assets.Scripts.Tools;
using UnityEngine;

public class OfferUpdate : GlobalNetWorkClass
{
    public List<Offer> offers;
    public List<Offer> NonStaticOffers;
    public List<ProductForSmallSaler> productForSmallSalers;
    public int Version;

    public override void Exeute()
    {
        Debug.Log("offer update new version is " + Version);
        // The holder receives the same list references; no list is copied.
        AllOfferHolder allOfferHolder = new AllOfferHolder();
        allOfferHolder.Version = this.Version;
        allOfferHolder.offers = this.offers;
        allOfferHolder.NonStaticOffers = this.NonStaticOffers;
        allOfferHolder.productForSmallSalers = this.productForSmallSalers;

        try
        {
            // The catalogue is cached to disk first so a later start can send its version; a
            // failed write still lets the product lists below be rebuilt.
            try
            {
                // SerialiseToFile deletes any existing file at the path before writing.
                Serializer.SerialiseToFile(allOfferHolder,UniversalScript.VersionPath);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }
            // A null product list throws here. The outer catch then skips the product rebuild, but
            // the offer lists below are still rebuilt.
            Debug.Log("Number of ProductForWholeSaller"+ productForSmallSalers.Count);

            // New lists are assigned instead of clearing the old ones, so code that holds a
            // previous list object still sees its previous contents.
            UniversalScript.ServiceProducts = new List<ProductForSmallSaler>();
            UniversalScript.GoodProducts = new List<ProductForSmallSaler>();
            foreach (ProductForSmallSaler p in productForSmallSalers)
            {
                // These are two separate checks; a product that matches neither value goes into
                // neither list.
                if (p.GoodOrService == GoodOrService.Services)
                {

                    UniversalScript.ServiceProducts.Add(p);
                    Debug.Log(p.Name+" added to SERVICE");
                }

                if (p.GoodOrService == GoodOrService.Goods)
                {
                    UniversalScript.GoodProducts.Add(p);
                    Debug.Log(p.Name + " added to GOODS");
                }

            }





        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }



        // The offer lists are rebuilt outside the try, so an exception in the loops below is not
        // caught in this method.
        UniversalScript.djezzyStaticOffers = new List<Offer>();
        UniversalScript.ooredooStaticOffers = new List<Offer>();
        UniversalScript.mobilisStaticOffers = new List<Offer>();
        UniversalScript.pixXStaticOffers = new List<Offer>();
        UniversalScript.djezzyNonStaticOffers = new List<Offer>();
        UniversalScript.ooredooNonStaticOffers = new List<Offer>();







        // An offer with any other operator value is ignored.
        foreach (Offer offer in offers)
        {
            if (offer.opt == Operator.Djezzy)
            {
                UniversalScript.djezzyStaticOffers.Add(offer);
            }
            else if (offer.opt == Operator.Mobilis)
            {
                UniversalScript.mobilisStaticOffers.Add(offer);
            }
            else if (offer.opt == Operator.Ooredoo)
            {
                UniversalScript.ooredooStaticOffers.Add(offer);
            }
            else if(offer.opt == Operator.Pix)
            {
                UniversalScript.pixXStaticOffers.Add(offer);


            }




        }


        // Only two operators have non-static lists; non-static offers for any other operator are
        // dropped.
        foreach (Offer offer in NonStaticOffers)
        {
            if (offer.opt == Operator.Djezzy)
            {
                UniversalScript.djezzyNonStaticOffers.Add(offer);
            }
            else if (offer.opt == Operator.Ooredoo)
            {
                UniversalScript.ooredooNonStaticOffers.Add(offer);
            }




        }
        Debug.Log("Djezzy " + UniversalScript.djezzyStaticOffers.Count + 
                  "Ooredoo " + UniversalScript.ooredooStaticOffers.Count + 
                  "Mobilis " + UniversalScript.mobilisStaticOffers.Count+
                   "PixX "+UniversalScript.pixXStaticOffers.Count);


        



    }
}
