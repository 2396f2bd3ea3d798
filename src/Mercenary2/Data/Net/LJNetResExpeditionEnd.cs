/*
 * Passes the expedition fight-end reply to the expedition data, wrapping the protocol object in an
 * OPExpeditionFightEndRes.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResExpeditionEnd : LJExpeditionFighteEndResultProtocol, LJINetResponse
    {

        public LJNetResExpeditionEnd()
        {

        }

        #region LJINetResponse 成员

        public MercenarySoldier2.Protocols.LJProtocolCode ProtocolCode
        {
            get { return Cymevel.MercenarySoldier2.Protocols.LJProtocolCode.LJExpeditionFightEndResultCmd; }
        }

        #endregion

        public void ProcessMessage()
        {

            LJDtExpedition.OPExpeditionFightEndRes res = new LJDtExpedition.OPExpeditionFightEndRes();

            res.Res = this;
            // Uses a query-result message, while the reward-draw, relive and reset replies send
            // change results to the same expedition data.
            LJGame.Instance.SendMessage(this, global::Cymevel.Mercenary2.Message.MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtExpediton, new LJDtOperationParam[] { res }));
        }
    }
}
