/*
 * Network operation deriving from GlobalNetWorkClass that carries only a SessionInfo and no
 * further parameters.
 */
using Assets.Scripts.Tools;

namespace Assets.Scripts.Operations
{
    public class RequestGoodHistories : GlobalNetWorkClass
    {


        public SessionInfo SessionInfo;











        #region Params


        #endregion







        public override void Exeute()
        {



        }


    }
}
