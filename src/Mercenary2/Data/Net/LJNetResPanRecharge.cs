/*
 * Passes the energy top-up result to the pan data. Rather than attaching the whole response,
 * ProcessMessage copies only CurrentValue and TodayNum into an OPExchargeRes and sends it as a
 * change result to IdDtPan. Any other decoded fields are left behind.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResPanRecharge : LJExchangeAddEnergyResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJExchangeAddEnergyResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPan.OPExchargeRes para = new LJDtPan.OPExchargeRes();
            para.CurrentValue = CurrentValue;
            para.TodayNum = TodayNum;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetChangeResult(
                                            (int) LJDataGlobal.IdDtPan, para));
        }

        #endregion
    }
}
