/*
 * Passes the sublime arena war record result to the peakedness arena data. ProcessMessage wraps
 * this response in an OPPeakedNessArenaRecordResult and posts it as a query result to
 * IdDtPeakedness, with the decoded records reachable through Res.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResPeakedNessRecord : LJSublimeArenaGetWarRecodeResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJSublimeArenaGetWarRecodeResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPeakedNessArena.OPPeakedNessArenaRecordResult para = new LJDtPeakedNessArena.OPPeakedNessArenaRecordResult();
            para.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetQueryResult(
                                            (int) LJDataGlobal.IdDtPeakedness, para));
        }

        #endregion
    }
}
