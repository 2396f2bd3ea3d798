/*
 * Passes this comment reply's CommentInfo and HeroId to the hero comment data inside an
 * OPHeroCommentCommentRes.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResHeroCommentComment : LJHeroCommentCommentResultProtocol, LJINetResponse
    {
        public LJNetResHeroCommentComment()
        {

        }

        #region LJINetResponse 成员

        public MercenarySoldier2.Protocols.LJProtocolCode ProtocolCode
        {
            get { return Cymevel.MercenarySoldier2.Protocols.LJProtocolCode.LJHeroCommentCommentResultCmd; }
        }

        #endregion

        public void ProcessMessage()
        {
            LJDtHeroComment.OPHeroCommentCommentRes res = new LJDtHeroComment.OPHeroCommentCommentRes();
            // CommentInfo is assigned as the received object, not copied field by field the way
            // the list reply's entries are.
            res.CommentInfo = CommentInfo;
            res.HeroId = HeroId;
            // Sent to IdDtHeroComment as a change result.
            LJGame.Instance.SendMessage(this, global::Cymevel.Mercenary2.Message.MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtHeroComment, new LJDtOperationParam[] { res }));
        }
    }
}
