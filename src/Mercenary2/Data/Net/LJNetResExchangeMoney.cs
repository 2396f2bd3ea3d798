/*
 * Passes the money-exchange reply to the PlayerMe data, wrapping the received protocol object in
 * an OPExchangeMoneyRes.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message.ProtectedData;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResExchangeMoney : LJCharExchangeMoneyResultProtocol, LJINetResponse
    {
        public LJNetResExchangeMoney()
        {

        }

        #region LJINetResponse 成员

        public MercenarySoldier2.Protocols.LJProtocolCode ProtocolCode
        {
            get { return Cymevel.MercenarySoldier2.Protocols.LJProtocolCode.LJCharExchangeMoneyResultCmd; }
        }

        #endregion

        public void ProcessMessage()
        {
            LJDtPlayerMe.OPExchangeMoneyRes res = new LJDtPlayerMe.OPExchangeMoneyRes();
            res.Res = this;
            // Sent as a change result rather than a query result, unlike the info replies such as
            // the hero info one.
            LJGame.Instance.SendMessage(this, global::Cymevel.Mercenary2.Message.MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, new LJDtOperationParam[] { res }));
        }
    }
}
