/*
 * Passes the expedition info reply to the expedition data as an OPExpeditionInfoRes that holds the
 * whole protocol object.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResExpeditionInfo : LJExpeditionInfoResultProtocol, LJINetResponse
    {

        public LJNetResExpeditionInfo()
        {

        }

        #region LJINetResponse 成员

        public MercenarySoldier2.Protocols.LJProtocolCode ProtocolCode
        {
            get { return Cymevel.MercenarySoldier2.Protocols.LJProtocolCode.LJExpeditionInfoResultCmd; }
        }

        #endregion

        public void ProcessMessage()
        {
            LJDtExpedition.OPExpeditionInfoRes res = new LJDtExpedition.OPExpeditionInfoRes();

            res.Res = this;
            // Sent as a query result; res.Res is set to this object, so the receiver gets the
            // reply object itself rather than a copy of its fields.
            LJGame.Instance.SendMessage(this, global::Cymevel.Mercenary2.Message.MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtExpediton, new LJDtOperationParam[] { res }));

        }
    }
}
