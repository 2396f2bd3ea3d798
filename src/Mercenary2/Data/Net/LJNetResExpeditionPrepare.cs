/*
 * Passes the expedition fight-prepare reply to the expedition data, wrapped in an
 * OPExpeditionFightRes whose Res is this protocol object.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResExpeditionPrepare : LJExpeditionFightPrepareResultProtocol, LJINetResponse
    {

        public LJNetResExpeditionPrepare()
        {

        }

        #region LJINetResponse 成员

        public MercenarySoldier2.Protocols.LJProtocolCode ProtocolCode
        {
            get { return Cymevel.MercenarySoldier2.Protocols.LJProtocolCode.LJExpeditionFightPrepareResultCmd; }
        }

        #endregion

        public void ProcessMessage()
        {
            LJDtExpedition.OPExpeditionFightRes res = new LJDtExpedition.OPExpeditionFightRes();

            res.Res = this;
            // Sent to IdDtExpediton as a query result, like the info and fight-end replies.
            LJGame.Instance.SendMessage(this, global::Cymevel.Mercenary2.Message.MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtExpediton, new LJDtOperationParam[] { res }));

        }
    }
}
