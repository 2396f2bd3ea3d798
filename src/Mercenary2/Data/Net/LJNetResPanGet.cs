/*
 * Signals the exchange award result to the pan data. ProcessMessage sends a new OPGetRewardRes as
 * a change result to IdDtPan without attaching this response, so none of its decoded fields go
 * along.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResPanGet : LJExchangeGetAwardResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJExchangeGetAwardResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPan.OPGetRewardRes para = new LJDtPan.OPGetRewardRes();
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetChangeResult(
                                            (int) LJDataGlobal.IdDtPan, para));
        }

        #endregion
    }
}
