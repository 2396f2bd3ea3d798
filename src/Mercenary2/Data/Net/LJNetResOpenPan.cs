/*
 * Passes the exchange-gold start result to the pan data. ProcessMessage wraps this response in an
 * OPOpenPanRes and sends it as a change result to IdDtPan, the target the play, award and recharge
 * results also use.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResOpenPan : LJExchangeGoldStartResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJExchangeGoldStartResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPan.OPOpenPanRes para = new LJDtPan.OPOpenPanRes();
            para.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetChangeResult(
                                            (int) LJDataGlobal.IdDtPan, para));
        }

        #endregion
    }
}
