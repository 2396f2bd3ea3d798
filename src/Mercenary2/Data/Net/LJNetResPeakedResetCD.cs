/*
 * Passes the sublime arena reset result to the peakedness arena data. ProcessMessage wraps this
 * response in an OPPeakedResetCDResult and sends it as a change result to IdDtPeakedness, the same
 * message kind the ticket purchase result uses.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResPeakedResetCD : LJSublimeArenaResetResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJSublimeArenaResetResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPeakedNessArena.OPPeakedResetCDResult para = new LJDtPeakedNessArena.OPPeakedResetCDResult();
            para.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetChangeResult(
                                            (int)LJDataGlobal.IdDtPeakedness, para));
        }

        #endregion
    }
}
