/*
 * Passes the sublime arena challenger list to the peakedness arena data. ProcessMessage wraps this
 * response in an OPPeakedChallengersResult and sends it to IdDtPeakedness as a change result, not
 * a query result. The decoded challengers are carried through Res.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResPeakedChallengersResult : LJSublimeArenaGetChallengersResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJSublimeArenaGetChallengersResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPeakedNessArena.OPPeakedChallengersResult para = new LJDtPeakedNessArena.OPPeakedChallengersResult();
            para.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetChangeResult(
                                            (int) LJDataGlobal.IdDtPeakedness, para));
        }

        #endregion
    }
}
