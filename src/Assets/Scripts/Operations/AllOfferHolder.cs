/*
 * Plain data container grouping a version number with lists of offers, non-static offers and
 * small-saler products.
 */
using Assets.Scripts.Tools;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Operations
{
    public class AllOfferHolder
    {
        public int Version;
        public List<Offer> offers;


        public List<Offer> NonStaticOffers;

        public List<ProductForSmallSaler> productForSmallSalers;
    }

}
