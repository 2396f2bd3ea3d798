/*
 * Shows a scroll list of up to fifty ranked players, for either the normal arena or the peakedness
 * arena. LJUIDataArena.Instance.IsPeakedNessArena chooses the mode. IntialValues creates all fifty
 * rows up front and pairs each with a RankPlayerWrapper and a touch button that carries its row
 * index. OnPanelShow sends refreshing queries. OnDataQuery stores each reply by type and fills the
 * rows once the current mode has what it needs: arena data alone, or peak data together with the
 * player's own data. Clicking a row stores that row's player id in CurShowPlayerId and opens the
 * player info panel or the peak team member panel.
 */
using UnityEngine;
using System.Collections.Generic;
using Cymevel.Mercenary2.UI.Show.Widget;
using LJMessage = Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	using Cymevel.MercenarySoldier2.Protocols;

    public class LJUIPanelArenaRanking : LJUIPanel
    {
        /// <summary>
        /// Number of rows built in IntialValues, and the most entries InitPeakArenaDataUI fills.
        /// </summary>
        private const int RankCount = 50;
        /// <summary>
        /// Row templates. A row is found by template name plus its overall index, so row 0 is
        /// "1LJRankList0" and row 7 is "2LJRankList7".
        /// </summary>
        private const string Item1Name = "1LJRankList";
        private const string Item2Name = "2LJRankList";

        private LJUIScrollist _scrollList;

        /// <summary>
        /// Hidden until data fills the rows.
        /// </summary>
        private GameObject _scrollListGo;

        /// <summary>
        /// The latest reply of each data type. They are kept across callbacks so the replies can
        /// arrive in any order.
        /// </summary>
        private Mercenary2.Data.LJDtArena _dtArena;
        private Mercenary2.Data.LJDtPlayerMe _dtPlayerMe;
        private Mercenary2.Data.LJDtPeakedNessArena _dtPeakNess;

        private List<RankPlayerWrapper> _rankPlayers = new List<RankPlayerWrapper>();

        public LJUIPanelArenaRanking(int id)
            : base(id)
        {
        }

        // 初始化控件变量
        public override void IntialValues()
        {
            _scrollList = this.FindWidget<LJUIScrollist>("ScrollPanel");

            _scrollListGo = FindChild("LJUIScrollPanelLevelUp", this.cachedTransform).gameObject;
            UIUtils.SetActive(_scrollListGo, false);

            for (int i = 0; i < RankCount; i++)
            {
                RankPlayerWrapper rankWrapper = new RankPlayerWrapper();
                // The first three rows use the large-rank template with a single rank image. Later
                // rows use left, middle and right digit images instead.
                if (i < 3)
                {
                    _scrollList.AppendItem(Item1Name);

                    string name = Item1Name + i;
                    rankWrapper.LabelPlayerLevel = _scrollList.FindWidget<LJUILabel>(name, "LJUILabelArmyLevel");
                    rankWrapper.LabelPlayerName = _scrollList.FindWidget<LJUILabel>(name, "LJUILabelArmyName");

                    rankWrapper.ImgPhoto = _scrollList.FindWidget<LJUIImage>(name, "LJUIImageHeroIcon");
                    rankWrapper.ImgSide = _scrollList.FindWidget<LJUIImage>(name, "LJUIImageQualityGray");

                    rankWrapper.ImgRankNum = _scrollList.FindWidget<LJUIImage>(name, "LJUIImageRankBig");
                    rankWrapper.ImgTopRankBg = _scrollList.FindWidget<LJUIImage>(name, "LJUIImageTopRankBg");
                    rankWrapper.ImgRankFigure = _scrollList.FindWidget<LJUIImage>(name, "LJUIImageRankFigure");

                    LJUIButton touch = _scrollList.FindWidget<LJUIButton>(name, "LJUIButtonTouch");
                    // The row index is stored as text and parsed back in OnPhotoBtnClick to pick
                    // the wrapper.
                    touch.AddMsgHandler(OnPhotoBtnClick);
                    touch.userData = i.ToString();
                }
                else
                {
                    _scrollList.AppendItem(Item2Name);

                    string name = Item2Name + i;
                    rankWrapper.LabelPlayerLevel = _scrollList.FindWidget<LJUILabel>(name, "LJUILabelArmyLevel");
                    rankWrapper.LabelPlayerName = _scrollList.FindWidget<LJUILabel>(name, "LJUILabelArmyName");

                    rankWrapper.ImgPhoto = _scrollList.FindWidget<LJUIImage>(name, "LJUIImageHeroIcon");
                    rankWrapper.ImgSide = _scrollList.FindWidget<LJUIImage>(name, "LJUIImageQualityGray");

                    rankWrapper.ImgRankNumLeft = _scrollList.FindWidget<LJUIImage>(name, "LJUIImageRankSmallLeft");
                    rankWrapper.ImgRankNumMiddle = _scrollList.FindWidget<LJUIImage>(name, "LJUIImageRankSmallMiddle");
                    rankWrapper.ImgRankNumRight = _scrollList.FindWidget<LJUIImage>(name, "LJUIImageRankSmallRight");

                    rankWrapper.ImgTopRankBg = _scrollList.FindWidget<LJUIImage>(name, "LJUIImageTopRankBg");
                    // In this template the name background plays the ImgRankFigure role, so the
                    // own-row tint applies to it.
                    rankWrapper.ImgRankFigure = _scrollList.FindWidget<LJUIImage>(name, "LJUIImageNameBg");

                    LJUIButton touch = _scrollList.FindWidget<LJUIButton>(name, "LJUIButtonTouch");
                    touch.AddMsgHandler(OnPhotoBtnClick);
                    touch.userData = i.ToString();
                }

                _rankPlayers.Add(rankWrapper);
            }
        }

        public override void OnPanelShow()
        {
            // Normal mode asks for fresh arena ranking plus the player's own hero data, though
            // filling waits only on the arena data. Peak mode asks for own data and fresh peak
            // ranking.
            if (!Data.LJUIDataArena.Instance.IsPeakedNessArena)
            {
                Mercenary2.Data.LJDtArena.QPArenaRanking qpArena = new Mercenary2.Data.LJDtArena.QPArenaRanking();
                qpArena.Refresh = true;
                LJGame.Instance.SendMessage(this, LJMessage.MsgTarget.Data,
                    new LJMessage.LJMsgDtQuery(Mercenary2.Data.LJDataGlobal.IdDtArena, OnDataQuery,
                        qpArena));

                LJGame.Instance.SendMessage(this, LJMessage.MsgTarget.Data,
                    new LJMessage.LJMsgDtQuery(Mercenary2.Data.LJDataGlobal.IdDtPlayerMe, OnDataQuery,
                        new Mercenary2.Data.LJDtPlayer.QPHero()));
            }
            else
            {
                LJGame.Instance.SendMessage(this, LJMessage.MsgTarget.Data,
                    new LJMessage.LJMsgDtQuery(Mercenary2.Data.LJDataGlobal.IdDtPlayerMe, OnDataQuery,
                        new Mercenary2.Data.LJDtPlayer.QPHero()));

                var queryArg = new Mercenary2.Data.LJDtPeakedNessArena.QPPeakedNessArenaRanking();
                queryArg.Refresh = true;
                LJGame.Instance.SendMessage(this, LJMessage.MsgTarget.Data,
                    new LJMessage.LJMsgDtQuery(Mercenary2.Data.LJDataGlobal.IdDtPeakedness, OnDataQuery,
                        queryArg));
            }
        }

        public override void Destroy()
        {
            // While the scale is not done, it only sets delayDestroy and returns, keeping all
            // references.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }

            _scrollList = null;

            _scrollListGo = null;
            // _dtPlayerMe and _dtPeakNess are not cleared here.
            _dtArena = null;

            if (_rankPlayers != null)
            {
                for (int i = 0; i < _rankPlayers.Count; i++)
                {
                    _rankPlayers[i].Release();
                    _rankPlayers[i] = null;
                }
                _rankPlayers.Clear();
                _rankPlayers = null;
            }
            // Resets the flag that OnPhotoBtnClick sets to 2 in peak mode.
            LJUIHelperFight.Instance.IsViewPeakedFight = 0;
            base.Destroy();
        }

        private void OnDataQuery(Mercenary2.Data.LJData data)
        {
            // Each reply is stored by its own type, and none replaces a different type's field.
            if (data is Mercenary2.Data.LJDtArena)
            {
                _dtArena = data as Mercenary2.Data.LJDtArena;
            }

            if (data is Mercenary2.Data.LJDtPlayerMe)
            {
                _dtPlayerMe = data as Mercenary2.Data.LJDtPlayerMe;
            }

            if (data is Mercenary2.Data.LJDtPeakedNessArena)
            {
                _dtPeakNess = data as Mercenary2.Data.LJDtPeakedNessArena;
            }

            if (!Data.LJUIDataArena.Instance.IsPeakedNessArena)
            {
                if (_dtArena != null)
                {
                    InitArenaDataUI();
                }
            }
            else
            {
                // Peak mode needs both replies, because the own-row highlight takes its id from
                // _dtPlayerMe.CharId.
                if (_dtPeakNess != null && _dtPlayerMe != null)
                {
                    InitPeakArenaDataUI();
                }
            }
        }

        private void InitArenaDataUI()
        {
            // In normal mode the player's own id comes from the arena data itself.
            string selfId = _dtArena.ArenaMyPlayerInfo.HeroInfo.Player.CharId;

            // Row i is filled from ranking entry i. A null entry leaves its row as it was.
            for (int i = 0; i < _dtArena.RankingData.Count; i++)
            {
                var data = _dtArena.RankingData[i];
				
				if (data == null)
				{
					continue;
				}
				
                string charId = data.HeroInfo.Player.CharId;
				bool isVip = data.VipRank != LJVipRankEnum.None;
                int headIconId = data.Icon;
                int playerLevel = data.HeroInfo.Player.Level;
                string playerName = data.HeroInfo.Player.CharName;
                int rankNum = data.Rank;
                if (_rankPlayers[i] != null)
                {
                    _rankPlayers[i].FillData(charId, isVip, headIconId, playerLevel, playerName, rankNum, selfId);
                }
            }

            // Normal mode shows the list after filling, while peak mode shows it before.
            UIUtils.SetActive(_scrollListGo, true);
        }

        private void InitPeakArenaDataUI()
        {
            UIUtils.SetActive(_scrollListGo, true);

            string selfId = _dtPlayerMe.CharId;
            for (int i = 0; i < _dtPeakNess.mTopMap.Count; ++i)
            {
                LJSublimeTopInfo info = _dtPeakNess.mTopMap[i];
                if (info == null)
                {
                    continue;
                }
                // Entries past the fiftieth have no row, so filling ends there.
                if (i >= RankCount)
                {
                    return;
                }

                string charId = info.CharId;
                bool isVip = info.Vip != LJVipRankEnum.None;
                int headIconId = info.Icon;
                int playerLevel = info.Level;
                string playerName = info.Name;
                int rankNum = info.Rank;
                if (_rankPlayers[i] != null)
                {
                    _rankPlayers[i].FillData(charId, isVip, headIconId, playerLevel, playerName, rankNum, selfId);
                }
            }
        }

        private void OnPhotoBtnClick(object obj)
        {
            LJUIButton btn = obj as LJUIButton;
            // userData holds the row index set in IntialValues, which maps directly into
            // _rankPlayers.
            int index = System.Convert.ToInt32(btn.userData);
            // LJUIPanelArenaPlayerInfo matches this id against its data. A row never filled still
            // has a null PlayerId.
            Data.LJUIDataArena.Instance.CurShowPlayerId = _rankPlayers[index].PlayerId;

            if (Data.LJUIDataArena.Instance.IsPeakedNessArena)
            {
                LJMessage.LJMsgUIShow.MsgArg arg = new LJMessage.LJMsgUIShow.MsgArg();
                arg.IsModel = true;
                arg.IsCloseAuto = true;
                // Set before opening the team member panel. Destroy resets it to 0.
                LJUIHelperFight.Instance.IsViewPeakedFight = 2;
                LJGame.Instance.SendMessage(this, LJMessage.MsgTarget.UI,
            new LJMessage.LJMsgUIShow(LJUIGlobal.IdUIPeakednessTeamMember, arg));
            }
            else
            {
                LJMessage.LJMsgUIShow.MsgArg arg = new LJMessage.LJMsgUIShow.MsgArg();
                arg.IsModel = true;
                arg.IsCloseAuto = true;
                LJGame.Instance.SendMessage(this, LJMessage.MsgTarget.UI,
                    new LJMessage.LJMsgUIShow(LJUIGlobal.IdUIArenaPlayerInfo, arg));
            }
        }

        private class RankPlayerWrapper
        {
            /// <summary>
            /// Set by FillData and read when the row is clicked.
            /// </summary>
            public string PlayerId;
            public LJUILabel LabelPlayerLevel;
            public LJUILabel LabelPlayerName;

            /// <summary>
            /// Bound only in the first three rows. The three digit images below are bound only in
            /// the later rows.
            /// </summary>
            public LJUIImage ImgRankNum;
            public LJUIImage ImgRankNumLeft;
            public LJUIImage ImgRankNumMiddle;
            public LJUIImage ImgRankNumRight;

            public LJUIImage ImgPhoto;
            public LJUIImage ImgSide;

            public LJUIImage ImgTopRankBg;
            public LJUIImage ImgRankFigure;

            /// <summary>
            /// selfCharId marks the row belonging to the player. Rows whose id differs keep
            /// whatever tint they already had.
            /// </summary>
            public void FillData(string playerId, bool isVip, int photoId, int playerLevel, string playerName, int rankNum,
                                string selfCharId = "")
            {
                PlayerId = playerId;

                if (LabelPlayerLevel != null)
                    LabelPlayerLevel.SetText(playerLevel.ToString());

                if (LabelPlayerName != null)
                    LabelPlayerName.SetText(playerName);

                if (ImgPhoto != null)
                {
                    ImgPhoto.SetIcon(photoId);
                }

                if (ImgSide != null)
                {
                    if (isVip)
                    {
                        ImgSide.SetSpriteByName("UINewIconVipSide");
                    }
                    else
                    {
                        ImgSide.SetSpriteByName("UINewIconHeroQuality1");
                    }
                }


                // Ranks 1 to 3 set the single large rank image, which exists only in the first
                // three rows. Rank 0 or below falls in here but matches no sprite.
                if (rankNum <= 3)
                {
                    if (ImgRankNum != null)
                    {
                        if (rankNum == 1)
                        {
                            ImgRankNum.SetSpriteByName("UINewIcon1st");
                        }
                        if (rankNum == 2)
                        {
                            ImgRankNum.SetSpriteByName("UINewIcon2nd");
                        }
                        if (rankNum == 3)
                        {
                            ImgRankNum.SetSpriteByName("UINewIcon3rd");
                        }
                    }
                }
                else if (rankNum <= 9)
                {
                    // Ranks 4 to 9 hide the outer digits and show one sprite in the middle, for
                    // example rank 7 gives "UINewIcon7".
                    if (ImgRankNumMiddle != null)
                    {
                        if (ImgRankNumLeft != null)
                        {
                            ImgRankNumLeft.Visible = false;
                        }
                        if (ImgRankNumRight != null)
                        {
                            ImgRankNumRight.Visible = false;
                        }

                        ImgRankNumMiddle.SetSpriteByName("UINewIcon" + rankNum);
                    }
                }
                else if (rankNum <= 99)
                {
                    // Ranks 10 to 99 are split into tens and units. Rank 47 gives tenNum 4 and
                    // digitNum 7, so the left shows "UINewIcon4", the right "UINewIcon7", and the
                    // middle is hidden. Ranks above 99 change no rank image.
                    if (ImgRankNumLeft != null && ImgRankNumRight != null)
                    {
                        int tenNum = rankNum / 10;
                        int digitNum = rankNum - tenNum * 10;

                        ImgRankNumLeft.SetSpriteByName("UINewIcon" + tenNum);
                        ImgRankNumRight.SetSpriteByName("UINewIcon" + digitNum);

                        if (ImgRankNumMiddle != null)
                        {
                            ImgRankNumMiddle.Visible = false;
                        }
                    }
                }

                // The player's own row gets fixed tints on its background and figure images.
                if (playerId == selfCharId)
                {
                    if (ImgTopRankBg != null)
                    {
                        ImgTopRankBg.SetColor(new Color(1, 0.98039216f, 0.7058824f));
                    }

                    if (ImgRankFigure != null)
                    {
                        ImgRankFigure.SetColor(new Color(0.63529414f, 0.8352941f, 0.8901961f));
                    }
                }
            }

            /// <summary>
            /// Destroys each bound image and drops the label references. The PlayerId is left
            /// unchanged.
            /// </summary>
            public void Release()
            {
                LabelPlayerLevel = null;
                LabelPlayerName = null;

                if (ImgRankNum != null)
                {
                    ImgRankNum.Destroy();
                    ImgRankNum = null;
                }

                if (ImgRankNumLeft != null)
                {
                    ImgRankNumLeft.Destroy();
                    ImgRankNumLeft = null;
                }

                if (ImgRankNumMiddle != null)
                {
                    ImgRankNumMiddle.Destroy();
                    ImgRankNumMiddle = null;
                }

                if (ImgRankNumRight != null)
                {
                    ImgRankNumRight.Destroy();
                    ImgRankNumRight = null;
                }

                if (ImgPhoto != null)
                {
                    ImgPhoto.Destroy();
                    ImgPhoto = null;
                }

                if (ImgSide != null)
                {
                    ImgSide.Destroy();
                    ImgSide = null;
                }

                if (ImgTopRankBg != null)
                {
                    ImgTopRankBg.Destroy();
                    ImgTopRankBg = null;
                }

                if (ImgRankFigure != null)
                {
                    ImgRankFigure.Destroy();
                    ImgRankFigure = null;
                }
            }
        }
    }
}
