/*
 * Splits one VIP message reply into three change results. The month cards and then the big month
 * cards go to the player-me data, each in its own operation, and the whole response goes last to
 * the VIP-pay data. Each send is a separate message, so every receiver handles its own part in
 * that order.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetVipMessageResult : LJVipMessageResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJVipMessageResultCmd; }
        }
        public void ProcessMessage() 
        {
            LJDtPlayerMe.OPChangeMonthCardRes data = new LJDtPlayerMe.OPChangeMonthCardRes();
            // Only the month-card value is copied here, not the whole response.
            data.MonthCard = this.MonthCards;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, data));

            // This second player-me change follows the first one, so the month cards are applied
            // before the big month cards.
            LJDtPlayerMe.OPChangeBigMonthCardRes dataBigMonthCard = new LJDtPlayerMe.OPChangeBigMonthCardRes();
            dataBigMonthCard.BigMonthCard = this.BigMonthCards;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, dataBigMonthCard));

            // 充值
            LJDtVipPay.OPVipMessageResult dataVipPay = new LJDtVipPay.OPVipMessageResult();
            // The VIP-pay data gets the whole response, month-card fields included, after the
            // player-me data has already been sent both card values.
            dataVipPay.Res = this;
            // It goes to the VIP-pay data as a change result.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtVipPay, dataVipPay));

            return;
        }
    }
}
