/*
 * Passes the sublime arena top list to the peakedness arena data. ProcessMessage wraps this
 * response in an OPPeakedNessArenaRankingResult and posts it as a query result to IdDtPeakedness,
 * with the decoded ranking entries reachable through Res.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResPeakedNessRanking : LJSublimeArenaGetTopsResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJSublimeArenaGetTopsResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPeakedNessArena.OPPeakedNessArenaRankingResult para = new LJDtPeakedNessArena.OPPeakedNessArenaRankingResult();
            para.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetQueryResult(
                                            (int) LJDataGlobal.IdDtPeakedness, para));
        }

        #endregion
    }
}
