/*
 * Shows one peak arena player's lineup: a header with name, rank, win count, alliance, icon and
 * level, plus three teams of five hero slots. OnPanelShow queries the peak arena data, and
 * OnDataQuery chooses a view from LJUIHelperFight.Instance.IsViewPeakedFight. A value of 2 shows a
 * leaderboard player found by CurShowPlayerId; any other value shows the battle record at
 * CurPeakRecordIndex. Each view hides every slot, fills all three teams as empty placeholders,
 * then parses each non-empty team string into a team. Destroy sets IsViewPeakedFight back to 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelPeakArenaTeamMember : LJUIPanel
    {

        /// <summary>
        /// Widget references for one hero slot: the root object, level label, quality frame, hero
        /// icon, share marker and up to five star images.
        /// </summary>
        private class LJFightUint
        {
            public GameObject Go;
            public LJUILabel LabelPlayerLevel;
            public LJUIImage IconQuality;
            public LJUIImage ImgHeroIcon;
            public LJUIImage IsShareIcon;
            public LJUIImage[] IconStar = new LJUIImage[5];

            /// <summary>
            /// The share icon is the inverse of bShare: it is shown when bShare is false and hidden
            /// when it is true. The slot root is activated before the Icon == -1 check. A
            /// placeholder call therefore shows the slot but leaves its previous level, icon,
            /// quality and stars unchanged.
            /// </summary>
            public void FillData(int Icon, int Quilty, int Level, int starCount, bool bShare)
            {
                if (bShare == false)
                {
                    if (IsShareIcon != null)
                    {
                        IsShareIcon.SetVisible(true);
                    }
                }
                else
                {
                    if (IsShareIcon != null)
                    {
                        IsShareIcon.SetVisible(false);
                    }
                }

                UIUtils.SetActive(this.Go, true);
                if (Icon == -1)
                {
                    return;
                }


                if (this.LabelPlayerLevel != null)
                {
                    this.LabelPlayerLevel.SetText(Level.ToString(), 0);
                }

                if (this.ImgHeroIcon != null)
                {
                    this.ImgHeroIcon.SetIcon(Icon);
                }

                if (this.IconQuality != null)
                {
                    // The sprite name comes from the quality number, so a quality of 4 selects
                    // "UINewIconHeroQuality4".
                    this.IconQuality.SetSpriteByName("UINewIconHeroQuality" + Quilty);
                }

                // Stars below starCount are shown and the rest hidden. For example, a starCount of
                // 3 shows stars 0–2 and hides 3–4. A starCount of 0 or less hides all five, and 5
                // or more shows all five.
                for (int i = 0; i < 5; i++)
                {
                    LJUIImage star = IconStar[i];
                    if (star != null)
                    {
                        if (i < starCount)
                        {
                            star.SetVisible(true);
                        }
                        else
                        {
                            star.SetVisible(false);
                        }
                    }
                }
            }

            public void Clear()
            {
                // Only the root object is deactivated; the widget contents are kept.
                UIUtils.SetActive(this.Go, false);
            }

            ///Destroy自己创建的UI ,没有写到代码中
            public void Release()
            {
                // Only ImgHeroIcon and IconQuality are destroyed. The root object and level label
                // are just dropped, and IsShareIcon and IconStar are left as they are.
                Go = null;

                LabelPlayerLevel = null;

                if (ImgHeroIcon != null)
                {
                    ImgHeroIcon.Destroy();
                    ImgHeroIcon = null;
                }

                if (IconQuality != null)
                {
                    IconQuality.Destroy();
                    IconQuality = null;
                }
            }

        };

        /// <summary>
        /// Header labels. In both views, _PlayerRand receives the rank, _WinNum the win count and
        /// _GongHui the alliance name.
        /// </summary>
        private LJUILabel _PlayerName;
        private LJUILabel _PlayerRand;
        private LJUILabel _WinNum;
        private LJUILabel _GongHui;
        private LJUIImage _TeamIcon;
        private LJUILabel _Level;

        /// <summary>
        /// Each team's slot widgets are looked up under a container named with the team number in
        /// front of this string; team 2, for example, uses "2LJUIEnterHeroIcon".
        /// </summary>
        private const string ItemName = "LJUIEnterHeroIcon";
        /// <summary>
        /// Replaced only when the query returns an LJDtPeakedNessArena. Any other data type leaves
        /// the previous value in place.
        /// </summary>
        private LJDtPeakedNessArena _dtArena;

        /// <summary>
        /// One team row holding five slots, in the order IntialValues created them.
        /// </summary>
        private class RecordPlayerWrapper
        {
            public List<LJFightUint> Member = new List<LJFightUint>();

            /// <summary>
            /// Chooses the share flag from the rank and the 0-based team index iTeam. Rank 1 gives
            /// false for every team. Ranks 2–50 give false only for iTeam 1, and ranks 51–500 only
            /// for iTeam 2. Any other rank, including 0, gives true. For example, at rank 30 the
            /// second team (iTeam 1) shows the share icon and the other two teams hide it.
            /// </summary>
            public void InitTeamUI(LJParsePlayer heroTeam, int iTeam, int nRank)
            {

                if (heroTeam != null)
                {
                    bool bShare = true;
                    if (nRank == 1)
                    {
                        bShare = false;
                    }
                    else if (nRank > 1 && nRank <= 50)
                    {
                        if (iTeam == 1)
                        {
                            bShare = false;
                        }

                    }
                    else if (nRank > 50 && nRank <= 500)
                    {
                        if (iTeam == 2)
                        {
                            bShare = false;
                        }

                    }

                    // Heroes are filled in order. Reaching a sixth hero (i == 5) returns, so only
                    // the first five appear, and slots past the team's hero count keep their
                    // placeholder state.
                    for (int i = 0; i < heroTeam.Heroes.Count; i++)
                    {
                        int charid = heroTeam.Heroes[i].Id;
                        int IconName = LJUIUtils.Instance.GetHeroIconId(charid);
                        int nLevel = (int)heroTeam.Heroes[i].Level;
                        int nQuilt = (int)heroTeam.Heroes[i].Quality;
                        int nStar = (int)heroTeam.Heroes[i].Star;
                        if (i >= 5)
                        {
                            return;
                        }
                        if (this.Member[i] != null)
                        {
                            this.Member[i].FillData(IconName, nQuilt, nLevel, nStar, bShare);
                        }
                    }
                }
                else
                {
                    // A null team turns all five slots into placeholders: each slot is active, its
                    // share icon is shown and its old contents remain.
                    for (int i = 0; i < 5; i++)
                    {
                        Member[i].FillData(-1, -1, 0, -1, false);
                    }
                }
            }

            public void Release()
            {
            }

            public void Clear()
            {
                // Hides every slot; callers do this before filling so that a view which finds no
                // data shows nothing.
                for (int i = 0; i < Member.Count; i++)
                {
                    Member[i].Clear();
                }
            }
        };

        /// <summary>
        /// Three wrappers built in IntialValues; indexes 0–2 match team strings 0–2 in both views.
        /// </summary>
        List<RecordPlayerWrapper> _recordPlayers = new List<RecordPlayerWrapper>();

        public LJUIPanelPeakArenaTeamMember(int id)
            : base(id)
        {

        }

        /// <summary>
        /// idx runs from 1 to 15 across all teams, so team 1 uses slots 1–5, team 2 uses 6–10 and
        /// team 3 uses 11–15. For example, team 2's first hero has idx 6. Its button is
        /// "LJUIButtonHeroIcon6" under the panel root, and its level label is "LJUILabelHeroLevel6"
        /// under "2LJUIEnterHeroIcon". Its stars are "1LJUIImageEnemyStar6" through
        /// "5LJUIImageEnemyStar6".
        /// </summary>
        public override void IntialValues()
        {
            _PlayerName = FindWidget<LJUILabel>("LJUILabelHeroName1");
            _PlayerRand = FindWidget<LJUILabel>("LJUILabelPower2");
            _WinNum = FindWidget<LJUILabel>("LJUILabelRank2");
            _GongHui = FindWidget<LJUILabel>("LJUILabelHeroName2");
            _TeamIcon = FindWidget<LJUIImage>("LJUIImageArenaHeroIcon1");
            _Level = FindWidget<LJUILabel>("LJUILabelProgressLevel");
            int idx = 1;
            for (int teamIdx = 1; teamIdx <= 3; ++teamIdx)
            {

                var rp = new RecordPlayerWrapper();
                for (int heroIdx = 1; heroIdx <= 5; ++heroIdx)
                {
                    var itemName = string.Format("{0}" + ItemName, teamIdx);
                    LJFightUint item = new LJFightUint();
                    item.Go = FindChild("LJUIButtonHeroIcon" + idx, cachedTransform).gameObject;
                    item.LabelPlayerLevel = FindWidget<LJUILabel>("LJUILabelHeroLevel" + idx, FindChild(itemName));
                    item.ImgHeroIcon = FindWidget<LJUIImage>("LJUIImageHeroIcon" + idx, FindChild(itemName));
                    item.IconQuality = FindWidget<LJUIImage>("LJUIImageHeroSide" + idx, FindChild(itemName));
                    item.IsShareIcon = FindWidget<LJUIImage>("LJUIImageAsk" + idx, FindChild(itemName));
                    for (int i = 1; i <= 5; i++)
                    {
                        string str = i + "LJUIImageEnemyStar" + idx;
                        item.IconStar[i - 1] = FindWidget<LJUIImage>(str, FindChild(itemName));
                    }
                    ++idx;
                    rp.Member.Add(item);
                }
                _recordPlayers.Add(rp);
            }
        }

        /// <summary>
        /// 发送消息 请求显示敌方信息
        /// </summary>
        public override void OnPanelShow()
        {
            // An empty base query; the reply arrives asynchronously in OnDataQuery, which decides
            // what to display.
            var qData = new LJDtPeakedNessArena.QPPeakedNessArenaBase();

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPeakedness, OnDataQuery, qData));
        }

        /// <summary>
        /// 销毁然后恢复初始值
        /// </summary>
        public override void Destroy()
        {
            // While the scale animation is still running, destruction is deferred: delayDestroy is
            // set and the method returns without releasing anything.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            this._PlayerName = null;
            this._PlayerRand = null;
            this._WinNum = null;
            this._GongHui = null;
            this._TeamIcon = null;
            this._Level = null;
            this._dtArena = null;
            for (int i = 0; i < _recordPlayers.Count;++i )
            {
                // RecordPlayerWrapper.Release has an empty body, so this only drops the wrappers;
                // their slot widgets are not destroyed here.
                _recordPlayers[i].Release();
                _recordPlayers[i] = null;
            }
            _recordPlayers.Clear();
            _recordPlayers = null;

            // Setting the flag to 0 means the next open shows the battle-record view unless a
            // caller sets the flag back to 2.
            LJUIHelperFight.Instance.IsViewPeakedFight = 0;
            
            base.Destroy();
        }

        /// <summary>
        /// If a non-arena result arrives after an earlier arena result, the view is redrawn from
        /// the older cached data.
        /// </summary>
        void OnDataQuery(LJData data)
        {

            if (data is LJDtPeakedNessArena)
            {
                _dtArena = data as LJDtPeakedNessArena;
            }
            if (_dtArena != null)
            {
                //根据标志来区分过程显示的信息
                if (LJUIHelperFight.Instance.IsViewPeakedFight == 2)
                {
                    //1为 查看敌人阵容  2为查看排行榜玩家阵容
                    ShowRankPlayerOfTeamInfo();
                }
                else
                {
                    // Any flag value other than 2, including 0 and 1, leads here.
                    InitArenaHistroyDataUI();
                }
            }
        }

        /// <summary>
        /// 显示的是竞技场战斗回放查看阵容信息
        /// </summary>
        private void InitArenaHistroyDataUI()
        {
            if (_dtArena == null)
            {
                return;
            }
            for (int i = 0; i < _recordPlayers.Count; ++i)
            {
                _recordPlayers[i].Clear();
            }
            // If CurPeakRecordIndex is outside mChallengerMap, or the entry there is null, the
            // slots stay hidden and the header keeps whatever text it had.
            if (_dtArena.mChallengerMap != null)
            {
                int recordIndex = LJUIDataArena.Instance.CurPeakRecordIndex;
                if (recordIndex >= 0 && recordIndex < _dtArena.mChallengerMap.Count)
                {
                    LJSublimeChallengeInfo peakNessChallengeInfo = _dtArena.mChallengerMap[recordIndex];
                    //是否有这个数据
                    if (peakNessChallengeInfo == null)
                    {
                        return;
                    }
                    if (_PlayerName != null)
                    {
                        _PlayerName.SetText(peakNessChallengeInfo.Name);
                    }

                    if (_PlayerRand != null)
                    {
                        _PlayerRand.SetText(peakNessChallengeInfo.Rank.ToString());
                    }

                    if (_WinNum != null)
                    {
                        _WinNum.SetText(peakNessChallengeInfo.WinTimes.ToString());
                    }

                    if (_GongHui != null)
                    {
                        _GongHui.SetText(peakNessChallengeInfo.AllianceName);
                    }

                    if (_TeamIcon != null)
                    {
                        _TeamIcon.SetIcon(peakNessChallengeInfo.Icon);
                    }

                    if (_Level != null)
                    {
                        _Level.SetText(peakNessChallengeInfo.Level.ToString());
                    }

                    // With no Defenders, the header is filled but all slots stay hidden by the
                    // Clear above.
                    if (peakNessChallengeInfo.Defenders == null)
                    {
                        return;
                    }

                    // Fills every team with placeholders first, so a team whose string is empty
                    // still shows as five blank slots.
                    for (int i = 0; i < _recordPlayers.Count; i++)
                    {
                        _recordPlayers[i].InitTeamUI(null, i, peakNessChallengeInfo.Rank);
                    }

                    // Empty entries are skipped. Entries at index 3 or above are parsed but never
                    // shown, since only indexes 0–2 reach a wrapper.
                    for (int i = 0; i < peakNessChallengeInfo.Defenders.Count; i++)
                    {
                        if (string.IsNullOrEmpty(peakNessChallengeInfo.Defenders[i]))
                        {
                            continue;
                        }
                        LJParsePlayer heroTeam = LJParsePlayerTools.ParsePlayer(peakNessChallengeInfo.Defenders[i]);
                        if (i < 3)
                        {
                            _recordPlayers[i].InitTeamUI(heroTeam, i, peakNessChallengeInfo.Rank);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 显示前50-500-501 玩家的信息 和阵容信息
        /// </summary>
        private void ShowRankPlayerOfTeamInfo()
        {
            // Shows the leaderboard entry whose CharId matches CurShowPlayerId. If nothing
            // matches, every slot stays hidden and the header is unchanged. The loop does not stop
            // at a match, so if several entries match, the last one decides what is displayed.
            if (_dtArena == null)
            {
                return;
            }
            for (int i = 0; i < _recordPlayers.Count; ++i)
            {
                _recordPlayers[i].Clear();
            }
            if (_dtArena.mTopMap == null)
            {
                return;
            }
            for (int j = 0; j < _dtArena.mTopMap.Count; ++j)
            {
                LJSublimeTopInfo mPeakNessTopInfo = _dtArena.mTopMap[j];
                if (mPeakNessTopInfo.CharId != LJUIDataArena.Instance.CurShowPlayerId)
                {
                    continue;
                }
                // Unlike the battle-record view, the header below is still filled when WarInfos is
                // null; only the team slots stay hidden.
                if (mPeakNessTopInfo.WarInfos != null)
                {
                    for (int i = 0; i < _recordPlayers.Count; i++)
                    {
                        _recordPlayers[i].InitTeamUI(null, i, mPeakNessTopInfo.Rank);
                    }
                    for (int i = 0; i < mPeakNessTopInfo.WarInfos.Count; i++)
                    {
                        if (string.IsNullOrEmpty(mPeakNessTopInfo.WarInfos[i]))
                        {
                            continue;
                        }
                        LJParsePlayer heroTeam = LJParsePlayerTools.ParsePlayer(mPeakNessTopInfo.WarInfos[i]);
                        if (i < 3)
                        {
                            // The 0-based team index is passed as iTeam, so the rank rules in
                            // InitTeamUI treat index 1 as the second team.
                            _recordPlayers[i].InitTeamUI(heroTeam, i, mPeakNessTopInfo.Rank);
                        }
                    }
                }

                if (_PlayerName != null)
                {
                    _PlayerName.SetText(mPeakNessTopInfo.Name);
                }

                if (_PlayerRand != null)
                {
                    _PlayerRand.SetText(mPeakNessTopInfo.Rank.ToString());
                }

                if (_WinNum != null)
                {
                    _WinNum.SetText(mPeakNessTopInfo.WinTimes.ToString());
                }

                if (_GongHui != null)
                {
                    _GongHui.SetText(mPeakNessTopInfo.AllianceName);
                }

                if (_TeamIcon != null)
                {
                    _TeamIcon.SetIcon(mPeakNessTopInfo.Icon);
                }

                if (_Level != null)
                {
                    _Level.SetText(mPeakNessTopInfo.Level.ToString());
                }


            }
        }
    }
}
