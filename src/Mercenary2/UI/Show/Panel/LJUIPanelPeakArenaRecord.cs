/*
 * Shows the player's peak arena battle history as a fixed list of up to ten rows. IntialValues
 * builds the ten row wrappers once, binding each row's widgets and tagging its two buttons with
 * the row index. OnPanelShow sends two data queries that both answer to OnDataQuery, which stores
 * each reply and only renders once both the arena data and the player data are present.
 * InitArenaHistroyDataUI sorts the shared record list in place and fills rows from the player's
 * side of each fight. The share and replay handlers then read that same sorted list or pass the
 * index on through LJUIDataArena.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelPeakArenaRecord : LJUIPanel
    {
        /// <summary>
        /// Event names raised through SendMessage when a row's replay button or the close button is
        /// clicked, for a listener outside this panel.
        /// </summary>
        public const string BtnFightRecordEvent = "BtnFightRecordEvent";
        public const string BtnReturnEvent = "BtnReturnEvent";

        /// <summary>
        /// Number of rows built in IntialValues, which is also the most records the list ever
        /// shows.
        /// </summary>
        private const int ItemCount = 10;
        private const string ItemName = "LJUIButtonRecordList";

        private LJUIScrollist _scrollList = null;
        private GameObject _scrollListGo = null;
        private LJUIButton _btnReturn;

        private List<RecordPlayerWrapper> _recordPlayers = new List<RecordPlayerWrapper>();

        private LJDtPeakedNessArena _dtArena;
        private LJDtPlayerMe _dtPlayerMe;

        public LJUIPanelPeakArenaRecord(int id) : base(id) { }

        public override void IntialValues()
        {
            _scrollList = FindWidget<LJUIScrollist>("ScrollPanel");
            _btnReturn = FindWidget<LJUIButton>("LJUIButtonClose");
            // Kept hidden until InitArenaHistroyDataUI has filled the rows and refreshed the
            // layout.
            _scrollListGo = FindChild("LJUIScrollPanelLevelUp", this.cachedTransform).gameObject;
            UIUtils.SetActive(_scrollListGo, false);
            _btnReturn.AddMsgHandler(OnReturnClickEvent);

            _scrollList.ClearItem();
            // The loop below finds each created row by ItemName followed by its index, for example
            // LJUIButtonRecordList3 for i = 3.
            _scrollList.CreateItems(ItemCount, ItemName);
            for (int i = 0; i < ItemCount; i++)
            {
                string name = ItemName + i;
                RecordPlayerWrapper wrapper = new RecordPlayerWrapper();
                wrapper.Go = FindChild(name, this.cachedTransform).gameObject;
                wrapper.LabelPlayerLevel = _scrollList.FindWidget<LJUILabel>(name, "LJUILabelLevelInfo");
                wrapper.LabelPlayerName = _scrollList.FindWidget<LJUILabel>(name, "LJUILabelArmyName");
                wrapper.LabelFightTime = _scrollList.FindWidget<LJUILabel>(name, "LJUILabelFightTime");
                wrapper.LabeChange = _scrollList.FindWidget<LJUILabel>(name, "LJUILabelChange");
                wrapper.ImgPhoto = _scrollList.FindWidget<LJUIImage>(name, "LJUIImageHeroIcon");
                wrapper.ImgWin = _scrollList.FindWidget<LJUIImage>(name, "LJUIImageWin");
                wrapper.ImgLose = _scrollList.FindWidget<LJUIImage>(name, "LJUIImageLose");
                wrapper.ImgRankUp = _scrollList.FindWidget<LJUIImage>(name, "LJUIImageRankUp");
                wrapper.ImgRankDown = _scrollList.FindWidget<LJUIImage>(name, "LJUIImageRankDown");
                wrapper.btnShare = _scrollList.FindWidget<LJUIButton>(name, "LJUIButtonShare");
                wrapper.btnData= _scrollList.FindWidget<LJUIButton>(name, "LJUIButtonRepeat");
                // The row index is stored as a string and parsed back in the click handlers, where
                // it is used directly as a position in mWarMap. This works because row i is always
                // filled from record i, with no records skipped.
                wrapper.btnShare.userData = i.ToString();
                wrapper.btnShare.AddMsgHandler(OnClickBtnShare);
                wrapper.btnData.userData = i.ToString();
                wrapper.btnData.AddMsgHandler(OnClickBtnFightHistroy);
                _recordPlayers.Add(wrapper);
            }
        }

        public override void OnPanelShow()
        {
            // Both queries share one callback, so the replies can arrive in either order.
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery,
                    new LJDtPlayer.QPBase(),
                    new LJDtPlayer.QPHero()));

            LJDtPeakedNessArena.QPPeakedNessArenaRecord q = new LJDtPeakedNessArena.QPPeakedNessArenaRecord();
            q.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtPeakedness, OnDataQuery,
                   q));
            // The main arena panel is hidden while this panel is shown.
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakednessArenaMain);
        }

        public override void Destroy()
        {
            // While the scale animation is running, nothing is torn down; delayDestroy is set and
            // the method returns early.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            _scrollList = null;
            _scrollListGo = null;
            _dtArena = null;
            _dtPlayerMe = null;
            for (int i = 0; i < _recordPlayers.Count; i++)
            {
                _recordPlayers[i].Release();
                _recordPlayers[i] = null;
            }
            _recordPlayers.Clear();
            _recordPlayers = null;
            base.Destroy();
        }

        /// <summary>
        /// A reply that arrives after both fields are set renders the rows again with the newest
        /// data.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data is LJDtPeakedNessArena)
                _dtArena = data as LJDtPeakedNessArena;
            if (data is LJDtPlayerMe)
                _dtPlayerMe = data as LJDtPlayerMe;

            if (_dtArena != null && _dtPlayerMe != null)
            {
                InitArenaHistroyDataUI();
            }
        }

        /// <summary>
        /// Compares records by time elapsed since the fight, so the smaller elapsed time sorts
        /// first and the most recent fight ends up at the top. For example, a fight 5 minutes ago
        /// against one 2 hours ago gives -1. Equal spans also return 1.
        /// </summary>
        private int CompareHistoryListValue(LJWarRecodeInfo info1, LJWarRecodeInfo info2)
        {
            TimeSpan span1 = LJTime.ServerTime - info1.WarTime;
            TimeSpan span2 = LJTime.ServerTime - info2.WarTime;
            if (span1 < span2)
                return -1;
            else if (span1 > span2)
                return 1;
            return 1;
        }

        private class RecordPlayerWrapper
        {
            public int RecordIndex;
            public string PlayerId;
            public GameObject Go;
            public LJUILabel LabelPlayerLevel;
            public LJUILabel LabelPlayerName;
            public LJUILabel LabelFightTime;
            public LJUILabel LabeChange;
            public LJUIImage ImgPhoto;
            public LJUIImage ImgWin;
            public LJUIImage ImgLose;
            public LJUIImage ImgRankUp;
            public LJUIImage ImgRankDown;
            public LJUIButton btnShare;
            public LJUIButton btnData;
            /// <summary>
            /// Shows the row and sets each label or icon only when it was found, but the win, lose
            /// and rank arrow images are used without a null check. A win shows the win and rank-up
            /// icons, and a loss shows the lose and rank-down icons. The rank label shows the
            /// magnitude of DeltRank, so -12 is shown as "12". A zero change clears the text and
            /// hides both arrows.
            /// </summary>
            public void FillData(int recordIndex, int enemyPhotoId, int enemyPlayerLevel, string enemyPlayerName, int DeltRank, string fightTime, bool isWin)
            {
                RecordIndex = recordIndex;
                UIUtils.SetActive(Go, true);
                if (LabelPlayerLevel != null)
                {
                    LabelPlayerLevel.SetText(enemyPlayerLevel.ToString(), 0);
                }
                if (LabelPlayerName != null)
                {
                    LabelPlayerName.SetText(enemyPlayerName, 0);
                }
                if (LabelFightTime != null)
                {
                    LabelFightTime.SetText(fightTime, 0);
                }
                if (ImgPhoto != null)
                {
                    ImgPhoto.SetIcon(enemyPhotoId);
                }
                if (isWin)
                {
                    ImgWin.Visible = true;
                    ImgLose.Visible = false;

                        ImgRankUp.Visible = true;
                        ImgRankDown.Visible = false;
                }
                else
                {
                    ImgWin.Visible = false;
                    ImgLose.Visible = true;

                        ImgRankUp.Visible = false;
                        ImgRankDown.Visible = true;

                }

                if (LabeChange != null)
                {
                    if (DeltRank > 0)
                    {
                        LabeChange.SetText(DeltRank.ToString(), 0);
                    }
                    else if (DeltRank < 0)
                    {
                        int num = -DeltRank;
                        LabeChange.SetText(num.ToString(), 0);
                    }
                    else
                    {
                        LabeChange.SetText(string.Empty, 0);
                        ImgRankUp.Visible = false;
                        ImgRankDown.Visible = false;
                    }

                }

            }

            /// <summary>
            /// Only hides the row. The old contents stay until the next FillData call.
            /// </summary>
            public void Clear()
            {
                UIUtils.SetActive(Go, false);
            }

            /// <summary>
            /// Images are destroyed, while labels are only dereferenced and the buttons are left as
            /// they are.
            /// </summary>
            public void Release()
            {
                Go = null;
                LabelPlayerLevel = null;
                LabelPlayerName = null;
                LabelFightTime = null;
                if (ImgPhoto != null)
                {
                    ImgPhoto.Destroy();
                    ImgPhoto = null;
                }
                if (LabeChange != null)
                {
                    LabeChange = null;
                }
                if (ImgWin != null)
                {
                    ImgWin.Destroy();
                    ImgWin = null;
                }
                if (ImgLose != null)
                {
                    ImgLose.Destroy();
                    ImgLose = null;
                }
                if (ImgRankUp != null)
                {
                    ImgRankUp.Destroy();
                    ImgRankUp = null;
                }
                if (ImgRankDown != null)
                {
                    ImgRankDown.Destroy();
                    ImgRankDown = null;
                }
            }
        }

        private void InitArenaHistroyDataUI()
        {
            // 清楚数据
            for (int i = 0; i < _recordPlayers.Count; i++)
            {
                // All rows are hidden first so that only rows with a record become visible. With 3
                // records, rows 3 to 9 stay hidden.
                _recordPlayers[i].Clear();
            }
            // 排序
            if (_dtArena.mWarMap != null)
                _dtArena.mWarMap.Sort(CompareHistoryListValue);

            // 刷新
            int index = 0;
            for (int i = 0; _dtArena.mWarMap != null && i < _dtArena.mWarMap.Count; i++)
            {
                if (index >= ItemCount)
                    break;
                LJWarRecodeInfo info = _dtArena.mWarMap[i];

                // If the player matches neither side of a record, the opponent stays at icon 0,
                // level 0 and an empty name.
                int enenmyIcon = 0; string enemyName = string.Empty; int enemyLevel = 0;
                var recordIndex = i;
                // The opponent is whichever side the player's CharId is not.
                if (_dtPlayerMe.CharId == info.ChallengerId)
                {
                    enemyName = info.DefenderName;
                    enenmyIcon = info.DefenderIcon;
                    enemyLevel = info.DefenderLevel;
                }
                if (_dtPlayerMe.CharId == info.DefenderId)
                {
                    enemyName = info.ChallengerName;
                    enemyLevel = info.ChallengerLevel;
                    enenmyIcon = info.ChallengerIcon;
                }
                bool isWin = info.WinnerId == _dtPlayerMe.CharId ? true : false;

                // Only a win as challenger or a loss as defender gives a nonzero change, equal to
                // ChallengerRank minus DefenderRank. For example, ChallengerRank 50 and
                // DefenderRank 20 give 30. Both other outcomes give 0, which hides the arrows.
                int DeltRank = 0;
                if (isWin)
                {
                    if (info.ChallengerId == _dtPlayerMe.CharId)
                    {
                        DeltRank = info.ChallengerRank - info.DefenderRank;
                        
                    }
                    if(info.DefenderId == _dtPlayerMe.CharId)
                    {
                        DeltRank = 0;
                    }
                }
                else
                {
                    if (info.ChallengerId == _dtPlayerMe.CharId)
                    {
                        DeltRank = 0;
                    }
                    if (info.DefenderId == _dtPlayerMe.CharId)
                    {
                        DeltRank = info.ChallengerRank - info.DefenderRank;
                    }
                }

                // The label uses the largest nonzero unit. A gap of 1 day and 5 hours gives
                // TimeDayBefore with "1", and a gap of 0 days, 0 hours and 42 minutes gives
                // TimeMinBefore with "42". If WarTime is a little ahead of the server clock, the
                // minutes come out negative and are clamped to 0.
                TimeSpan Time = LJTime.ServerTime - info.WarTime;
                int days = Time.Days;
                int hours = Time.Hours;
                int mins = Time.Minutes;

                string str;
                if(days == 0)
                {
                    if(hours == 0)
                    {
                        if (mins < 0)
                            mins = 0;
                        str = LJUIUtils.Instance.GetString("TimeMinBefore", new[] { mins.ToString() });
                    }
                    else
                        str = LJUIUtils.Instance.GetString("TimeHourBefore", new[] { hours.ToString() });
                }
                else
                    str = LJUIUtils.Instance.GetString("TimeDayBefore", new[] { days.ToString() });


                if (index >= ItemCount)
                    break;
                _recordPlayers[index].FillData(recordIndex, enenmyIcon, enemyLevel, enemyName, DeltRank, str, isWin);

                index++;
            }

            // The layout is refreshed before the panel is made visible, so the rows appear already
            // positioned.
            _scrollList.RefreshLayoutNoDelay();
            UIUtils.SetActive(_scrollListGo, true);
        }

        private void OnClickBtnShare(object data)
        {
            LJUIButton btn = data as LJUIButton;
            if (btn != null)
            {
                // The index is the row index, which equals the record's position in the sorted
                // mWarMap. Indices beyond the list are ignored.
                int index = Convert.ToInt32(btn.userData);
                if (index >= _dtArena.mWarMap.Count)
                    return;
                LJWarRecodeInfo record = _dtArena.mWarMap[index];
                if (record == null)
                    return;
                // The chosen record's id, the rank type and the index are left in LJUIDataArena
                // for the share panel to read once it opens.
                LJUIDataArena.Instance.CurShaerPeakedRecord = record.RecodeId;
                LJUIDataArena.Instance.RankType = LJUIDataArena.LJRankType.Peaked;
                LJUIDataArena.Instance.CurPeakRecordIndex = index;
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIArenaShare, true, true, false);
            }
        }

        private void OnClickBtnFightHistroy(object data)
        {
            LJUIButton button;
            int Index;

            button = data as LJUIButton;
            if (button != null)
            {
                // No bounds check is done here; the index is stored and the event is raised for
                // the listener to resolve.
                Index = Convert.ToInt32(button.userData);

                LJUIDataArena.Instance.CurPeakRecordIndex = Index;

                SendMessage(BtnFightRecordEvent);
            }
        }

        private void OnReturnClickEvent(object data)
        {
            // Closing is left to whoever listens for BtnReturnEvent.
            SendMessage(BtnReturnEvent);
        }
    }
}
