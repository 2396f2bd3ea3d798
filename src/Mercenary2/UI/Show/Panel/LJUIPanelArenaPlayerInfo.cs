/*
 * Shows the details of one arena player. On show it sends one data query for arena base and
 * ranking info, and the reply comes back through OnDataQuery. FillData then looks for the entry
 * whose character id equals LJUIDataArena.Instance.CurShowPlayerId, checking the defenders list
 * before the ranking list. It writes that entry's stats, head icon and VIP frame into the panel,
 * and its heroes into five HeroWrapper slots. IntialValues must run first, because it binds every
 * widget and builds those slots. Destroy releases nothing while isScaleDone is false.
 */
using UnityEngine;
using System.Collections.Generic;
using Cymevel.Mercenary2.UI.Show.Widget;
using LJMessage = Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelArenaPlayerInfo : LJUIPanel
    {
        private LJUILabel _labelPlayerLevel;
        private LJUILabel _labelPlayerName;
        private LJUILabel _labelRankNum;
        private LJUILabel _labelWinNum;
        private LJUILabel _labelFightPower;
        private LJUILabel _labelAllianceName;
        private LJUIImage _imgPhoto;
        private LJUIImage _imgSide;

        /// <summary>
        /// Container of the info block. IntialValues hides it and FillData shows it, so the panel
        /// stays blank until arena data arrives.
        /// </summary>
        private GameObject _go;

        /// <summary>
        /// Latest arena data received. OnDataQuery keeps it when a callback carries some other data
        /// type.
        /// </summary>
        private Mercenary2.Data.LJDtArena _dtArena;

        /// <summary>
        /// Five slots built in IntialValues. Slot j shows hero j of the matched player's hero list.
        /// </summary>
        private List<HeroWrapper> _heros = new List<HeroWrapper>();

        public LJUIPanelArenaPlayerInfo(int id)
            : base(id)
        {
        }

        // 初始化控件变量
        public override void IntialValues()
        {
            _labelPlayerLevel = FindWidget<LJUILabel>("LJUILabelLevelInfo");
            _labelPlayerName = FindWidget<LJUILabel>("LJUILabelArmyName");
            _labelRankNum = FindWidget<LJUILabel>("LJUILabelRankInfo");
            _labelWinNum = FindWidget<LJUILabel>("LJUILabelWinTimesInfo");
            _labelFightPower = FindWidget<LJUILabel>("LJUILabelPowerInfo");
            _labelAllianceName = FindWidget<LJUILabel>("LJUILabelAllianceName");
            _imgPhoto = FindWidget<LJUIImage>("LJUIImageHeroIcon");
            _imgSide = FindWidget<LJUIImage>("LJUIImageQualityGray");

            // Hidden here so nothing stale shows before FillData runs.
            _go = FindChild("LJUIArenaInfo", this.cachedTransform).gameObject;
            NGUITools.SetActive(_go, false);
            // Slot i binds the children whose names end in i, for example i = 2 gives "LJUIHero2",
            // "LJUILabelLevelInfo2" and "LJUIImageHeroIcon2".
            for (int i = 1; i <= 5;i++ )
            {
                HeroWrapper heroWrapper = new HeroWrapper();
                heroWrapper.Go = FindChild("LJUIHero" + i, cachedTransform).gameObject;
                heroWrapper.LabelLevel = FindWidget<LJUILabel>("LJUILabelLevelInfo" + i);
                heroWrapper.IconPhoto = FindWidget<LJUIImage>("LJUIImageHeroIcon" + i);
                heroWrapper.IconQuality = FindWidget<LJUIImage>("LJUIImageQualityGray" + i);
                for (int j = 1; j <= 5; j++)
                {
                    // The star number comes before the name and the slot number after it. For j =
                    // 2 and i = 3 this finds "2LJUIImageStar3" and stores it at IconStar[1].
                    string tex = j +  "LJUIImageStar" + i;
                    heroWrapper.IconStar[j - 1] = FindWidget<LJUIImage>(tex);
                }
                // The table in this slot that FillData re-lays out after changing star visibility.
                heroWrapper.TableName = "LJUIStar" + i;
                _heros.Add(heroWrapper);
            }
        }

        public override void OnPanelShow()
        {
            // Both query parameters travel in one message, and the data layer answers through
            // OnDataQuery.
            LJGame.Instance.SendMessage(this, LJMessage.MsgTarget.Data,
                new LJMessage.LJMsgDtQuery(Mercenary2.Data.LJDataGlobal.IdDtArena, OnDataQuery,
                                           new Mercenary2.Data.LJDtArena.QPArenaBase(),
                                           new Mercenary2.Data.LJDtArena.QPArenaRanking()));
        }

        public override void Destroy()
        {
            // While the scale is not done, it only sets delayDestroy and returns, leaving every
            // reference in place.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }

            // Labels are only unreferenced, while images get Destroy called before their fields
            // are nulled.
            _labelPlayerLevel = null;
            _labelPlayerName = null;
            _labelRankNum = null;
            _labelWinNum = null;
            _labelFightPower = null;
            _labelAllianceName = null;
            if (_imgPhoto != null)
            {
                _imgPhoto.Destroy();
                _imgPhoto = null;
            }
            if (_imgSide != null)
            {
                _imgSide.Destroy();
                _imgSide = null;
            }
            if (_heros != null)
            {
                // Each slot releases its own images before the list is emptied and dropped.
                for (int i = 0; i < _heros.Count; i++)
                {
                    _heros[i].Release();
                    _heros[i] = null;
                }
                _heros.Clear();
                _heros = null;
            }
            _dtArena = null;
            base.Destroy();
        }

        private void OnDataQuery(Mercenary2.Data.LJData data)
        {
            // Other data types leave _dtArena unchanged. Filling runs whenever arena data has been
            // stored, even from an earlier reply.
            if (data is Mercenary2.Data.LJDtArena)
            {
                _dtArena = data as Mercenary2.Data.LJDtArena;
            }
            if (_dtArena != null)
            {
                FillData();
            }
        }

        private void FillData()
        {
            // Revealed before the search, so the block shows even when no entry matches.
            NGUITools.SetActive(_go, true);

            // Defenders are searched first. A match here returns, so the ranking list is consulted
            // only when no defender matches.
            for (int i = 0; i < _dtArena.ArenaDefenders.Count; i++)
            {
                var data = _dtArena.ArenaDefenders[i];
				if (data == null)
				{
					continue;
				}

                string selfId = data.HeroInfo.Player.CharId;
                // CurShowPlayerId is set by LJUIPanelArenaRanking.OnPhotoBtnClick to the clicked
                // row's player id.
                if (Data.LJUIDataArena.Instance.CurShowPlayerId == selfId)
                {
					// Any VIP rank other than None selects the VIP frame sprite instead of the
					// plain quality-1 frame.
					bool isVip = data.VipRank != MercenarySoldier2.Protocols.LJVipRankEnum.None;
                    int headId = data.Icon;
                    int playerLevel = data.HeroInfo.Player.Level;
                    string playerName = data.HeroInfo.Player.CharName;
                    int fightPower = data.HeroInfo.Player.FighteValue;
                    int rank = data.Rank;
                    int winNum = data.WinTimes;
                    string allianceName = data.Alliance;

                    if (_labelPlayerLevel != null)
                        _labelPlayerLevel.SetText(playerLevel.ToString());

                    if (_labelPlayerName != null)
                        _labelPlayerName.SetText(playerName);

                    if (_labelRankNum != null)
                        _labelRankNum.SetText(rank.ToString());

                    if (_labelWinNum != null)
                        _labelWinNum.SetText(winNum.ToString());

                    if (_labelFightPower != null)
                        _labelFightPower.SetText(fightPower.ToString());

                    if (_labelAllianceName != null)
                        _labelAllianceName.SetText(allianceName);


                    if (_imgPhoto != null)
                    {
                        _imgPhoto.SetIcon(headId);
                    }

                    if (_imgSide != null)
                    {
                        if (isVip)
                        {
                            _imgSide.SetSpriteByName("UINewIconVipSide");
                        }
                        else
                        {
                            _imgSide.SetSpriteByName("UINewIconHeroQuality1");
                        }
                    }
					
                    // All slots are hidden first, so slots from a previously shown player do not
                    // linger. With three heroes, slots 0 to 2 are shown again and slots 3 and 4
                    // stay hidden.
                    ClearHero();
                    if (data.HeroInfo.Heroes != null)
                    {
                        for (int j = 0; j < data.HeroInfo.Heroes.Count; j++)
                        {
                            int heroId = data.HeroInfo.Heroes[j].Id;
                            // The icon id is looked up from the hero id instead of being read from
                            // the entry.
                            int heroIconId = UI.Utils.LJUIUtils.Instance.GetHeroIconId(heroId);
                            int heroLevel = data.HeroInfo.Heroes[j].Level;
                            int quality = (int)data.HeroInfo.Heroes[j].Quality;
                            int starCount = (int) data.HeroInfo.Heroes[j].Star;

                            _heros[j].FillData(this, heroId, heroIconId, quality, heroLevel, starCount);
                        }
                    }
                    // Returning here skips the ranking-list search below.
                    return;
                }
            }

            // Fallback search through the ranking list, which sets the same widgets as the
            // defender branch.
            for (int i = 0; i < _dtArena.RankingData.Count; i++)
            {
                var data = _dtArena.RankingData[i];

                string selfId = data.HeroInfo.Player.CharId;
                if (Data.LJUIDataArena.Instance.CurShowPlayerId == selfId)
                {
					bool isVip = data.VipRank != MercenarySoldier2.Protocols.LJVipRankEnum.None;
                    int headId = data.Icon;
                    int playerLevel = data.HeroInfo.Player.Level;
                    string playerName = data.HeroInfo.Player.CharName;
                    int rank = data.Rank;
                    int winNum = data.WinTimes;
                    int fightPower = data.HeroInfo.Player.FighteValue;
                    string allianceName = data.Alliance;

                    if (_labelPlayerLevel != null)
                        _labelPlayerLevel.SetText(playerLevel.ToString());

                    if (_labelPlayerName != null)
                        _labelPlayerName.SetText(playerName);

                    if (_labelRankNum != null)
                        _labelRankNum.SetText(rank.ToString());

                    if (_labelWinNum != null)
                        _labelWinNum.SetText(winNum.ToString());

                    if (_labelFightPower != null)
                        _labelFightPower.SetText(fightPower.ToString());

                    if (_labelAllianceName != null)
                        _labelAllianceName.SetText(allianceName);

                    if (_imgPhoto != null)
                    {
                        _imgPhoto.SetIcon(headId);
                    }

                    if (_imgSide != null)
                    {
                        if (isVip)
                        {
                            _imgSide.SetSpriteByName("UINewIconVipSide");
                        }
                        else
                        {
                            _imgSide.SetSpriteByName("UINewIconHeroQuality1");
                        }
                    }

                    ClearHero();
                    if (data.HeroInfo.Heroes != null)
                    {
                        for (int j = 0; j < data.HeroInfo.Heroes.Count; j++)
                        {
                            int heroId = data.HeroInfo.Heroes[j].Id;
                            int heroIconId = UI.Utils.LJUIUtils.Instance.GetHeroIconId(heroId);
                            int heroLevel = data.HeroInfo.Heroes[j].Level;
                            int quality = (int)data.HeroInfo.Heroes[j].Quality;
                            int starCount = (int)data.HeroInfo.Heroes[j].Star;

                            _heros[j].FillData(this, heroId, heroIconId, quality, heroLevel, starCount);
                        }
                    }
                    // Stops at the first matching entry.
                    break;
                }
            }
        }

        /// <summary>
        /// Hides every slot and resets its HeroId to -1.
        /// </summary>
        private void ClearHero()
        {
            for (int i = 0; i < _heros.Count; i++)
            {
                if (_heros[i] != null)
                    _heros[i].Clear();
            }
        }
        /// <summary>
        /// Holds the widgets of one hero slot. FillData shows the slot and Clear hides it.
        /// </summary>
        private class HeroWrapper
        {
            /// <summary>
            /// The hero id last written by FillData, or -1 after Clear.
            /// </summary>
            public int HeroId;

            public GameObject Go;
            public LJUILabel LabelLevel;
            public LJUIImage IconPhoto;
            public LJUIImage IconQuality;
            public LJUIImage[] IconStar = new LJUIImage[5];

            public string TableName;

            /// <summary>
            /// Activates the slot and writes level, icon and quality frame. The frame sprite is
            /// "UINewIconHeroQuality" plus the quality number, so quality 3 gives
            /// "UINewIconHeroQuality3".
            /// </summary>
            public void FillData(LJUIPanel panel, int heroId, int heroIconId, int heroQuality, int heroLevel, int starCount)
            {
                HeroId = heroId;
                UIUtils.SetActive(Go, true);
                if (LabelLevel != null)
                    LabelLevel.SetText(heroLevel.ToString());

                if (IconPhoto != null)
                    IconPhoto.SetIcon(heroIconId);

                if (IconQuality != null)
                    IconQuality.SetSpriteByName("UINewIconHeroQuality" + heroQuality);

                // The first starCount stars are shown and the rest hidden. With starCount 3, stars
                // 0 to 2 are visible and 3 and 4 hidden. Any value of 5 or more shows all five,
                // and 0 or below shows none.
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

                // Asks the owning panel to re-lay out this slot's table so the visible stars line
                // up.
                panel.ResetNGUITable(TableName);
            }

            public void Clear()
            {
                HeroId = -1;
                UIUtils.SetActive(Go, false);
            }

            /// <summary>
            /// Destroys the slot's images and drops its references. IconStar ends up null.
            /// </summary>
            public void Release()
            {
                Go = null;
                LabelLevel = null;
                if (IconPhoto != null)
                {
                    IconPhoto.Destroy();
                    IconPhoto = null;
                }
                if (IconQuality != null)
                {
                    IconQuality.Destroy(); 
                    IconQuality = null;
                }

                for (int i = 0; i < IconStar.Length; i++)
                {
                    IconStar[i].Destroy();
                    IconStar[i] = null;
                }
                IconStar = null;
            }
        }
    }
}
