/*
 * Forwards the recharge validity reply to the VIP-pay data. ProcessMessage wraps the response in a
 * validity operation and posts it to the data target as a query result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResRechargeVaildResult : LJRechargeVaildResultProtocol, LJINetResponse
    {

        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJRechargeVaildResultCmd; }
        }
        public void ProcessMessage()
        {
            LJDtVipPay.OPRechargeVaildResult data = new LJDtVipPay.OPRechargeVaildResult();
            data.Res = this;
            // The target and message kind are the same as the fail-log reply's, so the VIP-pay
            // data tells the two apart only by operation type.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult((int)LJDataGlobal.IdDtVipPay, data));

            return;
        }
        #endregion

    }
}
