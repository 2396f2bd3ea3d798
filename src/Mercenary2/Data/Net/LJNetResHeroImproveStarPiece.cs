/*
 * Passes the hero star-piece improve reply to the PlayerMe data by wrapping this protocol object
 * in an OPHeroImproveStarPieceRes.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResHeroImproveStarPiece : LJHeroImproveStarPieceResultProtocol, LJINetResponse
    {
        public LJNetResHeroImproveStarPiece()
        {

        }

        #region LJINetResponse 成员

        public MercenarySoldier2.Protocols.LJProtocolCode ProtocolCode
        {
            get { return Cymevel.MercenarySoldier2.Protocols.LJProtocolCode.LJHeroImproveStarPieceResultCmd; }
        }

        #endregion

        public void ProcessMessage()
        {
            LJDtPlayer.OPHeroImproveStarPieceRes op = new LJDtPlayer.OPHeroImproveStarPieceRes();
            op.Res = this;
            // Uses a change result, as the other hero improve replies do, so all three reach the
            // PlayerMe data through the same kind of message.
            LJGame.Instance.SendMessage(this, global::Cymevel.Mercenary2.Message.MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, new LJDtOperationParam[] { op }));
        }
    }
}
