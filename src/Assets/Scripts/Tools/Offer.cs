using System;
using UnityEngine;

namespace Assets.Scripts.Tools
{
    /// <summary>
    /// Numeric values are explicit because offers are serialized and exchanged with the server;
    /// renumbering would misread stored data.
    /// </summary>
    public enum Operator
    {
        Djezzy = 0,
        Ooredoo = 1,
        Mobilis = 2,
        Pix = 3
    }

    public enum OrderType
    {
        Order0 = 0,
        Order1 = 1,
        Order2 = 2,
        Order3 = 3,
        Order4 = 4,
        Order5 = 5
    }


    public enum ReportStatusTool
    {
        Added = 0,
        Yes = 1,
        No = 2,
        Error = 3

    }
    [System.Serializable]
    public class Offer
    {


        public Operator opt;

        /// <summary>
        /// New offers default to Order1, not Order0, unless the sender sets the type.
        /// </summary>
        public OrderType orderType=OrderType.Order1;

		public bool IsStatic;

        /// <summary>
        /// Every offer starts as Added; the other states are set afterwards.
        /// </summary>
        public ReportStatusTool offerStatus = ReportStatusTool.Added;

        //no Item for some offer with Syntax
        //this offers will help the client send offerSequence to the server
        //name contains name check capitalName on server
        public string name;
        /// <summary>
        /// An empty description means no description is added to the offer.
        /// </summary>
        public string description;//discription in Actual Offer if it's empty no depcrition will be added;


        //offer without and amount where syntax has 100 etc....
        //offer with a defined amount
        public bool fixedAmount;//bool
        /// <summary>
        /// Used when fixedAmount is true.
        /// </summary>
        public int amount;




        //in case of a request offer offered to the system / custom packet
        //we don't need confirmation just show the user the packet he can send it
        public bool offerNeedConfirmation;


        //System needs to show the offer.finder the user can find the offer the answer
        //and return the answer to the system
        public string offerHashFinder; // USSd code
        /// <summary>
        /// The USSD codes are kept as separate steps, so their order matters when they are run.
        /// </summary>
        public string firstUSSDCode;
        public string secondtUSSDCode;
        public string thirdUSSDCode;
        public string fourthUSSDCode;
		public string fifthUSSDCode;


        /// <summary>
        /// -1 marks no confirmation number set.
        /// </summary>
        public int confirmationNumber = -1;


        public string targetNumber;



        #region for checking on the server site offer
        public int ID;
        public DateTime DateTimeOfExution;

        #endregion


        //for flexy de nos jours consomation
        public double OldBalanceTwo;
        public double NewBalanceTwo;


        //for recharging
        //input from amount given from any request
        public double OldBalance;
        public double NewBalance;


        //which number that will receive the product
        //for some report from SmallSaler
        public string siMnumber;
        public string ListOfOffersAsString;
		/// <summary>
		/// -1 marks an offer with no small saler attached.
		/// </summary>
		public int SmallSalerID = -1;



		//for calculation on the backside
		#region used to calculate on the server side good net để احسب الصافي 
		public bool sabaqli;
		/// <summary>
		/// Used together with sabaqli when the server calculates the net amount.
		/// </summary>
		public double sabaqliExpectedAount;
		public bool both;

		#endregion
		public bool IsTelegram;



    }







    /// <summary>
    /// Pending order row, with in and out values filled as the request is processed.
    /// </summary>
    [System.Serializable]
    public class PendingService
    {

        public int Id;
        public string StatusReport;
        public string ItemName;
        public string CategoryName;
        public double Price;





        //for flexyat walcol
        public string InValue1;
        public string InValue2;
        public string InValue3;

        public string OutValue1;
        public string OutValue2;
        public string OutValue3;


        //يتعرف عليه
        public string WholesallerName;
        public int WholesallerID;
        public int SmallSalerID;
        public string SmallSallerName;

        public DateTime TimingIn;
        /// <summary>
        /// Nullable: stays null until the service has finished.
        /// </summary>
        public DateTime? TimingOut;



    }

}
