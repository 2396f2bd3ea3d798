/*
 * Passes the gold exchange result to the pan data. ProcessMessage wraps this response in an
 * OPPlayRes through Res and sends it as a change result to IdDtPan, so the decoded exchange fields
 * travel with the operation.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResPanPlay : LJCharExchangeGoldResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJExchangeGoldResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPan.OPPlayRes para = new LJDtPan.OPPlayRes();
            para.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetChangeResult(
                                            (int) LJDataGlobal.IdDtPan, para));
        }

        #endregion
    }
}
