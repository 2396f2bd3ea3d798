/*
 * Passes the sublime arena ticket purchase result to the peakedness arena data. ProcessMessage
 * wraps this response in an OPPeakedBuytickResult and sends it as a change result to
 * IdDtPeakedness. The info, fight, ranking, record and lineup results go as query results instead.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResPeakedBuyTick : LJSublimeArenaBuyTicketResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJSublimeArenaBuyTicketResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPeakedNessArena.OPPeakedBuytickResult para = new LJDtPeakedNessArena.OPPeakedBuytickResult();
            para.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetChangeResult(
                                            (int)LJDataGlobal.IdDtPeakedness, para));
        }

        #endregion
    }
}
