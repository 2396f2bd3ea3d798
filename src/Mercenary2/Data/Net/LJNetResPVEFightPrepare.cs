/*
 * Passes the PVE fight preparation result to the PVE fight data. ProcessMessage wraps this
 * response in an OPBeginRes and posts it as a query result to IdDtPVEFight, the same data object
 * that later receives the fight-end result.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResPVEFightPrepare : LJPVEFightePrepareResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJPVEFightePrepareResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPVEFight.OPBeginRes para = new LJDtPVEFight.OPBeginRes();
            para.Res = this;

            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetQueryResult(
                                            (int) LJDataGlobal.IdDtPVEFight, para));
        }

        #endregion
    }
}
