/*
 * Network operation deriving from GlobalNetWorkClass that carries a SessionInfo and a single Offer
 * as parameters.
 */
using Assets.Scripts.Tools;

namespace Assets.Scripts.Operations
{
    public class FlexyFromSmallSaler : GlobalNetWorkClass
    {


        public SessionInfo SessionInfo;












        #region Params

        public Offer offer;




        #endregion







        public override void Exeute()
        {



        }


    }
}
