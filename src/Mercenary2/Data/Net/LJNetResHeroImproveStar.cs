/*
 * Hands the hero star-improve reply to the PlayerMe data, wrapped in an OPHeroImproveStarRes that
 * holds the whole protocol object.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResHeroImproveStar : LJHeroImproveStarResultProtocol, LJINetResponse
    {
        public LJNetResHeroImproveStar()
        {

        }

        #region LJINetResponse 成员

        public MercenarySoldier2.Protocols.LJProtocolCode ProtocolCode
        {
            get { return Cymevel.MercenarySoldier2.Protocols.LJProtocolCode.LJHeroImproveStarResultCmd; }
        }

        #endregion

        public void ProcessMessage()
        {
            LJDtPlayer.OPHeroImproveStarRes op = new LJDtPlayer.OPHeroImproveStarRes();
            op.Res = this;
            // Sent as a change result, like the quality and star-piece improve replies that go to
            // the same data id.
            LJGame.Instance.SendMessage(this, global::Cymevel.Mercenary2.Message.MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, new LJDtOperationParam[] { op }));
        }
    }
}
