/*
 * Passes the sublime arena base info result to the peakedness arena data. ProcessMessage wraps
 * this response in an OPPeakedNessArenaBaseResult and posts it as a query result to
 * IdDtPeakedness, with the decoded fields reachable through Res.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResPeakedNessBase : LJSublimeArenaGetInfoResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJSublimeArenaGetInfoResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPeakedNessArena.OPPeakedNessArenaBaseResult para = new LJDtPeakedNessArena.OPPeakedNessArenaBaseResult();
            para.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetQueryResult(
                                            (int) LJDataGlobal.IdDtPeakedness, para));
        }

        #endregion
    }
}
