/*
 * Passes the hero quality-improve reply to the PlayerMe data, wrapping the protocol object in an
 * LJDtPlayer.OPHeroImproveQualityRes.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResHeroImproveQuality : LJHeroImproveQualityResultProtocol, LJINetResponse
    {
        public LJNetResHeroImproveQuality()
        {

        }

        #region LJINetResponse 成员

        public MercenarySoldier2.Protocols.LJProtocolCode ProtocolCode
        {
            get { return Cymevel.MercenarySoldier2.Protocols.LJProtocolCode.LJHeroImproveQualityResultCmd; }
        }

        #endregion

        public void ProcessMessage()
        {
            LJDtPlayer.OPHeroImproveQualityRes op = new LJDtPlayer.OPHeroImproveQualityRes();
            op.Res = this;
            // The operation type is nested in LJDtPlayer, but the message goes to IdDtPlayerMe as
            // a change result, as the star and star-piece replies do.
            LJGame.Instance.SendMessage(this, global::Cymevel.Mercenary2.Message.MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, new LJDtOperationParam[] { op }));
        }
    }
}
