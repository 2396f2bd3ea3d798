using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the view unity ads reply to the PlayerMe data as a change result.
    /// </summary>
    public class LJNetResViewUnityAds : LJCharRewardVideoResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharRewardVideoResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPlayerMe.OPUnityAdsViewResult op = new LJDtPlayerMe.OPUnityAdsViewResult();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, op));
        }
    }
}
