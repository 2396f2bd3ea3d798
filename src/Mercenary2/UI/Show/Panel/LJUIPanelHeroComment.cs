/*
 * Shows the comments posted about the hero in LJUIDataHero and lets the player post a comment or
 * give an assist to one. IntialValues looks up the widgets and sends two data queries plus a
 * change subscription. OnDataQuery fills the panel only after both the comment data and the player
 * data have arrived. OnDataChange then merges new comments and assist counts into the shared
 * HeroCommentInfo list and redraws. In that list, index 0 is the featured "best" comment and the
 * rest fill the scroll list. The button clicks do not talk to the server: they store values on
 * LJUIDataHero and raise the sendAssist or SendComment panel events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelHeroComment : LJUIPanel
    {
        /// <summary>
        /// Event names raised through SendMessage. Before raising them, the panel stores the
        /// CommentId or the filtered text on LJUIDataHero for the handler to read.
        /// </summary>
        public const string sendAssist = "sendAssist";
        public const string SendComment = "SendComment";
        #region 图片
        private LJUIImage _IsthebestComment = null;
        private const string ItemName = "LJUIItemWorld";
        #endregion

        #region UI对象
        private GameObject modelCamera;
        private LJUIScrollist _scrollList;
        private LJUIInput _comment;
        private LJUIButton _commentbutton;
        private LJUILabel _bestcomment;
        private LJUILabel _bestname;
        private LJUILabel _bestAssist;
        private LJUIButton _bestAssistsend;
        private LJUIImage _bestHeroIcon;
        private LJUILabel _bestplayerVipLv;
        private LJUILabel _bestLevel;
        private Transform Item = null;
        private Transform Item1 = null;
        private LJUILabel NoComment;
        private LJUILabel NotCondition;
        private LJUIImage VipIcon;


        #endregion

        #region 变量

        /// <summary>
        /// Shared comment data, set by OnDataQuery and then changed in place by OnDataChange.
        /// FillData reads HeroCommentInfo[0] as the featured comment.
        /// </summary>
        private LJDtHeroComment _herocomment;
        private LJDtPlayerMe _playerme;
        /// <summary>
        /// One entry per scroll-list row built by the last FillData. Entries are cleared on each
        /// refill and destroyed in Destroy.
        /// </summary>
        private List<HeroCommentItem> CommentItem = new List<HeroCommentItem>();
        /// <summary>
        /// Swap slot used while reordering HeroCommentInfo after an assist update.
        /// </summary>
        private LJHeroComment temp = new LJHeroComment ();
        #endregion

		public LJUIPanelHeroComment(Int32 id)      
			:base(id)
		{
		}

        public override void IntialValues()
        {
            // The scene's model camera is hidden while this panel is open, and Destroy turns it
            // back on.
            modelCamera = GameObject.Find("ModelCamera");
            if (modelCamera != null)
            {
                modelCamera.SetActive(false);
            }
            _scrollList = FindWidget<LJUIScrollist>("ScrollPanelWorld");
            _comment = FindWidget<LJUIInput>("LJUIInputAccountAlliance");
            _commentbutton = FindWidget<LJUIButton>("LJUIButtonSell");
            _bestcomment = FindWidget<LJUILabel>("LJUILabelTime");
            _bestname = FindWidget<LJUILabel>("LJUILabelToOther");
            _bestAssistsend = FindWidget<LJUIButton>("LJUIButtonAssist");
            _bestAssist = FindWidget<LJUILabel>("LJUILabelAssist");
            _bestplayerVipLv = FindWidget<LJUILabel>("LJUILabelGradeHero");
            _bestHeroIcon = FindWidget<LJUIImage>("LJUIImageHeroIcon");
            _bestLevel = FindWidget<LJUILabel>("LJUILabelLevel");
            _IsthebestComment = FindWidget<LJUIImage>("LJUIImageLevelBg");
            NoComment = FindWidget<LJUILabel>("LJUILabelNoAppraise2");
            NotCondition = FindWidget<LJUILabel>("LJUILabelNoAppraise1");
            // Item is the featured-comment block under the panel itself; Item1 is the row template
            // inside the scroll list. Both are hidden when there are no comments.
            Item = FindChild(ItemName, this.cachedTransform);
            Item1 = FindChild(ItemName, _scrollList.cachedTransform);
            VipIcon = FindWidget<LJUIImage>("LJUIImageQualityGray");
            _commentbutton.AddMsgHandler(OnSendComment);
            _bestAssistsend.AddMsgHandler(OnsendAssist);
            // Ties the featured assist button to index 0 of HeroCommentInfo, since OnsendAssist
            // reads the index from userData.
            _bestAssistsend.userData = "0";
            // Comment input is offered only when hero info exists and its Quality, read as a byte,
            // is 7 or more. FillData can still hide it later if the player does not own the hero.
            if (LJUIDataHero.Instance.heroInfo == null || (byte)LJUIDataHero.Instance.heroInfo.Quality < 7)
            {
                _comment.Visible = false ;
                _commentbutton.Visible = false ;
                NotCondition.Visible = true ;
            }
            else
            {
                NotCondition.Visible = false ;
                _comment.Visible = true;
                _commentbutton.Visible = true ; 
            }
            // Two queries come back through OnDataQuery in either order, one for comments of the
            // current HeroId and one for the player.
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtHeroComment, OnDataQuery,
                new LJDtHeroComment.QPHeroComment() { HeroId = LJUIDataHero.Instance.HeroId }));
            LJGame.Instance.SendMessage(this,MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe,OnDataQuery,new LJDtPlayer.QPBase()));
            // Subscribes to comment changes; Destroy removes this same handler.
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtHeroComment, this.OnDataChange));
        }

        /// <summary>
        /// Handles two kinds of change. A new comment is merged into the list, and an updated
        /// assist count moves that comment up the list. Both kinds redraw the panel through
        /// FillData.
        /// </summary>
        void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            if (data != null && data is LJDtHeroComment)
            {
                for (int i = 0; i < changeParams.Count; i++)
                {
                    if (changeParams[i] is LJDtHeroComment.OPHeroCommentCommentRes)
                    {
                        LJDtHeroComment.OPHeroCommentCommentRes Temp = changeParams[i] as LJDtHeroComment.OPHeroCommentCommentRes;
                        if (_herocomment.HeroCommentInfo != null)
                        {
                            // A new comment is inserted at index min(Count, 3), so the first three
                            // entries keep their places. With 2 entries it goes to index 2; with
                            // 10 entries it lands at index 3, before the old fourth.
                            if (_herocomment.HeroCommentInfo.Count < 3)
                            {
                                _herocomment.HeroCommentInfo.Insert(_herocomment.HeroCommentInfo.Count, Temp.CommentInfo);
                            }
                            else
                            {
                                _herocomment.HeroCommentInfo.Insert(3, Temp.CommentInfo);
                            }

                            // Caps the list at 50 entries by removing from index 50 until Count is
                            // 50. For example, 51 entries lose the one at index 50.
                            if (_herocomment.HeroCommentInfo.Count >= 50)
                            {
                                int M = 50;
                                while (M < _herocomment.HeroCommentInfo.Count)
                                {
                                    _herocomment.HeroCommentInfo.RemoveAt(M);
                                }
                            }
                        }
                        else
                        {
                            _herocomment.HeroCommentInfo = new List<LJHeroComment>();
                            _herocomment.HeroCommentInfo.Add(Temp.CommentInfo);
                        }
                        FillData();
                    }

                    // Updates the matching comment's AssistNum. The loop stops at the first
                    // CommentId match.
                    if (changeParams[i] is LJDtHeroComment.OPHeroCommentAssistRes)
                    {
                        LJDtHeroComment.OPHeroCommentAssistRes Temp = changeParams[i] as LJDtHeroComment.OPHeroCommentAssistRes;
                        for (int j = 0; j < _herocomment.HeroCommentInfo.Count; j++)
                        {
                            if (_herocomment.HeroCommentInfo[j].CommentId == Temp.CommentId)
                            {
                                _herocomment.HeroCommentInfo[j].AssistNum = Temp.AssistNum;
                                // Single upward pass from j to index 1 that swaps each
                                // out-of-order adjacent pair. For example, assists [5,3,2] with
                                // index 2 raised to 6 become [5,6,3] and then [6,5,3].
                                for (int i1 = j; i1 > 0; i1--)
                                {
                                    if (_herocomment.HeroCommentInfo[i1 - 1].AssistNum < _herocomment.HeroCommentInfo[i1].AssistNum)
                                    {
                                        temp = _herocomment.HeroCommentInfo[i1 - 1];
                                        _herocomment.HeroCommentInfo[i1 - 1] = _herocomment.HeroCommentInfo[i1];
                                        _herocomment.HeroCommentInfo[i1] = temp;
                                    }
                                }
                                FillData();
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores whichever data arrived and calls FillData only once both the comment data and the
        /// player data are present.
        /// </summary>
        void OnDataQuery(LJData data)
        {
            if (data != null)
            {
                if (data is LJDtHeroComment)
                {
                    _herocomment = data as LJDtHeroComment;
                }
                if (data is LJDtPlayerMe)
                {
                    _playerme = data as LJDtPlayerMe;
                }
                if(_playerme != null && _herocomment != null)
                {
                    FillData();
                }
            }
        }

        /// <summary>
        /// Rebuilds the view from scratch. It resets the scroll list, writes entry 0 into the
        /// featured block and builds one scroll row per later entry. With no comments it shows the
        /// NoComment label instead. It then hides the comment input if the player's Heros do not
        /// contain the current HeroId.
        /// </summary>
        private void FillData()
        {
            CommentItem.Clear();
            _scrollList.ClearItem();
            _scrollList.ResetPosition();
            if (_herocomment.HeroCommentInfo != null && _herocomment.HeroCommentInfo.Count > 0)
            {
                NoComment.Visible = false;
                Item.gameObject.SetActive(true);
                _IsthebestComment.SetVisible(true);
                _bestAssist.SetText(_herocomment.HeroCommentInfo[0].AssistNum.ToString());
                _bestcomment.SetText(_herocomment.HeroCommentInfo[0].Comment);
                // Text taller than 56 units is shrunk to font size 20. The size is never set back
                // here, so a later refill keeps the smaller font.
                if (_bestcomment.GetSize().y > 56f)
                {
                    _bestcomment.FontSize(20);
                }
                _bestname.SetText(_herocomment.HeroCommentInfo[0].Name);
                if (_herocomment.HeroCommentInfo[0].VipLevel > 0)
                {
                    VipIcon.Visible = true;
                    _bestplayerVipLv.Visible = true;
                    _bestplayerVipLv.SetText(_herocomment.HeroCommentInfo[0].VipLevel.ToString());
                }
                else
                {
                    // With VIP level 0 the VIP icon and label are hidden; the branch above makes
                    // them visible again on a later refill.
                    VipIcon.Visible = false;
                    _bestplayerVipLv.Visible = false;
                }
                _bestHeroIcon.SetIcon(_herocomment.HeroCommentInfo[0].CharIcon);
                _bestLevel.SetText(_herocomment.HeroCommentInfo[0].Level.ToString());
                // The featured entry is not repeated, so the list gets Count - 1 rows; one comment
                // means zero rows.
                _scrollList.CreateItems(_herocomment.HeroCommentInfo.Count - 1, ItemName);
                if(_scrollList.GetItemCount() > 0)
                {
                    int m = 0;
                    // Rows are filled from the end of the list backward. With 4 comments, row
                    // ItemName0 gets index 3, row 1 gets index 2 and row 2 gets index 1.
                    for (int i = _herocomment.HeroCommentInfo.Count - 1; i >= 1; i--)
                    {
                        string itemName = ItemName + m;
                        HeroCommentItem item = new HeroCommentItem();
                        item.Assist = _scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelAssist");
                        item.AssitSend = _scrollList.FindWidget<LJUIButton>(itemName, "LJUIButtonAssist");
                        item.Comment = _scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelTime");
                        item.PlayerName = _scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelToOther");
                        item.playerVipLv = _scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelLevel");
                        item.HeroIcon = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageHeroIcon");
                        item.Level = _scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelGradeHero");
                        item.VipIcon = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageQualityGray");
                        item.AssitSend.AddMsgHandler(this.OnsendAssist);
                        item.FillData(_herocomment.HeroCommentInfo[i]);
                        // Each row's assist button carries its list index so that OnsendAssist can
                        // find the comment.
                        item.AssitSend.userData = i.ToString();
                        CommentItem.Add(item);
                        m++;
                    }
                }
            }
            else
            {
                Item.gameObject.SetActive(false);
                Item1.gameObject.SetActive(false);
                NoComment.Visible = true;
            }

            // Ownership check against the player's hero list, done after every refill. It can only
            // hide the comment controls, never show them.
            bool ishave = false;
            foreach (var Item in _playerme.Heros)
            {
                if (Item.Id == LJUIDataHero.Instance.HeroId)
                {
                    ishave = true;
                    break;
                }
            }
            if(!ishave)
            {
				_comment.Visible = false ;
				_commentbutton.Visible = false ;
				NotCondition.Visible = true ;
            }
        }

        /// <summary>
        /// Reads the list index from the clicked button's userData ("0" for the featured button).
        /// An assist on a comment whose CharId is the player's own shows error 221. Otherwise the
        /// CommentId is stored on LJUIDataHero and sendAssist is raised.
        /// </summary>
        void OnsendAssist(System.Object obj)
        {
            LJUIButton sender = obj as LJUIButton;
            Int32 Index = Convert.ToInt32(sender.userData);

            if (_herocomment.HeroCommentInfo[Index] != null)
            {
                if (_playerme.CharId != _herocomment.HeroCommentInfo[Index].CharId)
                {
                    LJUIDataHero.Instance.CommentId = _herocomment.HeroCommentInfo[Index].CommentId;
                    SendMessage(sendAssist);
                }
                else{
                    LJUIUtils.Instance.ShowUIErrorInfo(221,string.Empty);
                }
            }
        }

        /// <summary>
        /// An empty input shows error 222. Otherwise the text goes through the bad-word filter, the
        /// filtered result is stored as Commentcontent, and SendComment is raised. If the filter
        /// flags an illegal word, error 128 is shown and nothing is sent.
        /// </summary>
        void OnSendComment(System.Object obj)
        {
            if (_comment.GetText() != null && _comment.GetText() != string.Empty)
            {
                Boolean isIllegalWord = false;
                LJUIDataHero.Instance.Commentcontent = LJUIDataChatWorldsReplace.Instance.ReplaceBadWord(_comment.GetText(), out isIllegalWord);
                // The input is cleared before the legality check, so rejected text is cleared as
                // well.
                _comment.ClearText();

                if (!isIllegalWord)
                {
                    SendMessage(SendComment);
                }
				else{
					LJUIUtils.Instance.ShowUIErrorInfo(128,string.Empty);
				}
			}
			else{
				LJUIUtils.Instance.ShowUIErrorInfo(222,string.Empty);
			}
        }
        /// <summary>
        /// Unsubscribes the change handler first, so no FillData runs against the nulled widgets.
        /// It then destroys the row widgets and brings back the model camera.
        /// </summary>
        public override void Destroy()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtHeroComment, this.OnDataChange));

            for (int i = 0; i < CommentItem.Count; i++)
            {
                CommentItem[i].Destroy();
            }

            if (modelCamera != null)
            {
                modelCamera.SetActive(true);
            }
            if (_IsthebestComment != null)
            {
                _IsthebestComment.Destroy();
                _IsthebestComment = null;
            }

            _scrollList = null;
            _comment = null;
            _commentbutton = null;
            _bestcomment = null;
            _bestname = null;
            _bestAssist = null;
            _bestAssistsend = null;
            if (_bestHeroIcon != null)
            {
                _bestHeroIcon.Destroy();
                _bestHeroIcon = null;
            }
			if (VipIcon != null)
			{
				VipIcon.Destroy();
				VipIcon = null;
			}
            _bestplayerVipLv = null;
            _bestLevel = null;
            Item = null;
            Item1 = null;
            NotCondition = null;
            NoComment = null;
            base.Destroy();
        }

        /// <summary>
        /// Widgets of one scroll-list row, found by row name in FillData and filled from a single
        /// LJHeroComment.
        /// </summary>
        private class HeroCommentItem
        {
            public LJUILabel Comment;
            public LJUILabel PlayerName;
            public LJUILabel Assist;
            public LJUIButton AssitSend;
            public LJUIImage HeroIcon;
            public LJUILabel playerVipLv;
            public LJUILabel Level;
            public LJUIImage VipIcon;

            /// <summary>
            /// Writes one comment into the row, using the same 56-unit and size-20 font rule as the
            /// featured block.
            /// </summary>
            public void FillData(LJHeroComment Content)
            {
                Assist.SetText(Content.AssistNum.ToString());
                Comment.SetText(Content.Comment);
                if (Comment.GetSize().y > 56f)
                {
                    Comment.FontSize(20);
                }

                PlayerName.SetText(Content.Name);
                // In the else branch the VIP icon and label are hidden when VipLevel is 0; the if
                // branch only sets the text.
                if (Content.VipLevel > 0)
                {
                    playerVipLv.SetText(Content.VipLevel.ToString());
                }
                else
                {
					VipIcon.Visible = false;
					playerVipLv.Visible = false;
                }

                HeroIcon.SetIcon(Content.CharIcon);
                Level.SetText(Content.Level.ToString());
            }

            /// <summary>
            /// Destroys only the image widgets and drops the references to the rest.
            /// </summary>
            public void Destroy()
            {
                Comment = null;
                PlayerName = null;
                Assist = null;
                AssitSend = null;
                if (HeroIcon != null)
                {
                    HeroIcon.Destroy();
                    HeroIcon = null;
                }
                playerVipLv = null;
                if (VipIcon != null)
                {
                    VipIcon.Destroy();
                    VipIcon = null;
                }
            }
        }
    }
}
