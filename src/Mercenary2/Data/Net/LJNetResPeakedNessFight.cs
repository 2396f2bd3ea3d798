/*
 * Passes the sublime arena challenge result to the peakedness arena data. ProcessMessage wraps
 * this response in an OPPeakedFightResult and posts it as a query result to IdDtPeakedness, so the
 * decoded fight outcome travels in Res.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResPeakedNessFight : LJSublimeArenaChallengeResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJSublimeArenaChallengeResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPeakedNessArena.OPPeakedFightResult para = new LJDtPeakedNessArena.OPPeakedFightResult();
            para.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetQueryResult(
                                            (int) LJDataGlobal.IdDtPeakedness, para));
        }

        #endregion
    }
}
