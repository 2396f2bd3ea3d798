/*
 * Hands the expedition reward-draw reply to the expedition data, wrapping the protocol object
 * itself in an OPExpeditionDrawRewardRes.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResExpeditionDrawReward : LJExpeditionDrawRewardResultProtocol, LJINetResponse
    {

        public LJNetResExpeditionDrawReward()
        {

        }

        #region LJINetResponse 成员

        public MercenarySoldier2.Protocols.LJProtocolCode ProtocolCode
        {
            get { return Cymevel.MercenarySoldier2.Protocols.LJProtocolCode.LJExpeditionDrawRewardResultCmd; }
        }

        #endregion

        public void ProcessMessage()
        {
            LJDtExpedition.OPExpeditionDrawRewardRes res = new LJDtExpedition.OPExpeditionDrawRewardRes();
            res.Res = this;
            // Sent as a change result to IdDtExpediton, the same data id the other expedition
            // replies use, so all of them arrive at one data object.
            LJGame.Instance.SendMessage(this, global::Cymevel.Mercenary2.Message.MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtExpediton, new LJDtOperationParam[] { res }));
        }
    }
}
