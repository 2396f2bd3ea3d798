/*
 * Runs the screen where the player picks up to five heroes for a fight and up to two battle items
 * to bring. Show asks the data layer for the player's data, and OnDataQuery stores the answer and
 * calls FillData. FillData rebuilds the scrollable list of candidate heroes (filtered by fight
 * type and sorted), puts the saved lineup back into the five seats, and sets up the two item
 * slots. Which seat a hero holds is stored only in each candidate wrapper's SeatIndex; the seat
 * wrappers are just the visuals, and moves between list and seat are animated with temporary
 * clones. The Next and Back handlers save the lineup to player settings or, in arena defend mode,
 * to arena data, and Next then raises NextBtnEvent.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Data.ProtectedData;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Sound;
using Cymevel.MercenarySoldier2.Domain;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelFightSelect : LJUIPanel
    {
        /// <summary>
        /// Event name passed to SendMessage once Next is accepted, so code outside the panel can
        /// start the fight.
        /// </summary>
        public const string NextBtnEvent = "NextBtnEvent";

        /// <summary>
        /// Prefab name used for the scroll-list items; each created item is then found as this name
        /// plus its index, e.g. "LJUIButtonSelectHero3".
        /// </summary>
        private const string ItemName = "LJUIButtonSelectHero";
        /// <summary>
        /// Id of the countdown timer; -1 means no timer is running. FillFightHeroWrapper cancels
        /// any running timer before it starts a new one.
        /// </summary>
        int timerId = -1;

        private UnityEngine.GameObject _goProps;
        private UnityEngine.GameObject _goOut;
        private LJUIButton _btnNext;
        private LJUIButton _btnBack;
        private LJUIButton _btnPropsChagne1;
        private LJUIButton _btnPropsChagne2;
        private LJUIButton _btnPropsReduce1;
        private LJUIButton _btnPropsReduce2;
        private LJUIButton _btnPropsAdd1;
        private LJUIButton _btnPropsAdd2;
        private LJUILabel _labelPowerInfo;
        private LJUILabel _labelLock;
        private LJUIScrollist _scrollListHero;
        private LJUISound _soundClickHero;
        private LJUITab _tabGroup;
        /// <summary>
        /// Shows either the static selection hint or the countdown text that OnTimerTick writes.
        /// </summary>
        private LJUILabel descLabel;

        /// <summary>
        /// Set only by OnDataQuery and null until the first answer arrives. FillData, the item-slot
        /// methods and the hero validity checks all read from it.
        /// </summary>
        private LJDtPlayerMe _playerMe;
        /// <summary>
        /// 0 shows every candidate; 1 to 3 show only heroes whose AttackRange equals that value
        /// (see OnSelectHeroTab).
        /// </summary>
        private int _selectedTabIndex;
        /// <summary>
        /// Voice sounds keyed by sound id, each loaded once by PlayVoice. Hide and Destroy unload
        /// them.
        /// </summary>
        private Dictionary<int, LJSound> _heroVoice = new Dictionary<int, LJSound>();
        /// <summary>
        /// World positions of the five seat buttons, indexed 0 to 4 in the same order as
        /// _fightHeroWrapperList; its count bounds every seat-shifting loop.
        /// </summary>
        private List<UnityEngine.Transform> _seatPosition = new List<UnityEngine.Transform>();
        /// <summary>
        /// One wrapper per candidate hero, in the same order as the sorted hero list and the scroll
        /// items, so a button's userData index addresses it directly. Its SeatIndex values are the
        /// only record of which hero sits where.
        /// </summary>
        private List<LJReadyHeroWrapper> _readyHeroWrapperList = new List<LJReadyHeroWrapper>();
        /// <summary>
        /// Visuals of the five seats; list index equals seat index.
        /// </summary>
        private List<LJFightHeroWrapper> _fightHeroWrapperList = new List<LJFightHeroWrapper>();

        /// <summary>
        /// The two battle-item slots, filled by FillDropsWrapper and by the reduce handlers.
        /// </summary>
        private LJPropsWrapper _props1 = new LJPropsWrapper();
        private LJPropsWrapper _props2 = new LJPropsWrapper();

        public LJUIPanelFightSelect(int id)
            : base(id)
        {
        }

        /// <summary>
        /// Caches every widget the panel uses and attaches the click handlers. All other methods
        /// dereference these fields, so this must have run before data arrives.
        /// </summary>
        public override void IntialValues()
        {
            _goProps = FindChild("LJUIButtonProp", cachedTransform).gameObject;
            _goOut = FindChild("Tx_Ui_Getout", cachedTransform).gameObject;
            _btnNext = FindWidget<LJUIButton>("LJUIButtonStart");
            _btnBack = FindWidget<LJUIButton>("LJUIButtonClose");
            _labelPowerInfo = FindWidget<LJUILabel>("LJUILabelPowerInfo");
            _labelLock = FindWidget<LJUILabel>("LJUILabelReneWal");
            _scrollListHero = FindWidget<LJUIScrollist>("LJUIScrollPanelHeroList");
            _soundClickHero = FindWidget<LJUISound>("LJUISound");
            _tabGroup = FindWidget<LJUITab>("LJUITab");
            descLabel = FindWidget<LJUILabel>("LJUILabelFightInfo");

            // The effect object starts hidden.
            NGUITools.SetActive(_goOut, false);

            FindFightHeroWidget();
            FindPropsWidget();

            _btnNext.AddMsgHandler(OnNextBtnClick);
            _btnBack.AddMsgHandler(OnBackBtnClick);
            _btnPropsChagne1 = FindWidget<LJUIButton>("LJUIButtonProp1");
            _btnPropsChagne2 = FindWidget<LJUIButton>("LJUIButtonProp2");
            _btnPropsReduce1 = FindWidget<LJUIButton>("LJUIButtonReduce1");
            _btnPropsReduce2 = FindWidget<LJUIButton>("LJUIButtonReduce2");
            _btnPropsAdd1 = FindWidget<LJUIButton>("LJUIButtonAdd1");
            _btnPropsAdd2 = FindWidget<LJUIButton>("LJUIButtonAdd2");
            _btnPropsChagne1.AddMsgHandler(OnProps1ChangeBtnClick);
            _btnPropsChagne2.AddMsgHandler(OnProps2ChangeBtnClick);
            _btnPropsReduce1.AddMsgHandler(OnProps1ReduceBtnClick);
            _btnPropsReduce2.AddMsgHandler(OnProps2ReduceBtnClick);
            // The add buttons share the change handlers, so tapping "+" or the slot itself opens
            // the same item picker.
            _btnPropsAdd1.AddMsgHandler(OnProps1ChangeBtnClick);
            _btnPropsAdd2.AddMsgHandler(OnProps2ChangeBtnClick);
            // The tab is selected before its handler is attached, so this initial selection is not
            // routed to OnTabChange.
            _tabGroup.SelectTab(_selectedTabIndex);
            _tabGroup.AddMsgHandler(OnTabChange);
        }

        /// <summary>
        /// Builds the five seat wrappers. Each seat button's userData holds its zero-based seat
        /// index as text, e.g. "LJUIButtonFightHero3" gets "2"; OnFightHeroBtnClick reads it back.
        /// </summary>
        private void FindFightHeroWidget()
        {
            for (int index = 1; index <= 5; ++index)
            {
                LJFightHeroWrapper wrapper = new LJFightHeroWrapper();
                wrapper.Go = FindChild("LJUIButtonFightHero" + index, cachedTransform).gameObject;
                LJUIButton btn = FindWidget<LJUIButton>("LJUIButtonFightHero" + index);
                btn.userData = (index - 1).ToString();
                btn.AddMsgHandler(OnFightHeroBtnClick);
                wrapper.LabelLevel = FindWidget<LJUILabel>("LJUILabelHeroLevel" + index);
                wrapper.IconPhoto = FindWidget<LJUIImage>("LJUIImageHeroIcon" + index);
                wrapper.IconQuality = FindWidget<LJUIImage>("LJUIImageHeroSide" + index);
                for (int IconStarindex = 1; IconStarindex <= 5; ++IconStarindex)
                {
                    // Star widget names put the star number before the word and the seat number
                    // after it, e.g. star 2 of seat 4 is "2LJUIImageEnemyStar4".
                    string name = IconStarindex + "LJUIImageEnemyStar" + index;
                    wrapper.IconStar[IconStarindex - 1] = FindWidget<LJUIImage>(name);
                }
                wrapper.TableName = "LJUISmallStar" + index;
                // Every seat starts hidden with HeroId -1 until FillFightHeroWrapper places the
                // saved lineup.
                wrapper.Clear();

                _fightHeroWrapperList.Add(wrapper);
                // Keeps _seatPosition in step with _fightHeroWrapperList, so one index addresses
                // both the seat visual and its position.
                _seatPosition.Add(wrapper.Go.transform);
            }
        }

        /// <summary>
        /// Caches the widgets of the two item slots. Slot 1 uses names ending in 1 and slot 2 names
        /// ending in 2, and the reduce and add objects are the same ones whose buttons IntialValues
        /// wires.
        /// </summary>
        private void FindPropsWidget()
        {
            _props1.GoReduceBtn = FindChild("LJUIButtonReduce1", cachedTransform).gameObject;
            _props1.GoAddBtn = FindChild("LJUIButtonAdd1", cachedTransform).gameObject;
            _props1.ImgIcon = FindWidget<LJUIImage>("LJUIImageCircle1");
            _props1.ImgSide = FindWidget<LJUIImage>("LJUIImageFrame1");
            _props1.ImgLock = FindWidget<LJUIImage>("LJUIImageCurbChain1");
            _props1.sprPropsAdd = FindChild("LJUIImageAdd1", cachedTransform).gameObject.GetComponent<UISprite>();
            // The alpha tween on the add button makes the "+" fade in and out;
            // LJPropsWrapper.FillData turns it on only when an item is available for an empty
            // slot.
            _props1.tweenPropsAdd = _props1.GoAddBtn.GetComponent<TweenAlpha>();

            _props2.GoReduceBtn = FindChild("LJUIButtonReduce2", cachedTransform).gameObject;
            _props2.GoAddBtn = FindChild("LJUIButtonAdd2", cachedTransform).gameObject;
            _props2.ImgIcon = FindWidget<LJUIImage>("LJUIImageCircle2");
            _props2.ImgSide = FindWidget<LJUIImage>("LJUIImageFrame2");
            _props2.ImgLock = FindWidget<LJUIImage>("LJUIImageCurbChain2");
            _props2.sprPropsAdd = FindChild("LJUIImageAdd2", cachedTransform).gameObject.GetComponent<UISprite>();
            _props2.tweenPropsAdd = _props2.GoAddBtn.GetComponent<TweenAlpha>();
        }

        /// <summary>
        /// If the base panel refuses to show, nothing is queried. Otherwise it asks for the
        /// PlayerMe data with its heroes and bag, and the answer comes back through OnDataQuery,
        /// which fills the panel.
        /// </summary>
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg)) return false;
            LJMsgDtQuery message = new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe,
                OnDataQuery,
                new LJDtPlayer.QPHero(),
                new LJDtPlayerMe.QPBag());
            LJGame.Instance.SendMessage(this, MsgTarget.Data, message);
            return true;
        }

        /// <summary>
        /// Unloads and forgets every cached voice but keeps the dictionary, so PlayVoice still
        /// works the next time the panel is shown.
        /// </summary>
        public override void Hide()
        {
            if (null != _heroVoice)
            {
                foreach (var item in _heroVoice)
                {
                    item.Value.Unload();
                }
                _heroVoice.Clear();
            }
            base.Hide();
        }

        /// <summary>
        /// While the opening scale animation is unfinished, nothing is released; the delayDestroy
        /// flag is set instead. Once it does run, the lists are set to null, so only methods that
        /// check for null, such as GetSeatHeroWrapper, are usable afterwards.
        /// </summary>
        public override void Destroy()
        {
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }

            _goProps = null;
            _goOut = null;
            _btnNext = null;
            _btnBack = null;
            _btnPropsChagne1 = null;
            _btnPropsChagne2 = null;
            _btnPropsReduce1 = null;
            _btnPropsReduce2 = null;
            _btnPropsAdd1 = null;
            _btnPropsAdd2 = null;
            _labelPowerInfo = null;
            _labelLock = null;
            _scrollListHero = null;
            _soundClickHero = null;
            _tabGroup = null;
            _playerMe = null;
            if (null != _heroVoice)
            {
                foreach (var item in _heroVoice)
                {
                    item.Value.Unload();
                }
                _heroVoice.Clear();
                _heroVoice = null;
            }
            if (null != _seatPosition)
            {
                for (int i = 0; i < _seatPosition.Count; ++i)
                {
                    _seatPosition[i] = null;
                }
                _seatPosition.Clear();
                _seatPosition = null;
            }
            if (null != _readyHeroWrapperList)
            {
                for (int i = 0; i < _readyHeroWrapperList.Count; ++i)
                {
                    _readyHeroWrapperList[i].Release();
                    _readyHeroWrapperList[i] = null;
                }
                _readyHeroWrapperList.Clear();
                _readyHeroWrapperList = null;
            }
            if (null != _fightHeroWrapperList)
            {
                for (int i = 0; i < _fightHeroWrapperList.Count; ++i)
                {
                    _fightHeroWrapperList[i].Release();
                    _fightHeroWrapperList[i] = null;
                }
                _fightHeroWrapperList.Clear();
                _fightHeroWrapperList = null;
            }
            if (_props1 != null)
            {
                _props1.Release();
                _props1 = null;
            }
            if (_props2 != null)
            {
                _props2.Release();
                _props2 = null;
            }


            base.Destroy();
        }

        /// <summary>
        /// Re-reads the chosen item ids each time the panel becomes the top panel, so an item
        /// picked in the item-select panel shows up here. It needs _playerMe, so the data query
        /// must have been answered by then.
        /// </summary>
        public override void SwitchTop()
        {
            base.SwitchTop();
            FillDropsWrapper();
        }

        /// <summary>
        /// Keeps the latest PlayerMe. Data of any other type is ignored, but the panel still
        /// refills from the last known player.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                _playerMe = data as LJDtPlayerMe;
            }

            if (null != _playerMe)
            {
                FillData();
            }
        }

        /// <summary>
        /// Order matters here. Everything is cleared first, then the candidate list is rebuilt
        /// before seats are restored, because FillFightHeroWrapper matches saved ids against the
        /// candidate wrappers. The item slots come last.
        /// </summary>
        private void FillData()
        {
            _readyHeroWrapperList.Clear();
            _scrollListHero.ClearItem();
            ClearAllFightHeroWrapper();

            FillReadyHeroWrapper();
            FillFightHeroWrapper();
            FillDropsWrapper();
        }

        /// <summary>
        /// Chooses the candidates for the current fight type, sorts them, creates one scroll item
        /// per hero and binds a wrapper to each item.
        /// </summary>
        private void FillReadyHeroWrapper()
        {
            List<LJDtHero> heroList = new List<LJDtHero>();
            // In an activity fight with a camp limit, only heroes whose table Camp equals the
            // activity's BelongCamp are offered; without the limit, every owned hero is.
            if (LJUIHelperFight.Instance.FightType == LJFightType.ActivityFgiht)
            {
                if (LJUIDataEveryday.Instance.GetActivityUIData().CampInfo.IsLimit)
                {
                    for (int i = 0; i < _playerMe.Heros.Count; ++i)
                    {
                        if (_playerMe.Heros[i].Tab.Camp == (int)LJUIDataEveryday.Instance.GetActivityUIData().CampInfo.BelongCamp)
                        {
                            heroList.Add(_playerMe.Heros[i]);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < _playerMe.Heros.Count; ++i)
                    {
                        heroList.Add(_playerMe.Heros[i]);
                    }
                }
            }
            else if (LJUIHelperFight.Instance.FightType == LJFightType.ResourceFight)
            {
                List<int> heroIdList = new List<int>();
                if (null != LJUIDataResourceFight.Instance.ResourceInfos)
                {
                    foreach (var item in LJUIDataResourceFight.Instance.ResourceInfos)
                    {
                        var parsePlayer = LJStringConvertPlayer.Parse(item.DefendWarInfo) as LJParsePlayer;
                        var player = ConvertRecordHero(parsePlayer);
                        for (int i = 0; i < player.Count; i++)
                        {
                            heroIdList.Add((int)player[i].Id);
                        }
                    }
                }
                
                for (int i = 0; i < _playerMe.Heros.Count; ++i)
                {
                    // A hero must also meet the quality requirement from the game-master table.
                    // For example, with a requirement of 3, a quality 2 hero is dropped and a
                    // quality 4 hero that is not defending is kept.
                    if ((byte)_playerMe.Heros[i].Quality >= LJUIUtils.Instance.GetGameMasterTab().ResPointQualityRequire && !heroIdList.Contains((int)_playerMe.Heros[i].Id))
                    {
                        heroList.Add(_playerMe.Heros[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < _playerMe.Heros.Count; ++i)
                {
                    heroList.Add(_playerMe.Heros[i]);
                }
            }
            // Orders the candidates by level, then by fight power, both highest first; see
            // SortHero.
            heroList = SortHero(heroList);


            // With no candidates, no items are created and the loops below do nothing.
            if (heroList.Count > 0)
            {
                _scrollListHero.CreateItems(heroList.Count, ItemName);
            }

            for (int i = 0; i < heroList.Count; ++i)
            {
                LJReadyHeroWrapper wrapper = new LJReadyHeroWrapper();
                string name = ItemName + i;
                wrapper.Go = FindChild(name, cachedTransform).gameObject;
                // The button is looked up inside the item named ItemName+i; its userData is the
                // same index i that OnReadyHeroBtnClick uses to pick the wrapper.
                LJUIButton btn = _scrollListHero.FindWidget<LJUIButton>(name, ItemName + i);
                btn.userData = i.ToString();
                btn.AddMsgHandler(OnReadyHeroBtnClick);
                wrapper.LabelLevel = _scrollListHero.FindWidget<LJUILabel>(name, "LJUILabelSelectHeroLevel");
                wrapper.IconPhoto = _scrollListHero.FindWidget<LJUIImage>(name, "LJUIImageHeroIcon");
                wrapper.IconQuality = _scrollListHero.FindWidget<LJUIImage>(name, "LJUIImageSide");
                wrapper.IconSelected = _scrollListHero.FindWidget<LJUIImage>(name, "LJUIImageSelect");
                wrapper.IconGrayBg = _scrollListHero.FindWidget<LJUIImage>(name, "LJUIImageGrayBg");
                // All candidates share the one click sound, which MoveLeave plays.
                wrapper.SoundHeroClick = _soundClickHero;

                for (int IconStarIndex = 1; IconStarIndex <= 5; ++IconStarIndex)
                {
                    string starname = IconStarIndex + "LJUIImageEnemyStar";
                    wrapper.IconStar[IconStarIndex - 1] = _scrollListHero.FindWidget<LJUIImage>(name, starname);
                }
                // Unlike the seats, all list items use the same star table name, which FillData
                // passes to ResetNGUITable.
                wrapper.TableName = "LJUISmallStar";
                _readyHeroWrapperList.Add(wrapper);
            }

            // Index i in _readyHeroWrapperList matches index i in heroList, because both loops
            // walk the same sorted list.
            for (int i = 0; i < _readyHeroWrapperList.Count; ++i)
            {
                LJDtHero hero = heroList[i];
                int heroId = hero.Id;
                int heroIconId = hero.Tab.IconResId;
                int heroQuality = (byte)hero.Quality;
                int heroLevel = hero.Level;
                int starCount = (byte)hero.Star;
                int heroFightPower = (int)hero.FightPower;
                int heroAttackRange = hero.Tab.AttackRange;
                int standPosition = hero.Tab.StandPosition;
                int chooseVoice = hero.Tab.ChooseVoice;
                _readyHeroWrapperList[i].FillData(this, heroId, heroIconId, heroQuality, heroLevel, starCount, heroFightPower, heroAttackRange, standPosition, chooseVoice);
                // Every candidate starts unhighlighted with SeatIndex -1; FillFightHeroWrapper
                // then seats and highlights the saved lineup.
                _readyHeroWrapperList[i].UnSelect();
            }

            // Publishes a lookup through LJUIDataHeroList, so other code can get the icon object
            // of a candidate hero by its id.
            LJUIDataHeroList.Instance.GetFightItemById = GetFightItemByHeroId;
        }
        /// <summary>
        /// Turns a parsed defence record into hero data objects, one per parsed hero, sorted by
        /// table StandPosition in ascending order. The callers here only read the Ids.
        /// </summary>
        private List<LJDtHero> ConvertRecordHero(LJParsePlayer parsePlayer)
        {
            Dictionary<int, LJGameLivingAbstarct> missionObjectDic = LJStringConvertPlayer.Deserialize(parsePlayer);
            List<LJDtHero> heroList = new List<LJDtHero>();
            for (int i = 0; i < parsePlayer.Heroes.Count; ++i)
            {
                LJPDtHero ljDt = LJParsePlayerTools.ParsePlayerToDtHero(parsePlayer, i, missionObjectDic);
                heroList.Add(ljDt);
            }
            heroList.Sort((hero1, hero2) =>
            {
                return hero1.Tab.StandPosition.CompareTo(hero2.Tab.StandPosition);
            });
            return heroList;
        }
        /// <summary>
        /// Returns the icon GameObject of the first candidate with this id, or null when the hero
        /// is not in the list, for example because the fight type filtered it out.
        /// </summary>
        public UnityEngine.GameObject GetFightItemByHeroId(int id)
        {
            foreach (var item in _readyHeroWrapperList)
            {
                if (item.HeroId == id)
                {
                    return item.IconPhoto.cachedTransform.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// Called every 0.2 s while a countdown runs. The deadline is the resource EnterTime in a
        /// resource fight and the alliance EnterTime plus one minute otherwise. If there is no
        /// EnterTime, tp stays zero and the panel closes on this tick.
        /// </summary>
        private void OnTimerTick(object obj)
        {
            TimeSpan tp = TimeSpan.Zero;
            if (LJUIHelperFight.Instance.FightType == LJFightType.ResourceFight)
            {
                if (LJUIDataResourceFight.Instance.EnterTime != null)
                {
                    tp = LJUIDataResourceFight.Instance.EnterTime.Value - LJTime.ServerTime;
                }
            }
            else
            {
                if (LJUIDataAllianceTuituData.Instance.EnterTime != null)
                {
                    tp = LJUIDataAllianceTuituData.Instance.EnterTime.Value.AddMinutes(1) - LJTime.ServerTime;
                }
            }

            // Once time is up, the timer stops, the hint text returns, Next is hidden and the
            // panel hides itself, so the player can no longer start.
            if (tp.TotalSeconds <= 0)
            {
                CancelTimer(timerId);
                descLabel.SetTextByKeyWord("SelectEnterOnTheStageHero", "", "");
                _btnNext.Visible = false;
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIFightSelect);
            }
            else
            {
                // Only the seconds part of the TimeSpan is shown; for example, 65 s left displays
                // as 5.
                descLabel.SetTextByKeyWord("AllianceTimeCountdown", tp.Seconds.ToString(), "");
            }
        }

        /// <summary>
        /// Restores the saved lineup into the seats and starts the countdown when one applies. The
        /// id checks run in this order: unowned heroes are removed and the rest packed forward,
        /// defending heroes are blanked, the cleaned list is saved back, and only then are seats
        /// filled.
        /// </summary>
        private void FillFightHeroWrapper()
        {
            int hero1, hero2, hero3, hero4, hero5;
            // In arena defend mode the lineup comes from arena data, with no timer and no hint
            // change.
            if (LJUIDataArena.Instance.IsChangeDefendHeroMode)
            {
                hero1 = LJUIDataArena.Instance.DefendHero1;
                hero2 = LJUIDataArena.Instance.DefendHero2;
                hero3 = LJUIDataArena.Instance.DefendHero3;
                hero4 = LJUIDataArena.Instance.DefendHero4;
                hero5 = LJUIDataArena.Instance.DefendHero5;
            }
            else
            {
                // When returning to an alliance fight, GetFightHeroId is called with FightType set
                // to AllianceFight. The original type is restored straight after, so the rest of
                // this method still sees it.
                LJFightType theType = LJUIHelperFight.Instance.FightType;
                if (LJUIDataFight.Instance.IsBackToAlliance)
                {
                    LJUIHelperFight.Instance.FightType = LJFightType.AllianceFight;
                }
                LJPlayerSetting.Instance.GetFightHeroId(out hero1, out hero2, out hero3, out hero4, out hero5);
                LJUIHelperFight.Instance.FightType = theType;

                // A countdown starts for an alliance return that is not a shortcut mission, or for
                // a resource fight, but only if an EnterTime is set. Any earlier timer is
                // cancelled first so only one ticks.
                if (LJUIDataFight.Instance.IsBackToAlliance && !LJUIHelperFight.Instance.IsShortcutMission)
                {
                    if (LJUIDataAllianceTuituData.Instance.EnterTime != null)
                    {
                        if (timerId != -1)
                        {
                            CancelTimer(timerId);
                        }
                        timerId = SetTimer(0.2f, OnTimerTick);
                    }
                }
                else if (LJUIHelperFight.Instance.FightType == LJFightType.ResourceFight)
                {
                    if (LJUIDataResourceFight.Instance.EnterTime != null)
                    {
                        if (timerId != -1)
                        {
                            CancelTimer(timerId);
                        }
                        timerId = SetTimer(0.2f, OnTimerTick);
                    }
                }
                else
                {
                    descLabel.SetTextByKeyWord("SelectEnterOnTheStageHero", "", "");
                }
            }
            // Turns ids of heroes the player no longer owns into -1 and packs the rest forward.
            // For example, (12, 99, 7, -1, -1) with hero 99 gone becomes (12, 7, -1, -1, -1).
            DiscardHero(ref hero1, ref hero2, ref hero3, ref hero4, ref hero5);

            // In a resource fight, heroes currently defending a resource are blanked to 0. This
            // happens after packing, so the other heroes keep their seat numbers and that seat
            // stays empty.
            List<int> heroIdList = new List<int>();
            if (null != LJUIDataResourceFight.Instance.ResourceInfos && LJUIHelperFight.Instance.FightType == LJFightType.ResourceFight)
            {
                foreach (var item in LJUIDataResourceFight.Instance.ResourceInfos)
                {
                    var parsePlayer = LJStringConvertPlayer.Parse(item.DefendWarInfo) as LJParsePlayer;
                    var player = ConvertRecordHero(parsePlayer);
                    for (int i = 0; i < player.Count; i++)
                    {
                        heroIdList.Add((int)player[i].Id);
                    }
                }
                
            }
            if (heroIdList.Contains(hero1))
            {
                hero1 = 0;
            }
            if (heroIdList.Contains(hero2))
            {
                hero2 = 0;
            }
            if (heroIdList.Contains(hero3))
            {
                hero3 = 0;
            }
            if (heroIdList.Contains(hero4))
            {
                hero4 = 0;
            }
            if (heroIdList.Contains(hero5))
            {
                hero5 = 0;
            }
            // The cleaned lineup is written back, using the same temporary fight-type swap as the
            // read; defend mode skips this because its lineup lives in arena data.
            if (!LJUIDataArena.Instance.IsChangeDefendHeroMode)
            {
                LJFightType theType = LJUIHelperFight.Instance.FightType;
                if (LJUIDataFight.Instance.IsBackToAlliance)
                {
                    LJUIHelperFight.Instance.FightType = LJFightType.AllianceFight;
                }
                LJPlayerSetting.Instance.SaveFightHeroId(hero1, hero2, hero3, hero4, hero5);
                LJUIHelperFight.Instance.FightType = theType;
            }
            // Each candidate whose id equals a slot value is put into that seat and highlighted.
            // Slots holding -1 or 0, or ids not among the candidates, leave their seat empty.
            for (int i = 0; i < _readyHeroWrapperList.Count; ++i)
            {
                LJReadyHeroWrapper wrapper = _readyHeroWrapperList[i];
                int heroId = wrapper.HeroId;
                if (heroId == hero1)
                {
                    FillSeat(0, heroId);
                    wrapper.SeatIndex = 0;
                    wrapper.Select();
                }
                if (heroId == hero2)
                {
                    FillSeat(1, heroId);
                    wrapper.SeatIndex = 1;
                    wrapper.Select();
                }
                if (heroId == hero3)
                {
                    FillSeat(2, heroId);
                    wrapper.SeatIndex = 2;
                    wrapper.Select();
                }
                if (heroId == hero4)
                {
                    FillSeat(3, heroId);
                    wrapper.SeatIndex = 3;
                    wrapper.Select();
                }
                if (heroId == hero5)
                {
                    FillSeat(4, heroId);
                    wrapper.SeatIndex = 4;
                    wrapper.Select();
                }
            }
            // The power label is set once after all seats are restored, since no animation runs
            // here to update it.
            UpdateFightPower();
        }

        /// <summary>
        /// Decides, for each item slot, whether to show the fading "+" that hints an item can be
        /// added. It counts bag entries whose type is BattleItem. With at least one, both flags are
        /// true. With exactly one, a slot that already holds an item turns off the other slot's
        /// hint. For example, one entry with slot 1 filled gives Prop1 true and Prop2 false.
        /// </summary>
        public void SetPropValue(out bool Prop1, out bool Prop2)
        {
            Prop1 = false;
            Prop2 = false;
            int bagItemBattleItem = 0;
            for (int i = 0; i < _playerMe.BagItems.Count; i++)
            {
                var item = _playerMe.BagItems[i];
                if (item.ResType == LJItemTypeEnum.BattleItem)
                {
                    bagItemBattleItem++;
                }
            }

            if (bagItemBattleItem >= 1)
            {
                Prop1 = true;
                Prop2 = true;

                if (bagItemBattleItem == 1)
                {
                    if (LJUIDataProps.Instance.CurSelectProp1ItemId != 0)
                    {
                        Prop2 = false;
                    }
                    if (LJUIDataProps.Instance.CurSelectProp2ItemId != 0)
                    {
                        Prop1 = false;
                    }
                }
            }
        }
        /// <summary>
        /// Refreshes the two item slots. Any chosen item id no longer in the bag is reset to 0
        /// first. PvP fights hide both slots' buttons; other types fill the slots. The lock step
        /// runs last so it can hide add buttons that FillData just showed.
        /// </summary>
        private void FillDropsWrapper()
        {
            LJDtBagItem item1 = _playerMe.GetBagItem(LJUIDataProps.Instance.CurSelectProp1ItemId);
            if (null == item1)
            {
                LJUIDataProps.Instance.CurSelectProp1ItemId = 0;
            }
            LJDtBagItem item2 = _playerMe.GetBagItem(LJUIDataProps.Instance.CurSelectProp2ItemId);
            if (null == item2)
            {
                LJUIDataProps.Instance.CurSelectProp2ItemId = 0;
            }

            bool bProp1 = false;
            bool bProp2 = false;
            SetPropValue(out bProp1, out bProp2);
            if (LJUIHelperFight.Instance.FightType != LJFightType.PvpFight)
            {
                _props1.FillData(LJUIDataProps.Instance.CurSelectProp1ItemId, bProp1);
                _props2.FillData(LJUIDataProps.Instance.CurSelectProp2ItemId, bProp2);
            }
            else
            {
                NGUITools.SetActive(_props1.GoAddBtn, false);
                NGUITools.SetActive(_props2.GoAddBtn, false);
                NGUITools.SetActive(_props1.GoReduceBtn, false);
                NGUITools.SetActive(_props2.GoReduceBtn, false);
            }

            // PvP, plunder and resource fights always lock both slots. Other types lock them only
            // while the ItemMerge feature is not yet open.
            if (LJUIHelperFight.Instance.FightType == LJFightType.PvpFight || LJUIHelperFight.Instance.FightType == LJFightType.PlunderFight || LJUIHelperFight.Instance.FightType == LJFightType.ResourceFight)
            {
                _props1.SetLock(true);
                _props2.SetLock(true);
                _labelLock.Visible = true;
                NGUITools.SetActive(_props1.GoAddBtn, false);
                NGUITools.SetActive(_props2.GoAddBtn, false);
            }
            else
            {
                if (LJHelperCheckOpen.Instance.CheckIsOpenJustRet(LJFunTypeEnum.ItemMerge))
                {
                    _props1.SetLock(false);
                    _props2.SetLock(false);
                    _labelLock.Visible = false;
                }
                else
                {
                    _props1.SetLock(true);
                    _props2.SetLock(true);
                    NGUITools.SetActive(_props1.GoAddBtn, false);
                    NGUITools.SetActive(_props2.GoAddBtn, false);
                    _labelLock.Visible = true;
                }
            }
        }

        /// <summary>
        /// Insertion sort into a new list, highest level first and, within a level, highest fight
        /// power first; the input list is not changed. A hero equal in both level and power goes
        /// after those already placed. Example: A(level 10, power 500), B(12, 300), C(10, 800)
        /// gives [A], then B goes before A as [B, A], then C passes B and goes before A since 800
        /// &gt; 500, giving [B, C, A].
        /// </summary>
        public static List<LJDtHero> SortHero(List<LJDtHero> heros)
        {
            List<LJDtHero> result = new List<LJDtHero>();
            for (int i = 0; i < heros.Count; ++i)
            {
                LJDtHero item = heros[i];
                if (result.Count == 0)
                {
                    result.Add(item);
                }
                else
                {
                    bool add = true;
                    for (int j = 0; j < result.Count; ++j)
                    {
                        LJDtHero itemAdded = result[j];
                        if (item.Level > itemAdded.Level)
                        {
                            result.Insert(j, item);
                            add = false;
                            break;
                        }
                        else if (item.Level == itemAdded.Level)
                        {
                            if (item.FightPower > itemAdded.FightPower)
                            {
                                result.Insert(j, item);
                                add = false;
                                break;
                            }
                        }
                    }

                    if (add)
                    {
                        result.Add(item);
                    }
                }
            }
            return result;
        }

        #region Btn click event

        /// <summary>
        /// userData holds the candidate's index in _readyHeroWrapperList as text, as set in
        /// FillReadyHeroWrapper.
        /// </summary>
        private void OnReadyHeroBtnClick(object obj)
        {
            LJUIButton btn = obj as LJUIButton;
            if (btn == null) return;
            int buttonId = Convert.ToInt32(btn.userData);
            OnReadyHeroBtnClickInternal(buttonId);
        }

        /// <summary>
        /// userData holds the zero-based seat index, as set in FindFightHeroWidget.
        /// </summary>
        private void OnFightHeroBtnClick(object obj)
        {
            LJUIButton btn = obj as LJUIButton;
            if (btn == null) return;
            int buttonId = Convert.ToInt32(btn.userData);
            OnFightHeroBtnClickInternal(buttonId);
        }

        /// <summary>
        /// Handles Next. In alliance-return mode, FightType is switched to AllianceFight and left
        /// that way. In defend mode it saves the arena lineup and closes. Otherwise an empty lineup
        /// is refused with error 21, the lineup is saved, and the fight-type checks below run
        /// before NextBtnEvent is sent.
        /// </summary>
        private void OnNextBtnClick(object obj)
        {
            if (LJUIDataFight.Instance.IsBackToAlliance)
            {
                LJUIHelperFight.Instance.FightType = LJFightType.AllianceFight;
            }

            if (LJUIDataArena.Instance.IsChangeDefendHeroMode)
            {
                LJUIDataArena.Instance.IsChangeDefendHeroMode = false;
                SaveDefendHeroId();
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIFightSelect);
            }
            else
            {
                if (CheckSeatIsEmpty())
                {
                    LJUIUtils.Instance.ShowUIErrorInfo(21);
                    return;
                }

                if (LJUIDataArena.Instance.IsChangeDefendHeroMode)
                {
                    LJUIDataArena.Instance.IsChangeDefendHeroMode = false;
                    SaveDefendHeroId();
                }
                else
                {
                    SaveFightHeroId();
                }

                // A resource fight needs all five seats in the saved lineup (error 196 otherwise),
                // and enough strength. The strength cost list is entry 1 of ResPointRobExpend for
                // occupying and entry 2 for plundering. Element 1 of that list is compared with
                // CurStrength: with a list such as [x, 10] and 8 strength, the buy-strength flow
                // opens and the fight does not start.
                if (LJUIHelperFight.Instance.FightType == LJFightType.ResourceFight)
                {
                    List<int> heroList = LJPlayerSetting.Instance.GetFightHeros();
                    if (heroList.Count < 5)
                    {
                        LJUIUtils.Instance.ShowUIErrorInfo(196);
                        return;
                    }
                    if (LJUIUtils.Instance.GetGameMasterTab().ResPointRobExpend != null)
                    {
                        List<int> resPointRobExpend = null;
                        if (LJUIDataResourceFight.Instance.resourceWarType == LJUIDataResourceFight.ResourceWarType.OccupyFight)
                        {
                            resPointRobExpend = LJUIUtils.Instance.GetGameMasterTab().ResPointRobExpend[1];
                        }
                        if (LJUIDataResourceFight.Instance.resourceWarType == LJUIDataResourceFight.ResourceWarType.PlunderFight || LJUIDataResourceFight.Instance.resourceWarType == LJUIDataResourceFight.ResourceWarType.NoNamePlunderFight)
                        {
                            resPointRobExpend = LJUIUtils.Instance.GetGameMasterTab().ResPointRobExpend[2];
                        }
                        if (resPointRobExpend != null && resPointRobExpend.Count > 1)
                        {
                            int strengthMax = resPointRobExpend[1];
                            if (_playerMe.CurStrength < strengthMax)
                            {
                                LJUIDataBuyPhysical.Instance.OpenByMissionInfo = false;
                                LJUIDataBuyPhysical.Instance.BuyPhysical();
                                return;
                            }
                        }
                    }
                    SendMessage(NextBtnEvent);
                }
                else
                {
                    // For other fight types, if the player has at least five candidates but fewer
                    // than five seated, a confirm dialog is shown unless its toggle is set.
                    // NextBtnEvent is then sent only if the player presses Ok.
                    if (!LJUIPanelDialogEx.ToggleState && _readyHeroWrapperList.Count >= 5 && !CheckSeatIsFull())
                    {
                        LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIDialogEx, true);
                        LJUIPanelDialogEx.SetCallBack(() =>
                        {
                            if (LJUIPanelDialogEx.Operate == OperateType.Ok)
                            {
                                SendMessage(NextBtnEvent);
                            }
                        });
                    }
                    else
                    {
                        SendMessage(NextBtnEvent);
                    }
                }
            }
        }
        /// <summary>
        /// Only sends the base close event; saving the lineup on back is done by
        /// OnBackBtnOperation.
        /// </summary>
        private void OnBackBtnClick(object obj)
        {
            SendMessage(CloseBtnClickEvent);
        }

        /// <summary>
        /// In defend mode, going back just clears the mode and leaves the arena lineup unsaved;
        /// otherwise the current seats are saved as the fight lineup.
        /// </summary>
        public void OnBackBtnOperation()
        {
            if (LJUIDataArena.Instance.IsChangeDefendHeroMode)
            {
                LJUIDataArena.Instance.IsChangeDefendHeroMode = false;
            }
            else
            {
                SaveFightHeroId();
            }
        }

        /// <summary>
        /// Reacts only when the selected index really changes. Indices 0 to 3 map to the hero
        /// filter, and any other index is stored but filters nothing.
        /// </summary>
        private void OnTabChange(object obj)
        {
            LJUITab tab = (LJUITab)obj;
            int index = tab.GetSelectedIndex();
            if (_selectedTabIndex != index)
            {
                _selectedTabIndex = index;
                if (_selectedTabIndex == 0)
                {
                    OnSelectHeroTab(0);
                }
                if (_selectedTabIndex == 1)
                {
                    OnSelectHeroTab(1);
                }
                if (_selectedTabIndex == 2)
                {
                    OnSelectHeroTab(2);
                }
                if (_selectedTabIndex == 3)
                {
                    OnSelectHeroTab(3);
                }
            }
        }

        private void OnProps1ChangeBtnClick(object obj)
        {
            if (_props1.IsLock())
            {
                // 观战也不能显示道具选择所以这里就不判断了
                if (LJUIHelperFight.Instance.FightType != LJFightType.PvpFight && LJUIHelperFight.Instance.FightType != LJFightType.PlunderFight && LJUIHelperFight.Instance.FightType != LJFightType.ResourceFight)
                {
                    int iOpenLevel = LJHelperCheckOpen.Instance.GetOpenLevel(LJFunTypeEnum.ItemMerge);
                    LJUIUtils.Instance.ShowUIErrorInfo(78, iOpenLevel.ToString());
                }
                return;
            }
            // Tells the item-select panel that slot 1 is the one being chosen.
            LJUIDataProps.Instance.PrepChoosePropIndex = 1;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPropsSelect, true, true);
        }
        /// <summary>
        /// Same as the slot 1 handler but for slot 2: locked slots show error 78 with the opening
        /// level except in PvP, plunder and resource fights.
        /// </summary>
        private void OnProps2ChangeBtnClick(object obj)
        {
            if (_props2.IsLock())
            {
                if (LJUIHelperFight.Instance.FightType != LJFightType.PvpFight && LJUIHelperFight.Instance.FightType != LJFightType.PlunderFight && LJUIHelperFight.Instance.FightType != LJFightType.ResourceFight)
                {
                    int iOpenLevel = LJHelperCheckOpen.Instance.GetOpenLevel(LJFunTypeEnum.ItemMerge);

                    LJUIUtils.Instance.ShowUIErrorInfo(78, iOpenLevel.ToString());
                }
                return;
            }
            LJUIDataProps.Instance.PrepChoosePropIndex = 2;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPropsSelect, true, true);
        }

        /// <summary>
        /// Empties slot 1 and refreshes both slots, because whether the other slot shows its "+"
        /// hint depends on both chosen ids (see SetPropValue). Nothing changes while the slot is
        /// locked.
        /// </summary>
        private void OnProps1ReduceBtnClick(object obj)
        {
            if (_props1.IsLock())
            {
                return;
            }
            LJUIDataProps.Instance.CurSelectProp1ItemId = 0;

            bool bProp1 = false;
            bool bProp2 = false;
            SetPropValue(out bProp1, out bProp2);
            _props1.FillData(LJUIDataProps.Instance.CurSelectProp1ItemId, bProp1);
            _props2.FillData(LJUIDataProps.Instance.CurSelectProp2ItemId, bProp2);
        }
        /// <summary>
        /// Same as the slot 1 reduce handler, but for slot 2.
        /// </summary>
        private void OnProps2ReduceBtnClick(object obj)
        {
            if (_props2.IsLock())
            {
                return;
            }
            LJUIDataProps.Instance.CurSelectProp2ItemId = 0;

            bool bProp1 = false;
            bool bProp2 = false;
            SetPropValue(out bProp1, out bProp2);
            _props1.FillData(LJUIDataProps.Instance.CurSelectProp1ItemId, bProp1);
            _props2.FillData(LJUIDataProps.Instance.CurSelectProp2ItemId, bProp2);
        }

        /// <summary>
        /// Toggles a candidate in or out of the lineup. Heroes above the player's level are refused
        /// with error 50. A seated hero leaves and those behind it close the gap; an unseated hero
        /// is inserted where its StandPosition fits.
        /// </summary>
        private void OnReadyHeroBtnClickInternal(int buttonId)
        {
            LJReadyHeroWrapper wrapper = _readyHeroWrapperList[buttonId];
            int heroId = wrapper.HeroId;
            int heroFightLevel = LJUIUtils.Instance.GetHeroTab(heroId).FightLevel;
            if (_playerMe.Level < heroFightLevel)
            {
                LJUIUtils.Instance.ShowUIErrorInfo(50, heroFightLevel.ToString());
                return;
            }
            int seatIndex = wrapper.SeatIndex;
            if (seatIndex >= 0)
            {
                // 竞技场守护模式
                if (LJUIDataArena.Instance.IsChangeDefendHeroMode && CheckValidSeatCount() == 1)
                {
                    LJUIUtils.Instance.ShowUIErrorInfo(8);
                    return;
                }

                // MoveLeave sets this hero's SeatIndex to -1 at once, so the loop below sees only
                // the heroes still seated.
                wrapper.MoveLeave();

                // Each hero after the freed seat moves down one seat (MoveRight lowers the index).
                // For example, removing seat 1 with seats 0 to 3 filled moves seats 2 and 3 to 1
                // and 2.
                for (int i = seatIndex + 1; i < _seatPosition.Count; ++i)
                {
                    LJReadyHeroWrapper rightWrapper = GetSeatHeroWrapper(i);
                    if (rightWrapper != null)
					{
						rightWrapper.MoveRight();
					}
                }
            }
            else
            {
                // With all five seats taken, error 20 is shown and nothing moves.
                if (CheckSeatIsFull())
                {
                    LJUIUtils.Instance.ShowUIErrorInfo(20);
                    return;
                }

                // Heroes at and after the target seat move up one (MoveLeft raises the index),
                // starting from the back so each one moves into a seat already freed. For example,
                // inserting at seat 1 with seats 0 to 2 filled moves seat 2 to 3, then seat 1 to
                // 2, and the new hero enters seat 1.
                int suitableSeatIndex = GetSuitableSeatIndex(heroId);
                for (int i = _seatPosition.Count - 1; i >= suitableSeatIndex; --i)
                {
                    LJReadyHeroWrapper rightWrapper = GetSeatHeroWrapper(i);
                    if (rightWrapper != null)
					{
						rightWrapper.MoveLeft();
					}
                }

                wrapper.MoveEnter(suitableSeatIndex);
            }
        }
        /// <summary>
        /// Tapping an occupied seat removes that hero with the same gap-closing shift as tapping a
        /// seated candidate; tapping an empty seat does nothing.
        /// </summary>
        private void OnFightHeroBtnClickInternal(int buttonId)
        {
            int seatIndex = buttonId;
            LJReadyHeroWrapper wrapper = GetSeatHeroWrapper(seatIndex);
            if (wrapper != null)
            {
                if (LJUIDataArena.Instance.IsChangeDefendHeroMode && CheckValidSeatCount() == 1)
                {
                    LJUIUtils.Instance.ShowUIErrorInfo(8);
                    return;
                }

                wrapper.MoveLeave();

                for (int i = seatIndex + 1; i < _seatPosition.Count; ++i)
                {
                    LJReadyHeroWrapper rightWrapper = GetSeatHeroWrapper(i);
                    if (rightWrapper != null)
					{
						rightWrapper.MoveRight();
					}
                }

            }
        }

        #endregion

        /// <summary>
        /// Shows all candidates for tab 0, or only those whose AttackRange equals the tab number.
        /// The list is then laid out again and scrolled back to its start. Does nothing before
        /// player data has arrived.
        /// </summary>
        private void OnSelectHeroTab(int type)
        {
            if (_playerMe == null)
            {
                return;
            }
            for (int i = 0; i < _readyHeroWrapperList.Count; ++i)
            {
                if (type != 0 && _readyHeroWrapperList[i].AttackRange != type)
                {
                    _scrollListHero.HideItem(i);
                }
                else
                {
                    _scrollListHero.ShowItem(i);
                }
            }
            _scrollListHero.RefreshLayoutNoDelay();
            _scrollListHero.ResetPosition();
        }

        #region helpers

        /// <summary>
        /// World position of a seat, used as the start or end point of the flying clone.
        /// </summary>
        protected UnityEngine.Vector3 GetSeatWorldPositon(int seatIndex)
        {
            return _seatPosition[seatIndex].position;
        }

        /// <summary>
        /// Finds a candidate by hero id by linear search; null if the hero is not in the list.
        /// </summary>
        protected LJReadyHeroWrapper GetReadyHeroWrapper(int heroId)
        {
            for (int i = 0; i < _readyHeroWrapperList.Count; ++i)
            {
                LJReadyHeroWrapper wrapper = _readyHeroWrapperList[i];
                if (wrapper.HeroId == heroId)
                {
                    return wrapper;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the candidate that holds a seat. Returns null for an empty seat, and also after
        /// Destroy has nulled the list.
        /// </summary>
        protected LJReadyHeroWrapper GetSeatHeroWrapper(int seatIndex)
        {
            if (_readyHeroWrapperList == null)
			{
				return null;
			}
			for (int i = 0; i < _readyHeroWrapperList.Count; ++i)
            {
                LJReadyHeroWrapper wrapper = _readyHeroWrapperList[i];
                if (wrapper.SeatIndex == seatIndex)
                {
                    return wrapper;
                }
            }
            return null;
        }

        protected void ClearAllFightHeroWrapper()
        {
            for (int i = 0; i < _fightHeroWrapperList.Count; ++i)
            {
                _fightHeroWrapperList[i].Clear();
            }
        }
        /// <summary>
        /// Clears every seat visual that shows this hero id; a seat wrapper with no hero keeps
        /// HeroId -1.
        /// </summary>
        protected void ClearFightHeroWrapper(int heroId)
        {
            for (int i = 0; i < _fightHeroWrapperList.Count; ++i)
            {
                LJFightHeroWrapper wrapper = _fightHeroWrapperList[i];
                if (wrapper.HeroId == heroId)
                {
                    wrapper.Clear();
                }
            }
        }
        /// <summary>
        /// Sums the FightPower of every seated candidate. It is called when an enter or leave
        /// animation ends, so the label changes only after the clone has landed.
        /// </summary>
        protected void UpdateFightPower()
        {
            int sumFightPower = 0;
            for (int i = 0; i < _readyHeroWrapperList.Count; ++i)
            {
                if (_readyHeroWrapperList[i].SeatIndex >= 0)
                {
                    sumFightPower += _readyHeroWrapperList[i].FightPower;
                }
            }
            _labelPowerInfo.SetText(sumFightPower.ToString());
        }
        /// <summary>
        /// Copies the candidate's display data into the seat visual and shows it. The heroId must
        /// belong to a candidate, because the candidate lookup result is used without a null check.
        /// </summary>
        protected LJFightHeroWrapper FillSeat(int seatIndex, int heroId)
        {
            LJFightHeroWrapper wrapper = _fightHeroWrapperList[seatIndex];
            LJReadyHeroWrapper readyHeroWrapper = GetReadyHeroWrapper(heroId);
            int heroIconId = readyHeroWrapper.HeroIconId;
            int heroQuality = readyHeroWrapper.HeroQuality;
            int heroLevel = readyHeroWrapper.HeroLevel;
            int starCount = readyHeroWrapper.StarCount;
            wrapper.FillData(this, heroId, heroIconId, heroQuality, heroLevel, starCount);
            return wrapper;
        }
        protected void SetSeatVisible(int seatIndex, bool visible)
        {
            LJFightHeroWrapper wrapper = _fightHeroWrapperList[seatIndex];
            wrapper.SetVisible(visible);
        }

        private bool CheckSeatIsEmpty()
        {
            return CheckValidSeatCount() == 0;
        }
        private bool CheckSeatIsFull()
        {
            return CheckValidSeatCount() == 5;
        }
        /// <summary>
        /// Counts candidates whose SeatIndex is not -1; at most five, because there are five seats.
        /// </summary>
        private int CheckValidSeatCount()
        {
            int count = 0;
            for (int i = 0; i < _readyHeroWrapperList.Count; ++i)
            {
                LJReadyHeroWrapper wrapper = _readyHeroWrapperList[i];
                if (wrapper.SeatIndex != -1)
                {
                    count++;
                }
            }
            return count;
        }
        /// <summary>
        /// Returns the first empty seat, or the first seat whose occupant has a larger
        /// StandPosition, so seated heroes stay ordered by StandPosition. For example, with stand
        /// positions [1, 3, 5] seated, a hero with 4 gets seat 2 and one with 6 gets seat 3; an
        /// equal value goes after the existing hero. It returns 0 only when all seats are full,
        /// which the caller rules out.
        /// </summary>
        private int GetSuitableSeatIndex(int heroId)
        {
            for (int i = 0; i < _seatPosition.Count; ++i)
            {
                LJReadyHeroWrapper wrapperOld = GetSeatHeroWrapper(i);
                if (wrapperOld == null)
                {
                    return i;
                }

                LJReadyHeroWrapper wrapperNew = GetReadyHeroWrapper(heroId);
                if (wrapperNew.StandPosition < wrapperOld.StandPosition)
                {
                    return i;
                }
                else continue;
            }
            return 0;
        }
        /// <summary>
        /// Saves the current seats as the fight lineup, with -1 for each empty seat.
        /// </summary>
        private void SaveFightHeroId()
        {
            int hero1 = -1, hero2 = -1, hero3 = -1, hero4 = -1, hero5 = -1;
            LJReadyHeroWrapper seat1 = GetSeatHeroWrapper(0);
            if (seat1 != null)
            {
                hero1 = seat1.HeroId;
            }
            LJReadyHeroWrapper seat2 = GetSeatHeroWrapper(1);
            if (seat2 != null)
            {
                hero2 = seat2.HeroId;
            }
            LJReadyHeroWrapper seat3 = GetSeatHeroWrapper(2);
            if (seat3 != null)
            {
                hero3 = seat3.HeroId;
            }
            LJReadyHeroWrapper seat4 = GetSeatHeroWrapper(3);
            if (seat4 != null)
            {
                hero4 = seat4.HeroId;
            }
            LJReadyHeroWrapper seat5 = GetSeatHeroWrapper(4);
            if (seat5 != null)
            {
                hero5 = seat5.HeroId;
            }
            LJPlayerSetting.Instance.SaveFightHeroId(hero1, hero2, hero3, hero4, hero5);
        }
        /// <summary>
        /// Stores the seats in arena data (-1 for empty) and sends an ArenaLineup operation listing
        /// only the positive ids, in seat order.
        /// </summary>
        private void SaveDefendHeroId()
        {
            int hero1 = -1, hero2 = -1, hero3 = -1, hero4 = -1, hero5 = -1;
            LJReadyHeroWrapper seat1 = GetSeatHeroWrapper(0);
            if (seat1 != null)
            {
                hero1 = seat1.HeroId;
            }
            LJReadyHeroWrapper seat2 = GetSeatHeroWrapper(1);
            if (seat2 != null)
            {
                hero2 = seat2.HeroId;
            }
            LJReadyHeroWrapper seat3 = GetSeatHeroWrapper(2);
            if (seat3 != null)
            {
                hero3 = seat3.HeroId;
            }
            LJReadyHeroWrapper seat4 = GetSeatHeroWrapper(3);
            if (seat4 != null)
            {
                hero4 = seat4.HeroId;
            }
            LJReadyHeroWrapper seat5 = GetSeatHeroWrapper(4);
            if (seat5 != null)
            {
                hero5 = seat5.HeroId;
            }

            LJUIDataArena.Instance.DefendHero1 = hero1;
            LJUIDataArena.Instance.DefendHero2 = hero2;
            LJUIDataArena.Instance.DefendHero3 = hero3;
            LJUIDataArena.Instance.DefendHero4 = hero4;
            LJUIDataArena.Instance.DefendHero5 = hero5;

            LJDtArena.OPArenaLineup param = new LJDtArena.OPArenaLineup();
            if (hero1 > 0)
            {
                param.heroId.Add(hero1);
            }
            if (hero2 > 0)
            {
                param.heroId.Add(hero2);
            }
            if (hero3 > 0)
            {
                param.heroId.Add(hero3);
            }
            if (hero4 > 0)
            {
                param.heroId.Add(hero4);
            }
            if (hero5 > 0)
            {
                param.heroId.Add(hero5);
            }
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation((int)LJOperationTypeEnum.DOP_ArenaLineup, param));
        }
        /// <summary>
        /// Replaces ids of heroes the player does not own with -1, then packs the remaining ids
        /// toward slot 1 without changing their order. Four passes are enough to close every gap
        /// among five slots. Example: (-1, 5, -1, 9, -1) becomes (5, -1, 9, -1, -1), then (5, 9,
        /// -1, -1, -1).
        /// </summary>
        private void DiscardHero(ref int hero1, ref int hero2, ref int hero3, ref int hero4, ref int hero5)
        {
            if (hero1 != -1 && !CheckHeroIsValid(hero1))
            {
                hero1 = -1;
            }
            if (hero2 != -1 && !CheckHeroIsValid(hero2))
            {
                hero2 = -1;
            }
            if (hero3 != -1 && !CheckHeroIsValid(hero3))
            {
                hero3 = -1;
            }
            if (hero4 != -1 && !CheckHeroIsValid(hero4))
            {
                hero4 = -1;
            }
            if (hero5 != -1 && !CheckHeroIsValid(hero5))
            {
                hero5 = -1;
            }

            for (int i = 1; i < 5; ++i)
            {
                if (hero1 == -1)
                {
                    hero1 = hero2;
                    hero2 = hero3;
                    hero3 = hero4;
                    hero4 = hero5;
                    hero5 = -1;
                }
                if (hero2 == -1)
                {
                    hero2 = hero3;
                    hero3 = hero4;
                    hero4 = hero5;
                    hero5 = -1;
                }
                if (hero3 == -1)
                {
                    hero3 = hero4;
                    hero4 = hero5;
                    hero5 = -1;
                }
                if (hero4 == -1)
                {
                    hero4 = hero5;
                    hero5 = -1;
                }
            }
        }
        /// <summary>
        /// Checks against every hero the player owns, not the filtered candidate list.
        /// </summary>
        private bool CheckHeroIsValid(int heroId)
        {
            for (int i = 0; i < _playerMe.Heros.Count; ++i)
            {
                if (_playerMe.Heros[i].Id == heroId)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The first request for a sound id loads it and plays it once loading finishes; later
        /// requests replay the cached sound.
        /// </summary>
        public void PlayVoice(int soundId)
        {
            if (_heroVoice.ContainsKey(soundId))
            {
                _heroVoice[soundId].Play();
            }
            else
            {
                LJSound voice = new LJSound();
                voice.Load(soundId, () =>
               {
                   voice.Play();
               });
                _heroVoice.Add(soundId, voice);
            }
        }

        #endregion

        #region private class

        /// <summary>
        /// One candidate hero in the scroll list. It holds the hero's display data and seat index,
        /// and runs the clone animations that carry the hero between list and seat. Its panel
        /// reference is set by FillData and is needed by every move method.
        /// </summary>
        protected class LJReadyHeroWrapper
        {
            /// <summary>
            /// Values passed to LJUIActionUtils.MoveIconAction for entering, leaving and sideways
            /// moves.
            /// </summary>
            private const float MoveEnterSpeed = 0.3f;
            private const float MoveLeaveSpeed = 0.2f;
            private const float MoveSideSpeed = 0.3f;
            private const float AlphaSpeed = 0.1f;

            private enum AnimState
            {
                Idle,
                MoveEnter,
                MoveLeave,
                MoveLeft,
                MoveRight,
            }

            /// <summary>
            /// Tells OnMoveOver which finishing steps the last move needs.
            /// </summary>
            private AnimState _animState;
            private LJUIPanelFightSelect _panel;

            public int HeroId;
            public int HeroIconId;
            public int HeroQuality;
            public int HeroLevel;
            public int StarCount;
            public int FightPower;
            public int AttackRange;
            public int StandPosition;
            public int ChooseVoiceId;
            public UnityEngine.GameObject Go;
            public LJUILabel LabelLevel;
            public LJUIImage IconPhoto;
            public LJUIImage IconQuality;
            public LJUIImage IconSelected;
            public LJUIImage IconGrayBg;
            public LJUISound SoundHeroClick;
            public string TableName;

            public LJUIImage[] IconStar = new LJUIImage[5];

            /// <summary>
            /// Temporary clone that flies during a move. A move started before the previous one
            /// finished reuses the existing clone from where it currently is.
            /// </summary>
            private UnityEngine.GameObject _copy;
            /// <summary>
            /// -1 while the hero is not seated, otherwise 0 to 4.
            /// </summary>
            private int _seatIndex = -1;

            public int SeatIndex
            {
                get { return _seatIndex; }
                set { _seatIndex = value; }
            }

            /// <summary>
            /// Stores the hero's data, draws level, icon, quality frame and stars, and removes the
            /// highlight. The panel argument must be an LJUIPanelFightSelect, because the move
            /// methods call its members.
            /// </summary>
            public void FillData(LJUIPanel panel, int heroId, int heroIconId, int heroQuality, int heroLevel, int starCount, int fightPower, int attackRange, int standPosition, int chooseVoiceId)
            {
                _panel = panel as LJUIPanelFightSelect;
                HeroId = heroId;
                HeroIconId = heroIconId;
                HeroQuality = heroQuality;
                HeroLevel = heroLevel;
                StarCount = starCount;
                FightPower = fightPower;
                AttackRange = attackRange;
                StandPosition = standPosition;
                ChooseVoiceId = chooseVoiceId;
                if (LabelLevel != null)
                    LabelLevel.SetText(heroLevel.ToString());
                if (IconPhoto != null)
                {
                    IconPhoto.SetIcon(heroIconId);
                }
                if (IconQuality != null)
                {
                    IconQuality.SetSpriteByName("UINewIconHeroQuality" + heroQuality);
                }

                UnSelect();

                for (int i = 0; i < 5; ++i)
                {
                    LJUIImage icon = IconStar[i];
                    if (icon != null)
                    {
                        // A star is shown when its 1-based number is within starCount; for
                        // example, 3 stars shows indices 0 to 2.
                        if (i + 1 <= starCount)
                        {
                            icon.SetVisible(true);
                        }
                        else
                        {
                            icon.SetVisible(false);
                        }
                    }
                }
                // Lays the star table out again after the visibility changes.
                panel.ResetNGUITable(TableName);
            }
            /// <summary>
            /// Shows the highlight and the gray background. Whenever IconSelected is set,
            /// IconGrayBg must be set too, since only IconSelected is checked.
            /// </summary>
            public void Select()
            {
                if (IconSelected != null)
                {
                    IconSelected.SetVisible(true);
                    IconGrayBg.SetVisible(true);
                }
            }

            public void UnSelect()
            {
                if (IconSelected != null)
                {
                    IconSelected.SetVisible(false);
                    IconGrayBg.SetVisible(false);
                }
            }
            /// <summary>
            /// Destroys the flying clone if one exists and the wrapper's image widgets, then drops
            /// every reference. Every star slot must hold a widget here, because stars are
            /// destroyed without a null check.
            /// </summary>
            public void Release()
            {
                _panel = null;
                if (_copy != null)
                {
                    NGUITools.Destroy(_copy);
                    _copy = null;
                }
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
                if (IconSelected != null)
                {
                    IconSelected.Destroy();
                    IconSelected = null;
                }
                if (IconGrayBg != null)
                {
                    IconGrayBg.Destroy();
                    IconGrayBg = null;
                }

                for (int i = 0; i < IconStar.Length; ++i)
                {
                    IconStar[i].Destroy();
                    IconStar[i] = null;
                }
                IconStar = null;
                SoundHeroClick = null;
            }

            /// <summary>
            /// On the first call, a clone of the list item is made at the item's position and the
            /// effect object is switched on in both the item and the clone. The seat is filled at
            /// once but kept hidden until OnMoveOver, so the flying clone and the seat do not show
            /// together. The hero's voice then plays.
            /// </summary>
            public void MoveEnter(int seatIndex)
            {
                if (_copy == null)
                {
                    _copy = UIUtils.CopyObject(Go);
                    UnityEngine.Transform transform = Go.transform.FindChild("Tx_Ui_Getout");
                    transform.gameObject.SetActive(true);
                    UnityEngine.Transform transformCopy = _copy.transform.FindChild("Tx_Ui_Getout");
                    transformCopy.gameObject.SetActive(true);
                    HideCopyObjectSomthing(_copy);
                }
                Select();

                _seatIndex = seatIndex;
                _animState = AnimState.MoveEnter;
                _panel.FillSeat(_seatIndex, HeroId);
                _panel.SetSeatVisible(_seatIndex, false);

                UnityEngine.Vector3 from = _copy.transform.position;
                UnityEngine.Vector3 to = _panel.GetSeatWorldPositon(seatIndex);

                LJUIActionUtils.MoveIconAction(_copy, from, to, MoveEnterSpeed, OnMoveOver);

                _panel.PlayVoice(ChooseVoiceId);
            }

            /// <summary>
            /// A new clone starts at the hero's current seat. The seat index becomes -1 and the
            /// seat visual is cleared immediately, so counts and seat lookups treat the hero as
            /// gone while the clone flies back to the list.
            /// </summary>
            public void MoveLeave()
            {
                if (_copy == null)
                {
                    _copy = UIUtils.CopyObject(Go);
                    _copy.transform.position = _panel.GetSeatWorldPositon(_seatIndex);
                    HideCopyObjectSomthing(_copy);
                }
                UnSelect();

                _seatIndex = -1;
                _animState = AnimState.MoveLeave;
                _panel.ClearFightHeroWrapper(HeroId);

                UnityEngine.Vector3 from = _copy.transform.position;
                UnityEngine.Vector3 to = Go.transform.position;

                LJUIActionUtils.MoveIconAction(_copy, from, to, MoveLeaveSpeed, OnMoveOver);

                if (SoundHeroClick != null)
                {
                    SoundHeroClick.Play();
                }
            }

            /// <summary>
            /// Moves the hero one seat up (index +1). Does nothing for an unseated hero or one
            /// already in the last seat.
            /// </summary>
            public void MoveLeft()
            {
                if (_seatIndex == -1 || _seatIndex == 4)
                {
                    return;
                }
                if (_copy == null)
                {
                    _copy = UIUtils.CopyObject(Go);
                    _copy.transform.position = _panel.GetSeatWorldPositon(_seatIndex);
                    HideCopyObjectSomthing(_copy);
                }

                // The old seat visual is cleared and the new one filled but hidden until the clone
                // arrives.
                _seatIndex += 1;
                _animState = AnimState.MoveLeft;
                _panel.ClearFightHeroWrapper(HeroId);
                _panel.FillSeat(_seatIndex, HeroId);
                _panel.SetSeatVisible(_seatIndex, false);

                UnityEngine.Vector3 from = _copy.transform.position;
                UnityEngine.Vector3 to = _panel.GetSeatWorldPositon(_seatIndex);

                LJUIActionUtils.MoveIconAction(_copy, from, to, MoveSideSpeed, OnMoveOver);
            }
            /// <summary>
            /// Moves the hero one seat down (index -1). Does nothing for an unseated hero or one in
            /// seat 0.
            /// </summary>
            public void MoveRight()
            {
                if (_seatIndex == -1 || _seatIndex == 0)
                {
                    return;
                }
                if (_copy == null)
                {
                    _copy = UIUtils.CopyObject(Go);
                    _copy.transform.position = _panel.GetSeatWorldPositon(_seatIndex);
                    HideCopyObjectSomthing(_copy);
                }

                _seatIndex -= 1;
                _animState = AnimState.MoveRight;
                _panel.ClearFightHeroWrapper(HeroId);
                _panel.FillSeat(_seatIndex, HeroId);
                _panel.SetSeatVisible(_seatIndex, false);

                UnityEngine.Vector3 from = _copy.transform.position;
                UnityEngine.Vector3 to = _panel.GetSeatWorldPositon(_seatIndex);

                LJUIActionUtils.MoveIconAction(_copy, from, to, MoveSideSpeed, OnMoveOver);
            }

            /// <summary>
            /// Called when a clone arrives. It stops early if Release has already run. Enter
            /// updates power, reveals the seat and switches the effect off again; leave updates
            /// power; sideways moves only reveal the new seat. The clone is then destroyed.
            /// </summary>
            public void OnMoveOver()
            {
                if (Go == null)
                {
                    return;
                }

                if (_animState == AnimState.MoveEnter)
                {
                    _panel.UpdateFightPower();
                    _panel.SetSeatVisible(_seatIndex, true);

                    UnityEngine.Transform transform = Go.transform.FindChild("Tx_Ui_Getout");
                    transform.gameObject.SetActive(false);
                }
                else if (_animState == AnimState.MoveLeave)
                {
                    _panel.UpdateFightPower();
                }
                else if (_animState == AnimState.MoveLeft)
                {
                    _panel.SetSeatVisible(_seatIndex, true);
                }
                else if (_animState == AnimState.MoveRight)
                {
                    _panel.SetSeatVisible(_seatIndex, true);
                }
                UnityEngine.Object.Destroy(_copy);
                _copy = null;
                _animState = AnimState.Idle;
            }

            /// <summary>
            /// Hides the highlight and gray background on the clone, and disables the colliders and
            /// scripts on the clone's root object so it cannot be clicked or run behaviour while
            /// flying.
            /// </summary>
            private void HideCopyObjectSomthing(UnityEngine.GameObject copyObject)
            {
                UnityEngine.GameObject go = LJUIUtils.Instance.FindChild("LJUIImageSelect", copyObject.transform).gameObject;
                UIUtils.SetActive(go, false);
                UnityEngine.GameObject go1 = LJUIUtils.Instance.FindChild("LJUIImageGrayBg", copyObject.transform).gameObject;
                UIUtils.SetActive(go1, false);
                DisableAllCollider(copyObject);
                DisableAllScripts(copyObject);
            }

            private void DisableAllScripts(UnityEngine.GameObject obj)
            {
                UnityEngine.MonoBehaviour[] scripts = obj.GetComponents<UnityEngine.MonoBehaviour>();
                for (int i = 0; i < scripts.Length; ++i)
                {
                    scripts[i].enabled = false;
                }
            }
            private void DisableAllCollider(UnityEngine.GameObject obj)
            {
                UnityEngine.Collider[] scripts = obj.GetComponents<UnityEngine.Collider>();
                for (int i = 0; i < scripts.Length; ++i)
                {
                    scripts[i].enabled = false;
                }
            }
        }
        /// <summary>
        /// Visuals of one seat; HeroId is -1 while the seat is empty.
        /// </summary>
        protected class LJFightHeroWrapper
        {
            public UnityEngine.GameObject Go;
            public LJUILabel LabelLevel;
            public LJUIImage IconPhoto;
            public LJUIImage IconQuality;
            public string TableName;

            public int HeroId = -1;
            public LJUIImage[] IconStar = new LJUIImage[5];

            /// <summary>
            /// Records the hero id, activates the seat and draws level, icon, quality frame and the
            /// first starCount stars.
            /// </summary>
            public void FillData(LJUIPanel panel, int heroId, int heroIconId, int heroQuality,
                int heroLevel, int starCount)
            {
                HeroId = heroId;
                UIUtils.SetActive(Go, true);
                if (LabelLevel != null)
                    LabelLevel.SetText(heroLevel.ToString());
                if (IconPhoto != null)
                {
                    IconPhoto.SetIcon(heroIconId);
                }
                if (IconQuality != null)
                {
                    IconQuality.SetSpriteByName("UINewIconHeroQuality" + heroQuality);
                }

                for (int i = 0; i < 5; ++i)
                {
                    LJUIImage icon = IconStar[i];
                    if (icon != null)
                    {
                        if (i < starCount)
                        {
                            icon.SetVisible(true);
                        }
                        else
                        {
                            icon.SetVisible(false);
                        }
                    }
                }
                panel.ResetNGUITable(TableName);
            }

            /// <summary>
            /// Empties the seat: id back to -1 and the seat object hidden.
            /// </summary>
            public void Clear()
            {
                HeroId = -1;
                UIUtils.SetActive(Go, false);
            }

            /// <summary>
            /// Destroys the image widgets and drops the references; every star slot must hold a
            /// widget, because stars are destroyed without a null check.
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
                for (int i = 0; i < IconStar.Length; ++i)
                {
                    IconStar[i].Destroy();
                    IconStar[i] = null;
                }
                IconStar = null;
            }

            public void SetVisible(bool visible)
            {
                UIUtils.SetActive(Go, visible);
            }
        }
        /// <summary>
        /// 道具选择的处理
        /// </summary>
        protected class LJPropsWrapper
        {
            public UnityEngine.GameObject GoReduceBtn;
            public UnityEngine.GameObject GoAddBtn;
            public LJUIImage ImgIcon;
            public LJUIImage ImgSide;
            public LJUIImage ImgLock;
            public UISprite sprPropsAdd;
            public TweenAlpha tweenPropsAdd;//道具添加+号的渐隐效果


            /// <summary>
            /// With itemId 0 the slot shows as empty: quality-0 frame, no icon, reduce hidden, add
            /// shown, with the "+" tween running only if bProp is true, otherwise stopped at full
            /// alpha. With a real id, the item table supplies the icon and quality frame, and
            /// reduce replaces add. If the item table has no entry, the slot is left as it was.
            /// </summary>
            public void FillData(int itemId, bool bProp = false)
            {
                if (itemId == 0)
                {
                    string name = LJUIUtils.Instance.GetFightDropsCircleName(0);
                    ImgSide.SetSpriteByName(name);
                    ImgIcon.Visible = false;
                    NGUITools.SetActive(GoReduceBtn, false);
                    NGUITools.SetActive(GoAddBtn, true);

                    if (!bProp)
                    {
                        tweenPropsAdd.enabled = false;
                        sprPropsAdd.alpha = 1;

                    }
                    else
                    {
                        tweenPropsAdd.enabled = true;
                    }
                }
                else
                {
                    LJDtPItemTab tab = LJUIUtils.Instance.GetItemTab(itemId);
                    if (tab != null)
                    {
                        int iconId = tab.IconResId;
                        int quality = tab.Quality;
                        string name = LJUIUtils.Instance.GetFightDropsCircleName(quality);
                        ImgSide.SetSpriteByName(name);
                        ImgIcon.SetMaskIcon(iconId, 159503);
                        ImgIcon.Visible = true;
                        NGUITools.SetActive(GoReduceBtn, true);
                        NGUITools.SetActive(GoAddBtn, false);
                    }
                }
            }

            /// <summary>
            /// Destroys the image widgets and drops all references; the button objects themselves
            /// are not destroyed here.
            /// </summary>
            public void Release()
            {
                GoReduceBtn = null;
                GoAddBtn = null;
                if (ImgIcon != null)
                {
                    ImgIcon.Destroy();
                    ImgIcon = null;
                }
                if (ImgSide != null)
                {
                    ImgSide.Destroy();
                    ImgSide = null;
                }
                if (ImgLock != null)
                {
                    ImgLock.Destroy();
                    ImgLock = null;
                }

                sprPropsAdd = null;
                tweenPropsAdd = null;
            }
            /// <summary>
            /// The lock state is simply whether the lock image is visible.
            /// </summary>
            public void SetLock(bool isLock)
            {
                ImgLock.Visible = isLock;
            }
            /// <summary>
            /// The click handlers use this to ignore or reject taps on a slot that FillDropsWrapper
            /// last locked.
            /// </summary>
            public bool IsLock()
            {
                return ImgLock.Visible;
            }
        }

        #endregion
    }
}
