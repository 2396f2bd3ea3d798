/*
 * Runs the in-fight heads-up panel for arena, peak and test-arena battles and their replays. It
 * shows both sides' names and portraits, a fight clock, pause and record controls, and five hero
 * slots with HP, MP, star and skill-ready effects. On Show it picks data queries by
 * LJUIHelperFight.Instance.FightType and subscribes to LJUIDataFight events. The query callback
 * OnDataQuery caches each returned data object and, once the set that the fight type needs is
 * present, runs one of the Fill methods. Those methods fill the slots, publish both teams into
 * LJUIDataFight's LeftPartHeros and RightPartHeros lists, and set _isInit, which lets OnUpdate
 * animate the bars each frame through the nested FightHeroWrapper.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{

    /// <summary>
    /// UIPanel_FightInfo
    /// </summary>
    public class LJUIPanelArenaFight : LJUIPanel
    {
        /// <summary>
        /// Table name handed to ResetNGUITable at the end of every Fill method, after slot
        /// visibility has changed.
        /// </summary>
        private const string TabName = "Item";

        // fight base info
        private GameObject _goFightPause1;
        /// <summary>
        /// Two alternative pause objects that the Fill methods toggle as a pair. The first is shown
        /// for live arena and live peak fights. The second shares its object name with
        /// _btnFightPause's widget and is shown for replays, peak viewing and the test arena.
        /// </summary>
        private GameObject _goFightPause2;
        private LJUIButton _btnFightPause;
        private LJUILabel _labelLeftName;
        private LJUILabel _labelRightName;
        /// <summary>
        /// _labelTime1 is named after the first pause object and _labelTime2 after the second;
        /// OnFightTimeChange writes to whichever one matches the current fight type.
        /// </summary>
        private LJUILabel _labelTime1;
        private LJUILabel _labelTime2;
        /// <summary>
        /// Made visible for replays, peak fights and the test arena; for peak fights it also
        /// carries the formatted stage number.
        /// </summary>
        private LJUILabel _labelPlayRecord;
        private LJUIImage _imgLeftPhoto;
        private LJUIImage _imgLeftSide;
        private LJUIImage _imgRightPhoto;
        private LJUIImage _imgRightSide;

        // fight hero info
        private List<FightHeroWrapper> _fightHeroWrapperList = new List<FightHeroWrapper>();

        /// <summary>
        /// Data objects delivered through OnDataQuery. Which of them get set depends on the queries
        /// Show sent for the fight type, and OnDataQuery checks which are non-null to decide when
        /// it can fill the panel.
        /// </summary>
        private LJDtPlayerMe _dtPlayerMe;
        private LJDtArena _dtArena;
        private LJDtTestArena _dtTestArena;
        private LJDtPeakedNessArena _dtPeakedArena;

        /// <summary>
        /// Set only at the end of a Fill method that got past its early returns, and cleared in
        /// Destroy. While it is false, OnUpdate returns before base.OnUpdate and before the bar
        /// animation runs.
        /// </summary>
        private bool _isInit;
        private LJFightType eFightType;

        public LJUIPanelArenaFight(int id)
            : base(id)
        {
        }

        #region base

        /// <summary>
        /// Resolves every widget by name under cachedTransform. FindChild results are dereferenced
        /// straight away with .gameObject, so these names must exist under the panel. It then hooks
        /// the pause button and builds the five hero slots.
        /// </summary>
        public override void IntialValues()
        {
            // gameobject info
            _goFightPause1 = FindChild("LJUIButtonFightStop", cachedTransform).gameObject;
            _goFightPause2 = FindChild("LJUIButtonFightStopTrue", cachedTransform).gameObject;

            // fight base info
            _labelLeftName = FindWidget<LJUILabel>("LJUILabelLeft");
            _labelRightName = FindWidget<LJUILabel>("LJUILabelRight");
            _labelTime1 = FindWidget<LJUILabel>("LJUILabelFightStop");
            _labelTime2 = FindWidget<LJUILabel>("LJUILabelFightStopTrue");
            _labelPlayRecord = FindWidget<LJUILabel>("LJUILabelPlayRecord");

            _imgLeftPhoto = FindWidget<LJUIImage>("LJUIImageChaHeroIcon1");
            _imgLeftSide = FindWidget<LJUIImage>("LJUIImageChaHeroSide1");
            _imgRightPhoto = FindWidget<LJUIImage>("LJUIImageChaHeroIcon2");
            _imgRightSide = FindWidget<LJUIImage>("LJUIImageChaHeroSide2");

            // Uses the same object name as _goFightPause2, so the button can only be clicked while
            // that object is active.
            _btnFightPause = FindWidget<LJUIButton>("LJUIButtonFightStopTrue");
            _btnFightPause.AddMsgHandler(OnBtnPauseClick);

            // fight hero info
            FindFightHeroWidget();
        }

        /// <summary>
        /// Builds one FightHeroWrapper per hero slot. Slots are numbered 1 to 5 in widget names but
        /// stored at list indexes 0 to 4. The index carried by each LJUIDataFight event is used
        /// directly as this list index.
        /// </summary>
        private void FindFightHeroWidget()
        {
            for (int index = 1; index <= 5; index++)
            {
                var wrapper = new FightHeroWrapper();
                wrapper.Go = FindChild("LJUIButtonSelectHero" + index, cachedTransform).gameObject;
                wrapper.GoPowerFullFrame = FindChild("TX_NuqiLow" + index, cachedTransform).gameObject;
                wrapper.GoClickPowerFrame = FindChild("TX_NuqiE" + index, cachedTransform).gameObject;
                wrapper.GoPowerFullItem = FindChild("TX_Power" + index, cachedTransform).gameObject;
                wrapper.GoBloodWorryFrame = FindChild("TX_hongse" + index, cachedTransform).gameObject;
                wrapper.GoBloodWorryItem = FindChild("TX_hongsexuelianghigh" + index, cachedTransform).gameObject;
                wrapper.IconPhoto = FindWidget<LJUIImage>("LJUIImageHeroIcon" + index);
                wrapper.IconQuality = FindWidget<LJUIImage>("LJUIImageSide" + index);
                wrapper.IconBackHp = FindWidget<LJUIImage>("LJUIImageBackHp" + index);
                wrapper.IconForeHp = FindWidget<LJUIImage>("LJUIImageForeHp" + index);
                wrapper.IconBackMp = FindWidget<LJUIImage>("LJUIImageBackMp" + index);
                wrapper.IconForeMp = FindWidget<LJUIImage>("LJUIImageForeMp" + index);
                wrapper.BarHp = FindWidget<LJUIProgressBar>("LJUIProgressHeroHp" + index);
                wrapper.BarMp = FindWidget<LJUIProgressBar>("LJUIProgressHeroMp" + index);

                for (int starIndex = 1; starIndex <= 5; starIndex++)
                {
                    // Star widget names put the star number before the base name and the slot
                    // number after it, so star 3 of slot 2 is "3LJUIImageStar2". IconStar holds
                    // them at indexes 0 to 4.
                    var widgetName = starIndex + "LJUIImageStar" + index;
                    wrapper.IconStar[starIndex - 1] = FindWidget<LJUIImage>(widgetName);
                }
                // Per-slot star table name, which FillData resets after changing star visibility.
                wrapper.TableName = "LJUIStar" + index;
                _fightHeroWrapperList.Add(wrapper);
            }
        }

        /// <summary>
        /// Returns false without querying or subscribing when the base Show refuses. Otherwise each
        /// fight type sends the data queries it needs, all answered through OnDataQuery. A fight
        /// type not listed here sends no query, so OnDataQuery is never triggered from this method.
        /// </summary>
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg)) return false;

            // Live and replayed arena fights need both the local player, to tell which side is
            // theirs, and the arena record.
            if(LJUIHelperFight.Instance.FightType == LJFightType.PvpFight || LJUIHelperFight.Instance.FightType == LJFightType.PvpReplayFight)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                           new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery,
                                                            new LJDtPlayer.QPBase()));
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                           new LJMsgDtQuery(LJDataGlobal.IdDtArena, OnDataQuery,
                                                            new LJDtArena.QPArenaBase()));
            }
            else if (LJUIHelperFight.Instance.FightType == LJFightType.PeakedFight || LJUIHelperFight.Instance.FightType == LJFightType.PeakedReplayFight)
            {
                // Peak fights need the player and the peak arena data; FillPeakedPvPHeroData later
                // picks the bout from FightStageNum.
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                           new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery,
                                                            new LJDtPlayer.QPBase()));
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                           new LJMsgDtQuery(LJDataGlobal.IdDtPeakedness, OnDataQuery,
                                                            new LJDtPeakedNessArena.QPPeakedNessArenaBase()));
            }
            else if (LJUIHelperFight.Instance.FightType == LJFightType.PeakedViewFight)
            {
                // Viewing a peak fight asks the same data object as a peak fight, but with a
                // different query parameter.
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                            new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery,
                                                            new LJDtPlayer.QPBase()));
                LJGame.Instance.SendMessage(this, MsgTarget.Data, 
                                            new LJMsgDtQuery(LJDataGlobal.IdDtPeakedness, OnDataQuery,
                                                            new LJDtPeakedNessArena.OPPeakedViewWarRecord()));
            }
            else if (LJUIHelperFight.Instance.FightType == LJFightType.PvpTestFight)
            {
                // The test arena queries only its own data. The player is not needed because the
                // slots always show the challenger team.
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                            new LJMsgDtQuery(LJDataGlobal.IdDtTestArena, OnDataQuery,
                                                            new LJDtTestArena.QPTestArena()));
            }
            else if (LJUIHelperFight.Instance.FightType == LJFightType.PvpTestReplayFight)
            {
                // Replay variant of the test arena query, answered by the same callback.
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                            new LJMsgDtQuery(LJDataGlobal.IdDtTestArena, OnDataQuery,
                                                            new LJDtTestArena.QPTestArenaRecord()));
            }
                

            // Handlers are added on every successful Show and Destroy removes them; the panel is
            // shown again for each bout of a peak fight, so any earlier subscription goes first.
            LJUIDataFight.Instance.OnFightTimeChange -= OnFightTimeChange;
            LJUIDataFight.Instance.OnHeroHpChange -= OnHeroHpChange;
            LJUIDataFight.Instance.OnHeroMpChange -= OnHeroMpChange;
            LJUIDataFight.Instance.OnSkillStateChange -= OnSkillStateChange;
            LJUIDataFight.Instance.OnSkillRelease -= OnSkillRelease;
            LJUIDataFight.Instance.OnHeroDead -= OnHeroDead;
            LJUIDataFight.Instance.OnFightTimeChange += OnFightTimeChange;
            LJUIDataFight.Instance.OnHeroHpChange += OnHeroHpChange;
            LJUIDataFight.Instance.OnHeroMpChange += OnHeroMpChange;
            LJUIDataFight.Instance.OnSkillStateChange += OnSkillStateChange;
            LJUIDataFight.Instance.OnSkillRelease += OnSkillRelease;
            LJUIDataFight.Instance.OnHeroDead += OnHeroDead;

            return true;
        }

        /// <summary>
        /// Does nothing, not even base.OnUpdate, until a Fill method has set _isInit. After that it
        /// ticks every slot so the HP and MP bars ease toward their targets.
        /// </summary>
        public override void OnUpdate()
        {
            if (!_isInit)
            {
                return;
            }
            base.OnUpdate();

            for (int i = 0; i < _fightHeroWrapperList.Count; i++)
            {
                _fightHeroWrapperList[i].Update();
            }
        }

        /// <summary>
        /// Unsubscribes and clears _isInit first, so no fight event or frame update reaches the
        /// slots while the panel is being torn down.
        /// </summary>
        public override void Destroy()
        {
            LJUIDataFight.Instance.OnFightTimeChange -= OnFightTimeChange;
            LJUIDataFight.Instance.OnHeroHpChange -= OnHeroHpChange;
            LJUIDataFight.Instance.OnHeroMpChange -= OnHeroMpChange;
            LJUIDataFight.Instance.OnSkillStateChange -= OnSkillStateChange;
            LJUIDataFight.Instance.OnSkillRelease -= OnSkillRelease;
            LJUIDataFight.Instance.OnHeroDead -= OnHeroDead;
            _isInit = false;

            // While the scale transition is unfinished, it only sets delayDestroy and returns;
            // widgets and slots are left intact.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }

            _goFightPause1 = null;
            _goFightPause2 = null;
            
            _btnFightPause = null;

            _labelLeftName = null;
            _labelRightName = null;
            _labelTime1 = null;
            _labelTime2 = null;
            _labelPlayRecord = null;

            // Images are destroyed, while labels, pause objects and the button are only dropped.
            // The null checks mean a second run of this part skips anything already gone.
            if (_imgLeftPhoto != null)
            {
                _imgLeftPhoto.Destroy();
                _imgLeftPhoto = null;
            }
            if (_imgLeftSide != null)
            {
                _imgLeftSide.Destroy();
                _imgLeftSide = null;
            }
            if (_imgRightPhoto != null)
            {
                _imgRightPhoto.Destroy();
                _imgRightPhoto = null;
            }
            if (_imgRightSide != null)
            {
                _imgRightSide.Destroy();
                _imgRightSide = null;
            }

            // Each slot releases its own widgets before the list is emptied and dropped; the null
            // check covers a repeated Destroy.
            if (_fightHeroWrapperList != null)
            {
                for (int i = 0; i < _fightHeroWrapperList.Count; i++)
                {
                    _fightHeroWrapperList[i].Release();
                    _fightHeroWrapperList[i] = null;
                }
                _fightHeroWrapperList.Clear();
                _fightHeroWrapperList = null;
            }

            _dtPlayerMe = null;
            _dtArena = null;

            // base.Destroy runs last, after this panel's own references are gone.
            base.Destroy();
        }

        #endregion

        #region Event

        /// <summary>
        /// Callback for every query sent in Show. It stores the object by its runtime type, then
        /// checks which pieces it now holds. Arena plus player fills an arena fight, peak data plus
        /// player fills a peak fight, and test arena data alone fills a test fight. Because every
        /// callback re-checks, the fill runs when the last needed piece arrives, in any arrival
        /// order. It also runs again on any later callback that still passes the check.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data is LJDtArena)
            {
                _dtArena = data as LJDtArena;
            }
            else if (data is LJDtPlayerMe)
            {
                _dtPlayerMe = data as LJDtPlayerMe;
            }
            else if(data is LJDtPeakedNessArena)
            {
                _dtPeakedArena = data as LJDtPeakedNessArena;
            }
            else if(data is LJDtTestArena)
            {
                _dtTestArena = data as LJDtTestArena;
            }
            
            // The branches are exclusive. Once arena and player data are both held, the peak and
            // test checks are not reached, and the fight type is re-checked inside before anything
            // is filled.
            if(_dtArena != null && _dtPlayerMe != null)
            {
                if(LJUIHelperFight.Instance.FightType == LJFightType.PvpFight || LJUIHelperFight.Instance.FightType == LJFightType.PvpReplayFight)
                {
                    FillPVPHeroData();
                }
            }
            else if(_dtPeakedArena != null && _dtPlayerMe != null)
            {
                if (LJUIHelperFight.Instance.FightType == LJFightType.PeakedFight
                    || LJUIHelperFight.Instance.FightType == LJFightType.PeakedReplayFight
                    || LJUIHelperFight.Instance.FightType == LJFightType.PeakedViewFight)
                {
                    FillPeakedPvPHeroData();
                }
            }
            else if(_dtTestArena != null)
            {
                FillTestArneaHeroData();
            }
            
        }

        /// <summary>
        /// Test arena layout: shows the second pause object and the record label, blanks the clock,
        /// and puts the challenger heroes into the slots in order. Both team lists on LJUIDataFight
        /// are cleared first, so a repeated fill does not duplicate entries.
        /// </summary>
        private void FillTestArneaHeroData()
        {
            UIUtils.SetActive(_goFightPause1, false);
            UIUtils.SetActive(_goFightPause2, true);
            _labelPlayRecord.Visible = true;

            _labelTime2.SetText(string.Empty);

            for (int i = 0; i < _fightHeroWrapperList.Count; i++)
            {
                _fightHeroWrapperList[i].Clear();
            }

            for (int i = 0; i < _dtTestArena.ArenaFightInfo.ChallengerHeros.Count; i++)
            {
                LJDtHero dataHero = _dtTestArena.ArenaFightInfo.ChallengerHeros[i];
                int heroId = dataHero.Id;
                int iconId = LJUIUtils.Instance.GetHeroIconId(heroId);
                // Quality and Star are narrowed to byte and then widened to int. The quality picks
                // the frame sprite, so 3 gives "UINewIconHeroQuality3". The star value is the
                // count of visible star icons.
                int quality = (byte)dataHero.Quality;
                int star = (byte)dataHero.Star;
                _fightHeroWrapperList[i].FillData(this, heroId, iconId, quality, star);
            }

            // LeftPartHeros gets the challengers and RightPartHeros the defenders, the same sides
            // used for the slots above.
            LJUIDataFight.Instance.LeftPartHeros.Clear();
            LJUIDataFight.Instance.RightPartHeros.Clear();
            FillLeftPartHeroData(_dtTestArena.ArenaFightInfo.ChallengerHeros);
            FillRightPartHeroData(_dtTestArena.ArenaFightInfo.DefendHeros);

            ResetNGUITable(TabName);
            _isInit = true;
        }

        /// <summary>
        /// Arena fill: clears all slots and both clocks, then sets pause and record visibility for
        /// a live fight or a replay. Names, portraits and VIP frames come from the record. The
        /// slots show the local player's team, matched by CharId against the defender and
        /// challenger ids.
        /// </summary>
        private void FillPVPHeroData()
        {
            for (int i = 0; i < _fightHeroWrapperList.Count; i++)
            {
                _fightHeroWrapperList[i].Clear();
            }

            _labelTime1.SetText(string.Empty);
            _labelTime2.SetText(string.Empty);
            
            // Only PvpFight and PvpReplayFight reach this method, so exactly one of these two
            // blocks applies.
            if (LJUIHelperFight.Instance.FightType == LJFightType.PvpFight)
            {
                UIUtils.SetActive(_goFightPause1, true);
                UIUtils.SetActive(_goFightPause2, false);
                _labelPlayRecord.Visible = false;
            }
            if (LJUIHelperFight.Instance.FightType == LJFightType.PvpReplayFight)
            {
                UIUtils.SetActive(_goFightPause1, false);
                UIUtils.SetActive(_goFightPause2, true);
                _labelPlayRecord.Visible = true;
            }

            _labelLeftName.SetText(_dtArena.ArenFightInfo.RecordInfo.ChalengerName);
            _imgLeftPhoto.SetIcon(_dtArena.ArenFightInfo.RecordInfo.ChallengerIcon);
            // A side with no VIP rank gets the plain quality-1 frame; any other rank gets the VIP
            // frame.
            if (_dtArena.ArenFightInfo.RecordInfo.ChallengerVip == LJVipRankEnum.None)
            {
                _imgLeftSide.SetSpriteByName("UINewIconHeroQuality1");
            }
            else
            {
                _imgLeftSide.SetSpriteByName("UINewIconVipSide");
            }

            _labelRightName.SetText(_dtArena.ArenFightInfo.RecordInfo.DefenderName);
            _imgRightPhoto.SetIcon(_dtArena.ArenFightInfo.RecordInfo.DefenderIcon);
            if (_dtArena.ArenFightInfo.RecordInfo.DefenderVip == LJVipRankEnum.None)
            {
                _imgRightSide.SetSpriteByName("UINewIconHeroQuality1");
            }
            else
            {
                _imgRightSide.SetSpriteByName("UINewIconVipSide");
            }
            // left hero icon
            if (_dtPlayerMe.CharId == _dtArena.ArenFightInfo.RecordInfo.DefenderId)
            {
                for (int i = 0; i < _dtArena.ArenFightInfo.DefendHeros.Count; i++)
                {
                    var dataHero = _dtArena.ArenFightInfo.DefendHeros[i];
                    int heroId = dataHero.Id;
                    int iconId = LJUIUtils.Instance.GetHeroIconId(heroId);
                    int quality = (byte)dataHero.Quality;
                    int star = (byte)dataHero.Star;
                    _fightHeroWrapperList[i].FillData(this, heroId, iconId, quality, star);
                }
            }

            if (_dtPlayerMe.CharId == _dtArena.ArenFightInfo.RecordInfo.ChalengerId)
            {
                for (int i = 0; i < _dtArena.ArenFightInfo.ChallengerHeros.Count; i++)
                {
                    var dataHero = _dtArena.ArenFightInfo.ChallengerHeros[i];
                    int heroId = dataHero.Id;
                    int iconId = LJUIUtils.Instance.GetHeroIconId(heroId);
                    int quality = (byte)dataHero.Quality;
                    int star = (byte)dataHero.Star;
                    _fightHeroWrapperList[i].FillData(this, heroId, iconId, quality, star);
                }
            }

            // left and right part hero
            LJUIDataFight.Instance.LeftPartHeros.Clear();
            LJUIDataFight.Instance.RightPartHeros.Clear();
            
            // The local player's team always goes into the left list. A third party gets the
            // challenger on the left, the same as when the player is the challenger.
            if(_dtPlayerMe.CharId == _dtArena.ArenFightInfo.RecordInfo.DefenderId)
            {
                FillLeftPartHeroData(_dtArena.ArenFightInfo.DefendHeros);
                FillRightPartHeroData(_dtArena.ArenFightInfo.ChallengerHeros);
            }
            else if(_dtPlayerMe.CharId == _dtArena.ArenFightInfo.RecordInfo.ChalengerId)
            {
                FillLeftPartHeroData(_dtArena.ArenFightInfo.ChallengerHeros);
                FillRightPartHeroData(_dtArena.ArenFightInfo.DefendHeros); 
            }
            else
            {
                FillLeftPartHeroData(_dtArena.ArenFightInfo.ChallengerHeros);
                FillRightPartHeroData(_dtArena.ArenFightInfo.DefendHeros); 
            }

            ResetNGUITable(TabName);
            _isInit = true;
        }

        /// <summary>
        /// Fills the panel for one peak bout. FightStageNum is 1-based and becomes a record index,
        /// so stage 2 reads GetChallges(1). A missing fight, an index outside 0 to 2 or a missing
        /// record returns before anything is cleared, which leaves _isInit false.
        /// </summary>
        private void FillPeakedPvPHeroData()
        {
            if (_dtPeakedArena.mPeakedArenaFight == null)
            {
                return;
            }

            int currWarIndex = LJUIHelperFight.Instance.FightStageNum - 1;
            if (currWarIndex < 0 || currWarIndex >= 3)
            {
                return;
            }
            LJChallgeTeamMember record = _dtPeakedArena.mPeakedArenaFight.GetChallges(currWarIndex);
            if (record == null)
            {
                return;
            }

            for (int i = 0; i < _fightHeroWrapperList.Count; i++)
            {
                _fightHeroWrapperList[i].Clear();
            }

            _labelTime1.SetText(string.Empty);
            _labelTime2.SetText(string.Empty);
            // Starts with the live layout; the view and replay branch below switches to the second
            // pause object.
            UIUtils.SetActive(_goFightPause1, true);
            UIUtils.SetActive(_goFightPause2, false);
            _labelPlayRecord.Visible = true;

            // The record label shows the stage number through the localized "FirstOne" format
            // string.
            _labelPlayRecord.SetText(string.Format(LJUIUtils.Instance.GetString("FirstOne"), LJUIHelperFight.Instance.FightStageNum));

            _labelLeftName.SetText(record.ChallengerName);
            _imgLeftPhoto.SetIcon(record.ChallengerIcon);

            _labelRightName.SetText(record.DefenderName);
            _imgRightPhoto.SetIcon(record.DefenderIcon);
            
            // left and right part hero
            LJUIDataFight.Instance.LeftPartHeros.Clear();
            LJUIDataFight.Instance.RightPartHeros.Clear();

            // left hero icon
            if (LJUIHelperFight.Instance.FightType == LJFightType.PeakedFight)
            {
                // In a live peak fight these are two separate checks with no fallback. If CharId
                // matches neither side, neither team list is filled and the slots stay empty.
                if (_dtPlayerMe.CharId == record.ChallengerCharID)
                {
                    for (int i = 0; i < record.chaMapHero.Count; i++)
                    {
                        var dataHero = record.chaMapHero[i];
                        int heroId = dataHero.Id;
                        int iconId = LJUIUtils.Instance.GetHeroIconId(heroId);
                        int quality = (byte)dataHero.Quality;
                        int star = (byte)dataHero.Star;
                        _fightHeroWrapperList[i].FillData(this, heroId, iconId, quality, star);
                    }

                    FillLeftPartHeroData(record.chaMapHero);
                    FillRightPartHeroData(record.defMapHero);
                }
                if (_dtPlayerMe.CharId == record.DefenderCharID)
                {
                    for (int i = 0; i < record.defMapHero.Count; i++)
                    {
                        var dataHero = record.defMapHero[i];
                        int heroId = dataHero.Id;
                        int iconId = LJUIUtils.Instance.GetHeroIconId(heroId);
                        int quality = (byte)dataHero.Quality;
                        int star = (byte)dataHero.Star;
                        _fightHeroWrapperList[i].FillData(this, heroId, iconId, quality, star);
                    }

                    FillLeftPartHeroData(record.defMapHero);
                    FillRightPartHeroData(record.chaMapHero);
                }
            }
            else if(LJUIHelperFight.Instance.FightType == LJFightType.PeakedViewFight || 
                LJUIHelperFight.Instance.FightType == LJFightType.PeakedReplayFight)
            {
                // Viewing and replaying show the second pause object. A viewer who is on neither
                // side still gets the challenger on the left and the defender on the right.
                UIUtils.SetActive(_goFightPause2, true);
                UIUtils.SetActive(_goFightPause1, false);

                if (_dtPlayerMe.CharId == record.ChallengerCharID)
                {
                    for (int i = 0; i < record.chaMapHero.Count; i++)
                    {
                        var dataHero = record.chaMapHero[i];
                        int heroId = dataHero.Id;
                        int iconId = LJUIUtils.Instance.GetHeroIconId(heroId);
                        int quality = (byte)dataHero.Quality;
                        int star = (byte)dataHero.Star;
                        _fightHeroWrapperList[i].FillData(this, heroId, iconId, quality, star);
                    }

                    FillLeftPartHeroData(record.chaMapHero);
                    FillRightPartHeroData(record.defMapHero);
                }
                else if(_dtPlayerMe.CharId == record.DefenderCharID)
                {
                    for (int i = 0; i < record.defMapHero.Count; i++)
                    {
                        var dataHero = record.defMapHero[i];
                        int heroId = dataHero.Id;
                        int iconId = LJUIUtils.Instance.GetHeroIconId(heroId);
                        int quality = (byte)dataHero.Quality;
                        int star = (byte)dataHero.Star;
                        _fightHeroWrapperList[i].FillData(this, heroId, iconId, quality, star);
                    }

                    FillLeftPartHeroData(record.defMapHero);
                    FillRightPartHeroData(record.chaMapHero);
                }
                else
                {
                    FillLeftPartHeroData(record.chaMapHero);
                    FillRightPartHeroData(record.defMapHero);
                }
            }


            // Set after the slots and team lists are populated, so the bars start animating only
            // from here.
            ResetNGUITable(TabName);
            _isInit = true;
        }

        /// <summary>
        /// Copies each hero into an LJHeroElement on the shared LeftPartHeros list. The icon comes
        /// from dataHero.Tab.IconResId, not the GetHeroIconId lookup used for the slots. The method
        /// only appends, so callers clear the list first.
        /// </summary>
        private void FillLeftPartHeroData(List<LJDtHero> heros)
        {
            for (int i = 0; i < heros.Count; i++)
            {
                LJDtHero dataHero = heros[i];
                LJHeroElement element = new LJHeroElement();
                element.HeroId = dataHero.Id;
                element.HeroIconId = dataHero.Tab.IconResId;
                element.HeroQuality = (byte)dataHero.Quality;
                element.HeroLevel = dataHero.Level;
                element.HeroStar = (byte)dataHero.Star;
                LJUIDataFight.Instance.LeftPartHeros.Add(element);
            }
        }

        /// <summary>
        /// Mirror of FillLeftPartHeroData for RightPartHeros. Every caller clears both lists before
        /// calling either method.
        /// </summary>
        private void FillRightPartHeroData(List<LJDtHero> heros)
        {
            for (int i = 0; i < heros.Count; i++)
            {
                LJDtHero dataHero = heros[i];
                LJHeroElement element = new LJHeroElement();
                element.HeroId = dataHero.Id;
                element.HeroIconId = dataHero.Tab.IconResId;
                element.HeroQuality = (byte)dataHero.Quality;
                element.HeroLevel = dataHero.Level;
                element.HeroStar = (byte)dataHero.Star;
                LJUIDataFight.Instance.RightPartHeros.Add(element);
            }
        }

        /// <summary>
        /// Opens the fight pause panel; the argument from the button message is not read.
        /// </summary>
        private void OnBtnPauseClick(object obj)
        {
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIFightPause);
        }

        /// <summary>
        /// Formats seconds as minutes and seconds, clamping negative input to zero: 125 gives "02 :
        /// 05", -3 gives "00 : 00", and 6000 gives "100 : 00". Live arena and live peak fights
        /// write to _labelTime1. Every replay, view and test type writes to _labelTime2, matching
        /// the pause object that the Fill methods showed.
        /// </summary>
        private void OnFightTimeChange(int time)
        {
            if (time < 0)
            {
                time = 0;
            }
            int minute = time / 60;
            int second = time - minute * 60;
            string timeStr = string.Format("{0:D2} : {1:D2}", minute, second);

            if(LJUIHelperFight.Instance.FightType == LJFightType.PvpFight)
            {
                _labelTime1.SetText(timeStr);
            }
            else if(LJUIHelperFight.Instance.FightType == LJFightType.PvpReplayFight)
            {
                _labelTime2.SetText(timeStr);
            }
            else if(LJUIHelperFight.Instance.FightType == LJFightType.PeakedFight)
            {
                _labelTime1.SetText(timeStr);
            }
            else if(LJUIHelperFight.Instance.FightType == LJFightType.PeakedReplayFight)
            {
                _labelTime2.SetText(timeStr);
            }
            else if(LJUIHelperFight.Instance.FightType == LJFightType.PeakedViewFight)
            {
                _labelTime2.SetText(timeStr);
            }
            else if(LJUIHelperFight.Instance.FightType == LJFightType.PvpTestFight || LJUIHelperFight.Instance.FightType == LJFightType.PvpTestReplayFight)
            {
                _labelTime2.SetText(timeStr);
            }
        }

        /// <summary>
        /// Treats value as an HP fraction. At or below 0.2 but above 0, the warning frame and item
        /// are shown; above 0.2 they are hidden. At 0 or below they are left as they are, and
        /// SetDead hides them separately. For example, 0.15 turns the warning on and 0.5 turns it
        /// off. The activeSelf checks skip redundant SetActive calls.
        /// </summary>
        private void OnHeroHpChange(int index, float value)
        {
            _fightHeroWrapperList[index].SetHp(value);

            if (value <= 0.2f && value > 0)
            {
                if (!_fightHeroWrapperList[index].GoBloodWorryFrame.activeSelf)
                {
                    UIUtils.SetActive(_fightHeroWrapperList[index].GoBloodWorryFrame, true);
                }
                if (!_fightHeroWrapperList[index].GoBloodWorryItem.activeSelf)
                {
                    UIUtils.SetActive(_fightHeroWrapperList[index].GoBloodWorryItem, true);
                }
            }
            else if (value > 0.2f)
            {
                if (_fightHeroWrapperList[index].GoBloodWorryFrame.activeSelf)
                {
                    UIUtils.SetActive(_fightHeroWrapperList[index].GoBloodWorryFrame, false);
                }
                if (_fightHeroWrapperList[index].GoBloodWorryItem.activeSelf)
                {
                    UIUtils.SetActive(_fightHeroWrapperList[index].GoBloodWorryItem, false);
                }
            }
        }

        /// <summary>
        /// Only records the MP target; the slot's Update eases the bar toward it.
        /// </summary>
        private void OnHeroMpChange(int index, float value)
        {
            _fightHeroWrapperList[index].SetMp(value);
        }

        /// <summary>
        /// Disable stops the ready effect. Enable starts it and notifies the guide manager with the
        /// slot index as text. Any other state is ignored.
        /// </summary>
        private void OnSkillStateChange(int index, LJUISkillState skillState)
        {
            if(skillState == LJUISkillState.Disable)
            {
                _fightHeroWrapperList[index].StopNuqi();
            }
            else if(skillState == LJUISkillState.Enable)
            {
                _fightHeroWrapperList[index].PlayNuqi();
                
                LJUIUtils.Instance.SendMsgToGuideManager(GuideTriggerType.EmergyFull, index.ToString());
            }
        }

        /// <summary>
        /// Shows the release effect on the slot and tells the guide manager which slot released a
        /// skill.
        /// </summary>
        private void OnSkillRelease(int index)
        {
            _fightHeroWrapperList[index].PlayNuqiExplode();
            
            LJUIUtils.Instance.SendMsgToGuideManager(GuideTriggerType.OnReleaseSkill, index.ToString());
        }

        /// <summary>
        /// Greys the slot and zeroes its bar targets. The slot keeps its HeroId, so Update keeps
        /// easing its bars down to zero.
        /// </summary>
        private void OnHeroDead(int index)
        {
            _fightHeroWrapperList[index].SetDead();
        }


        #endregion




        #region class

        /// <summary>
        /// Holds one hero slot's widgets and its HP and MP animation state. FillData and Clear set
        /// HeroId, which decides whether Update animates the slot. SetHp and SetMp only set
        /// targets, which Update approaches each frame.
        /// </summary>
        private class FightHeroWrapper
        {
            public int HeroId;
            public GameObject GoBloodWorryFrame;
            public GameObject GoBloodWorryItem;
            public GameObject GoPowerFullFrame;
            public GameObject GoPowerFullItem;
            public GameObject Go;
            public GameObject GoClickPowerFrame;

            public LJUIProgressBar BarHp;
            public LJUIProgressBar BarMp;
            public LJUIImage IconPhoto;
            public LJUIImage IconQuality;
            public LJUIImage IconBackHp;
            public LJUIImage IconForeHp;
            public LJUIImage IconBackMp;
            public LJUIImage IconForeMp;
            public string TableName;
            /// <summary>
            /// Five star icons; entry i is star i+1.
            /// </summary>
            public LJUIImage[] IconStar = new LJUIImage[5];

            /// <summary>
            /// The _cur values are what the bars show, and the _change values are their targets.
            /// The timers count seconds since the target last changed and serve as the Lerp factor.
            /// </summary>
            private float _curHp;
            private float _curMp;
            private float _changeHp;
            private float _changeMp;

            private float _hpTimer;
            private float _mpTimer;

            /// <summary>
            /// Activates the slot for one hero: clears grey, sets the icon and quality frame, and
            /// resets the bars to full HP and empty MP. It shows the first starCount stars and
            /// hides the rest, so 3 shows stars 1 to 3 and 0 shows none. Finally it hides the power
            /// frames.
            /// </summary>
            public void FillData(LJUIPanel panel, int heroId, int heroIconId, int heroQuality, int starCount)
            {
                HeroId = heroId;

                UIUtils.SetActive(Go, true);

                if (IconPhoto != null)
                {
                    IconPhoto.SetGrey(false);
                    IconPhoto.SetIcon(heroIconId);
                }
                if (IconQuality != null)
                {
                    IconQuality.SetSpriteByName("UINewIconHeroQuality" + heroQuality);
                }


                ResetProgressBar();

                // star
                for (int i = 0; i < IconStar.Length; i++)
                {
                    var star = IconStar[i];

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
                // Resets this slot's star table after star visibility has changed.
                panel.ResetNGUITable(TableName);

                UIUtils.SetActive(GoPowerFullFrame, false);
                UIUtils.SetActive(GoClickPowerFrame, false);
            }



            /// <summary>
            /// A HeroId of -1 makes Update skip the slot; the slot object and every effect object
            /// are hidden.
            /// </summary>
            public void Clear()
            {
                HeroId = -1;
                UIUtils.SetActive(Go, false);
                UIUtils.SetActive(GoPowerFullFrame, false);
                UIUtils.SetActive(GoPowerFullItem, false);
                UIUtils.SetActive(GoClickPowerFrame, false);
                UIUtils.SetActive(GoBloodWorryFrame, false);
                UIUtils.SetActive(GoBloodWorryItem, false);
            }

            /// <summary>
            /// Drops the GameObject and progress bar references and destroys each image widget and
            /// star. This leaves the slot unusable; it is called only from the panel's Destroy.
            /// </summary>
            public void Release()
            {
                GoBloodWorryFrame = null;
                GoBloodWorryItem = null;
                GoPowerFullFrame = null;
                GoPowerFullItem = null;
                Go = null;
                GoClickPowerFrame = null;

                BarHp = null;
                BarMp = null;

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
                if (IconBackHp != null)
                {
                    IconBackHp.Destroy();
                    IconBackHp = null;
                }
                if (IconForeHp != null)
                {
                    IconForeHp.Destroy();
                    IconForeHp = null;
                }
                if (IconBackMp != null)
                {
                    IconBackMp.Destroy();
                    IconBackMp = null;
                }
                if (IconForeMp != null)
                {
                    IconForeMp.Destroy();
                    IconForeMp = null;
                }

                for (int i = 0; i < IconStar.Length; i++)
                {
                    IconStar[i].Destroy();
                    IconStar[i] = null;
                }
                IconStar = null;
            }

            /// <summary>
            /// Marks the slot dead: grey portrait, power effects stopped, HP and MP targets set to
            /// 0, low-HP warning hidden and stars hidden.
            /// </summary>
            public void SetDead()
            {
                IconPhoto.SetGrey(true);

                StopNuqi();
                SetHp(0);
                SetMp(0);
                UIUtils.SetActive(GoBloodWorryFrame, false);
                UIUtils.SetActive(GoBloodWorryItem, false);

                for (int i = 0; i < IconStar.Length; i++)
                {
                    var star = IconStar[i];

                    if (star != null)
                    {
                        star.SetVisible(false);
                    }
                }
            }

            /// <summary>
            /// Sets the bars and their targets to full HP and empty MP with no animation pending;
            /// called from FillData.
            /// </summary>
            public void ResetProgressBar()
            {
                BarHp.SetValue(1);
                BarMp.SetValue(0);
                _curHp = 1;
                _curMp = 0;
                _changeHp = _curHp;
                _changeMp = _curMp;
                _hpTimer = 0;
                _mpTimer = 0;
            }


            /// <summary>
            /// Ignored when the bar is missing. Resetting the timer restarts the ease from the
            /// bar's current value, so a new target that arrives mid-animation continues from
            /// wherever the bar is.
            /// </summary>
            public void SetHp(float value)
            {
                if (BarHp != null)
                {
                    _changeHp = value;
                    _hpTimer = 0;
                }

            }

            public void SetMp(float value)
            {
                if (BarMp != null)
                {
                    _changeMp = value;
                    _mpTimer = 0;
                }
            }

            /// <summary>
            /// Shows the ready effect and hides any release frame left by an earlier
            /// PlayNuqiExplode.
            /// </summary>
            public void PlayNuqi()
            {
                UIUtils.SetActive(GoPowerFullFrame, true);
                UIUtils.SetActive(GoPowerFullItem, true);
                UIUtils.SetActive(GoClickPowerFrame, false);
            }

            public void StopNuqi()
            {
                UIUtils.SetActive(GoPowerFullFrame, false);
                UIUtils.SetActive(GoPowerFullItem, false);
            }

            /// <summary>
            /// Stays shown until PlayNuqi, FillData or Clear hides it; StopNuqi does not touch it.
            /// </summary>
            public void PlayNuqiExplode()
            {
                UIUtils.SetActive(GoClickPowerFrame, true);
            }

            /// <summary>
            /// Skips slots with a HeroId of 0 or below, which includes cleared slots. Each frame
            /// the timer grows by Time.deltaTime and serves as the Lerp factor from the current
            /// value. Mathf.Lerp clamps that factor at 1, so the bar reaches its target one second
            /// after the last SetHp or SetMp. At 0.1 s per frame, going from 1 to 0.5, the first
            /// frame shows 0.95 and the second 0.86.
            /// </summary>
            public void Update()
            {
                if (HeroId <= 0)
                {
                    return;
                }

                _hpTimer += Time.deltaTime;
                _curHp = Mathf.Lerp(_curHp, _changeHp, _hpTimer);
                BarHp.SetValue(_curHp);

                _mpTimer += Time.deltaTime;
                _curMp = Mathf.Lerp(_curMp, _changeMp, _mpTimer);
                BarMp.SetValue(_curMp);
            }
        }


        #endregion


    }

}
