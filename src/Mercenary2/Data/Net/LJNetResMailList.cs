/*
 * Forwards the mail list result to the player's own data. ProcessMessage wraps this response in an
 * OPMailRes and sends it as a query result addressed to IdDtPlayerMe, so the receiver gets the
 * whole decoded response through Res.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResMailList : LJMailListResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJMailListResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPlayerMe.OPMailRes para = new LJDtPlayerMe.OPMailRes();
            para.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetQueryResult(
                                            (int) LJDataGlobal.IdDtPlayerMe, para));
        }

        #endregion
    }
}
