/*
 * Turns the hero comment list reply into a new list of LJHeroComment objects and hands it to the
 * hero comment data as a query result.
 */
using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResHeroComment : LJHeroGetCommentInfoResultProtocol, LJINetResponse
    {

        public LJNetResHeroComment()
        {

        }

        #region LJINetResponse 成员

        public MercenarySoldier2.Protocols.LJProtocolCode ProtocolCode
        {
            get { return Cymevel.MercenarySoldier2.Protocols.LJProtocolCode.LJHeroCommentResultCmd; }
        }

        #endregion

        public void ProcessMessage()
        {
            LJDtHeroComment.OPHeroCommentRes res = new LJDtHeroComment.OPHeroCommentRes();
            List<LJHeroComment> LJHeroComments = new List<LJHeroComment>();
            // A null Content gives an empty list rather than null, so the data side always
            // receives a list.
            if (Content != null)
            {
                foreach (LJHeroComment item in Content)
                {
                    // Each entry is copied field by field into a new object, so the data layer
                    // keeps its own comments apart from the received protocol's entries. Any field
                    // added to LJHeroComment must also be copied here.
                    LJHeroComment com = new LJHeroComment();
                    com.CommentId = item.CommentId;
                    com.Name = item.Name;
                    com.CharIcon = item.CharIcon;
                    com.Level = item.Level;
                    com.VipLevel = item.VipLevel;
                    com.Comment = item.Comment;
                    com.AssistNum = item.AssistNum;
                    com.CharId = item.CharId;
                    com.CommentTime = item.CommentTime;
                    LJHeroComments.Add(com);
                }
            }
            res.HeroCommentInfo = LJHeroComments;
            LJGame.Instance.SendMessage(this, global::Cymevel.Mercenary2.Message.MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtHeroComment, new LJDtOperationParam[] { res }));
        }
    }
}
