/*
 * Passes the comment-assist reply to the hero comment data, copying only the comment id and its
 * assist count into an OPHeroCommentAssistRes.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResHeroCommentAssist : LJHeroCommentAssistResultProtocol, LJINetResponse
    {
        public LJNetResHeroCommentAssist()
        {

        }

        #region LJINetResponse 成员

        public MercenarySoldier2.Protocols.LJProtocolCode ProtocolCode
        {
            get { return Cymevel.MercenarySoldier2.Protocols.LJProtocolCode.LJHeroCommentAssistResultCmd; }
        }

        #endregion

        public void ProcessMessage()
        {
            LJDtHeroComment.OPHeroCommentAssistRes res = new LJDtHeroComment.OPHeroCommentAssistRes();
            res.AssistNum = AssistNum;
            res.CommentId = CommentId;
            // Unlike the comment list reply, only two values are passed here, not the protocol
            // object, and they go as a change result.
            LJGame.Instance.SendMessage(this, global::Cymevel.Mercenary2.Message.MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtHeroComment, new LJDtOperationParam[] { res }));
        }
    }
}
