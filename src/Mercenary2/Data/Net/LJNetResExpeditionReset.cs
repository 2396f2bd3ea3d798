/*
 * Hands the expedition reset reply to the expedition data by wrapping this protocol object in an
 * OPExpeditionResetRes.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResExpeditionReset : LJExpeditionResetResultProtocol, LJINetResponse
    {

        public LJNetResExpeditionReset()
        {

        }

        #region LJINetResponse 成员

        public MercenarySoldier2.Protocols.LJProtocolCode ProtocolCode
        {
            get { return Cymevel.MercenarySoldier2.Protocols.LJProtocolCode.LJExpeditionResetResultCmd; }
        }

        #endregion

        public void ProcessMessage()
        {
            LJDtExpedition.OPExpeditionResetRes res = new LJDtExpedition.OPExpeditionResetRes();
            res.Res = this;
            // Sent as a change result to the same expedition data id that the relive and
            // reward-draw replies use.
            LJGame.Instance.SendMessage(this, global::Cymevel.Mercenary2.Message.MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtExpediton, new LJDtOperationParam[] { res }));
        }
    }
}
