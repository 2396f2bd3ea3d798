/*
 * Passes the order-generation reply to the VIP pay data, wrapping the protocol object in an
 * OPGenerateOrderResult.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResGenerateOrderResult : LJGenerateOrderResultProtocol, LJINetResponse
    {
        public LJNetResGenerateOrderResult()
        {

        }

        #region LJINetResponse 成员

        public MercenarySoldier2.Protocols.LJProtocolCode ProtocolCode
        {
            get { return Cymevel.MercenarySoldier2.Protocols.LJProtocolCode.LJGenerateOrderResultCmd; }
        }

        #endregion

        public void ProcessMessage()
        {
            LJDtVipPay.OPGenerateOrderResult res = new LJDtVipPay.OPGenerateOrderResult();
            res.Res = this;
            // Unlike the other replies, this one casts IdDtVipPay to int. The message is a query
            // result, so the pay data gets it as the answer to its query.
            LJGame.Instance.SendMessage(this, global::Cymevel.Mercenary2.Message.MsgTarget.Data, new LJMsgDtOpSetQueryResult((int)LJDataGlobal.IdDtVipPay, new LJDtOperationParam[] { res }));
        }
    }
}
