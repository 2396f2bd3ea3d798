/*
 * Passes the expedition relive reply to the expedition data, wrapped in an OPExpeditionReliveRes
 * that holds the received protocol object.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResExpeditionRelive : LJExpeditionReliveResultProtocol, LJINetResponse
    {
        public LJNetResExpeditionRelive()
        {

        }

        #region LJINetResponse 成员

        public MercenarySoldier2.Protocols.LJProtocolCode ProtocolCode
        {
            get { return Cymevel.MercenarySoldier2.Protocols.LJProtocolCode.LJExpeditionReliveResultCmd; }
        }

        #endregion

        public void ProcessMessage()
        {
            LJDtExpedition.OPExpeditionReliveRes res = new LJDtExpedition.OPExpeditionReliveRes();

            res.Res = this;
            // Sent as a change result, so the expedition data handles it through the change path
            // rather than the query path.
            LJGame.Instance.SendMessage(this, global::Cymevel.Mercenary2.Message.MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtExpediton, new LJDtOperationParam[] { res }));
        }
    }
}
