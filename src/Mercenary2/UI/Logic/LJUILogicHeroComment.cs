/*
 * Handles the hero comment panel by turning two panel event strings into hero comment data
 * operations. One sends an assist for the current comment, and the other posts a new comment; both
 * read their inputs from the shared LJUIDataHero instance. Each time the panel is shown,
 * DataChange is subscribed to hero comment data and the panel data is reset. Auto-hide closes the
 * panel through a UI hide message, and results reaching DataChange are only checked by type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicHeroComment : LJUILogic
    {
        public LJUILogicHeroComment(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                //Region Note:添加面板消息处理
                Panel.AddMsgHandler(OnPanelMsgHandler);

                return true;
                //endregion
            }
            return false;
        }

        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            
        }

        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)(Int32)obj);
            }
            else if (obj is string)
            {
                string str = (string)obj;
                // The event names are compared case-sensitively as "sendAssist" and "SendComment".
                // The message object is passed on, but neither handler reads it.
                if(str.CompareTo("sendAssist") == 0)
                {
                    OnsendAssit(obj);
                }
                else if(str.CompareTo("SendComment") == 0)
                {
                    OnSendComment(obj);
                }

            }
        }
        //赞
        private void OnsendAssit(object obj)
        {
            // The assist targets whichever CommentId is currently stored in LJUIDataHero.
            LJDtHeroComment.OPHeroCommentAssist adt = new LJDtHeroComment.OPHeroCommentAssist();
            adt.CommentId = LJUIDataHero.Instance.CommentId;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtHeroComment, adt));
        }
        //评论
        private void OnSendComment(object obj)
        {
            // A comment is sent only when the hero's Quality, cast to a byte, is at least 7 and
            // the comment text is not null. For example, quality 6 sends nothing. Empty but
            // non-null text still passes this check.
            if((Byte)LJUIDataHero.Instance.heroInfo.Quality >= 7 &&     LJUIDataHero.Instance.Commentcontent != null)
            {
                LJDtHeroComment.OPHeroCommentComment adt = new LJDtHeroComment.OPHeroCommentComment();
                adt.Comment = LJUIDataHero.Instance.Commentcontent;
                adt.HeroId = LJUIDataHero.Instance.HeroId;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtHeroComment, adt));
            }
            
        }

        /// <summary>
        /// 处理面板基本消息
        /// </summary>
        /// <param name="message"></param>
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
		            case LJUIDefine.PanelBaseMessage.PanelShow:
		                // DataChange is subscribed on every PanelShow, before SetData resets the
		                // panel with null.
		                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtHeroComment, DataChange));
		                Panel.SetData(null);
		                break;
		            case LJUIDefine.PanelBaseMessage.PanelHide:
		               break;
		            case LJUIDefine.PanelBaseMessage.PanelAutoHide:
		                HidePanel();
		               break;
            }
        }
        
        public void DataChange(LJData data, List<LJDtOperationParam> changeParams){
            // Null data is skipped. Assist and comment results are recognised by type, but both
            // branches are empty, so no result changes anything here.
            if(data != null)
            {
                for(int i = 0;i < changeParams.Count;i++)
                {
                    if(changeParams[i] is LJDtHeroComment.OPHeroCommentAssistRes)
                    {
                    }
                    else if(changeParams[i] is LJDtHeroComment.OPHeroCommentCommentRes)
                    {
                    }
                }
            }
        }

        private void ProcessPanelMessage(string message)
        {

        }

        #region Method:Private

        /// <summary>
        /// 关闭面板
        /// </summary>
        private void HidePanel()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdHeroComment));
        }

        #endregion  //Function:Method:Private
    }
}
