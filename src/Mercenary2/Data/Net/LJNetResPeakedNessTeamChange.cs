/*
 * Passes the sublime arena lineup change result to the peakedness arena data. ProcessMessage wraps
 * this response in an OPPeakedNessTeamChangeResult and posts it as a query result to
 * IdDtPeakedness, with the decoded lineup fields reachable through Res.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResPeakedNessTeamChange : LJSublimeArenaChangeLineupResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJSublimeArenaChangeLineupResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPeakedNessArena.OPPeakedNessTeamChangeResult para = new LJDtPeakedNessArena.OPPeakedNessTeamChangeResult();
            para.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetQueryResult(
                                            (int) LJDataGlobal.IdDtPeakedness, para));
        }

        #endregion
    }
}
