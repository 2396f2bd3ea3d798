/*
 * Passes the sublime arena award result to the peakedness arena data. ProcessMessage wraps this
 * response in an OPPeakedGetAwardResult and sends it as a change result to IdDtPeakedness, with
 * the decoded award fields reachable through Res.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResPeakedNessAward : LJSublimeArenaGetAwardResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJSublimeArenaGetAwardResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPeakedNessArena.OPPeakedGetAwardResult para = new LJDtPeakedNessArena.OPPeakedGetAwardResult();
            para.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetChangeResult(
                                            (int) LJDataGlobal.IdDtPeakedness, para));
        }

        #endregion
    }
}
