/*
 * Forwards the recharge fail-log reply to the VIP-pay data. ProcessMessage wraps the response in a
 * fail-log operation and posts it to the data target as a query result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResRechargeFailLogResult : LJRechargeFaildLogResultProtocol, LJINetResponse
    {

        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJRechargeFaildLogResultCmd; }
        }
        public void ProcessMessage()
        {
            LJDtVipPay.OPRechargeFailLogReqResult data = new LJDtVipPay.OPRechargeFailLogReqResult();
            data.Res = this;
            // The VIP-pay id is cast to int here, while most other handlers pass their data id
            // with no cast.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult((int)LJDataGlobal.IdDtVipPay, data));

            return;
        }
        #endregion
    }
}
