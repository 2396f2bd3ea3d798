/*
 * Drives the on-screen battle display for alliance fights. Show queries player data, and outside
 * live fights it also queries alliance battle data. It then subscribes to fight events from
 * LJUIDataFight, whose slot index (0 to 4) picks an entry in the list of five FightHeroWrapper
 * slots. FillData lays out names, portraits, speed and auto controls and the left heroes, copies
 * both lineups into LJUIDataFight, and sets _isInit so OnUpdate starts animating the bars. Destroy
 * unsubscribes first, then either postpones cleanup until scaling is done or releases every
 * widget. The speed toggle changes the global Time.timeScale and is remembered in
 * LJUIDataAllianceBattle.IsAcc so a later FillData can reapply it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Panel;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelAllianceBattleFight : LJUIPanel
    {
        /// <summary>
        /// Holds one hero slot's widgets plus the displayed and target values of its HP and MP
        /// bars, which Update eases toward each frame.
        /// </summary>
        private class FightHeroWrapper
        {
            public int HeroId;
            /// <summary>
            /// _curHp and _curMp are what the bars show; _changeHp and _changeMp are the targets
            /// set by SetHp and SetMp.
            /// </summary>
            private float _curHp;
            private float _curMp;
            private float _changeHp;
            private float _changeMp;
            /// <summary>
            /// These timers restart at 0 on each new target and serve as the Lerp factor, so a bar
            /// reaches its target once about one second of scaled time has built up.
            /// </summary>
            private float _hpTimer;
            private float _mpTimer;
            public GameObject GoBloodWorryFrame;
            public GameObject GoBloodWorryItem;
            public GameObject GoPowerFullFrame;
            public GameObject GoPowerFullItem;
            public GameObject GoSecondPowerFullFrame;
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
            /// Star images for star counts 1 to 5, stored at indices 0 to 4.
            /// </summary>
            public LJUIImage[] IconStar = new LJUIImage[5];

            public FightHeroWrapper()
            {
            }

            /// <summary>
            /// Un-greys the portrait in case the slot last showed a dead hero, and resets the bars
            /// to full HP and empty MP without animation. It shows the first starCount stars: 3
            /// shows indices 0 to 2 and hides 3 and 4, any count of 5 or more shows all, and 0 or
            /// less hides all. It then resets the slot's star table and hides the power-full and
            /// click frames.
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
                for (int i = 0; i < 5; ++i)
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
                // Resets the slot's own star table (LJUIStar<n>) after star visibility changes.
                panel.ResetNGUITable(TableName);
                UIUtils.SetActive(GoPowerFullFrame, false);
                UIUtils.SetActive(GoClickPowerFrame, false);
            }

            /// <summary>
            /// HeroId -1 makes Update skip this slot, and every effect object is hidden along with
            /// the slot itself.
            /// </summary>
            public void Clear()
            {
                HeroId = -1;
                UIUtils.SetActive(Go, false);
                UIUtils.SetActive(GoPowerFullFrame, false);
                UIUtils.SetActive(GoPowerFullItem, false);
                UIUtils.SetActive(GoSecondPowerFullFrame, false);
                UIUtils.SetActive(GoClickPowerFrame, false);
                UIUtils.SetActive(GoBloodWorryFrame, false);
                UIUtils.SetActive(GoBloodWorryItem, false);
            }

            /// <summary>
            /// Drops the GameObject and bar references and destroys each image wrapper; the wrapper
            /// is unusable afterwards.
            /// </summary>
            public void Release()
            {
                GoBloodWorryFrame = null;
                GoBloodWorryItem = null;
                GoPowerFullFrame = null;
                GoPowerFullItem = null;
                GoSecondPowerFullFrame = null;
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
                for (int i = 0; i < IconStar.Length; ++i)
                {
                    IconStar[i].Destroy();
                    IconStar[i] = null;
                }
                IconStar = null;
            }

            /// <summary>
            /// Greys the portrait and stops the power effects. It sets both bar targets to 0, so
            /// the bars animate down instead of jumping, and hides the low-HP warning and all
            /// stars.
            /// </summary>
            public void SetDead()
            {
                IconPhoto.SetGrey(true);
                StopNuqi();
                SetHp(0);
                SetMp(0);
                UIUtils.SetActive(GoBloodWorryFrame, false);
                UIUtils.SetActive(GoBloodWorryItem, false);
                for (int i = 0; i < 5; ++i)
                {
                    LJUIImage star = IconStar[i];
                    if (star != null)
                    {
                        star.SetVisible(false);
                    }
                }
            }

            /// <summary>
            /// Sets the bars directly and makes current equal target, so Update has nothing to
            /// animate until the next SetHp or SetMp.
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
            /// Ignored when the slot has no HP bar; otherwise it sets a new target and restarts the
            /// easing from the value currently shown.
            /// </summary>
            public void SetHp(float value)
            {
                if (BarHp != null)
                {
                    _changeHp = value;
                    _hpTimer = 0;
                }
            }

            /// <summary>
            /// As with SetHp, the target is set only if the bar exists. A value of 3 or more also
            /// turns on GoSecondPowerFullFrame, which stays on until StopNuqi or Clear.
            /// </summary>
            public void SetMp(float value)
            {
                if (BarMp != null)
                {
                    _changeMp = value;
                    _mpTimer = 0;
                    if (value >= 3)
                    {
                        PlayFullNuqi();
                    }
                }
            }

            public void PlayFullNuqi()
            {
                UIUtils.SetActive(GoSecondPowerFullFrame, true);
            }


            /// <summary>
            /// Shown when a skill becomes usable; any leftover click frame from an earlier release
            /// is hidden here.
            /// </summary>
            public void PlayNuqi()
            {
                UIUtils.SetActive(GoPowerFullFrame, true);
                UIUtils.SetActive(GoPowerFullItem, true);
                UIUtils.SetActive(GoClickPowerFrame, false);
            }

            /// <summary>
            /// Hides both power-full frames and the power item, but leaves GoClickPowerFrame as it
            /// is.
            /// </summary>
            public void StopNuqi()
            {
                UIUtils.SetActive(GoPowerFullFrame, false);
                UIUtils.SetActive(GoPowerFullItem, false);
                UIUtils.SetActive(GoSecondPowerFullFrame, false);
            }

            public void PlayNuqiExplode()
            {
                UIUtils.SetActive(GoClickPowerFrame, true);
            }

            /// <summary>
            /// Cleared slots (HeroId -1) and id 0 are skipped. Lerp is applied to the value already
            /// eased, so the motion slows as it nears the target. Example: easing from 1 to 0.5
            /// with a first step of 0.02 gives 1 + (0.5 - 1) * 0.02 = 0.99. Mathf.Lerp clamps its
            /// factor to 1, so once the timer passes 1 the bar sits exactly on the target.
            /// Time.deltaTime is scaled, so at timeScale 2 the easing finishes twice as fast in
            /// real time.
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

        /// <summary>
        /// Name of the table reset at the end of FillData after the slots are filled.
        /// </summary>
        private const string TabName = "Item";
        /// <summary>
        /// Event names for SendMessage; AutoBtnEvent is sent after the auto toggle changes state.
        /// </summary>
        public const string PauseBtnEvent = "PauseBtnEvent";
        public const string AutoBtnEvent = "AutoBtnEvent";
        private GameObject _goFightPause1 = null;
        private GameObject _goFightPause2 = null;
        private LJUIButton _btnFightPause = null;
        private LJUILabel _labelLeftName = null;
        private LJUILabel _labelRightName = null;
        private LJUILabel _labelTime1 = null;
        private LJUILabel _labelTime2 = null;
        private LJUILabel _labelPlayRecord = null;
        private LJUIImage _imgLeftPhoto = null;
        private LJUIImage _imgLeftVip = null;
        private LJUIImage _imgRightPhoto = null;
        private LJUIImage _imgRightVip = null;
        private LJUIToggleButton _tooggleAccFight = null;
        private LJUIToggleButton _tooggleAutoFight = null;
        private LJUIButton _btnHero1 = null;
        private LJUIButton _btnHero2 = null;
        private LJUIButton _btnHero3 = null;
        private LJUIButton _btnHero4 = null;
        private LJUIButton _btnHero5 = null;
        private LJUIButton _SpeedTips = null;
        /// <summary>
        /// Set from the VIP table in FillData. Until FillData runs it is false, so any click on the
        /// auto toggle is rejected.
        /// </summary>
        private bool bAutoFight = false;
        /// <summary>
        /// Five wrappers in slot order, built in IntialValues; a fight event index is used directly
        /// as the list index.
        /// </summary>
        private List<FightHeroWrapper> _fightHeroWrapperList = new List<FightHeroWrapper>();
        private LJDtPlayerMe _dtPlayerMe = null;
        private LJDtAllianceBattle _dtAllianceBattle = null;
        /// <summary>
        /// Gates OnUpdate; it is set only when FillData finds alliance battle info and is cleared
        /// in Destroy.
        /// </summary>
        private bool _isInit = false;

        public LJUIPanelAllianceBattleFight(int id)
            : base(id)
        {
            
        }


        
        /// <summary>
        /// Looks up widgets by name and wires their handlers. Hero buttons get click handlers only
        /// in a live AllianceWorldFight, so clicks during replays raise no skill events. In
        /// AllianceWorldAutoReplayFight the auto toggle is hidden. FillData may later override the
        /// speed toggle's visibility based on VIP access.
        /// </summary>
        public override void IntialValues()
        {
            _goFightPause1 = FindChild("LJUIButtonFightStop", cachedTransform).gameObject;
            _goFightPause2 = FindChild("LJUIButtonFightStopTrue", cachedTransform).gameObject;
            _labelLeftName = FindWidget<LJUILabel>("LJUILabelLeft");
            _labelRightName = FindWidget<LJUILabel>("LJUILabelRight");
            _labelTime1 = FindWidget<LJUILabel>("LJUILabelFightStop");
            _labelTime2 = FindWidget<LJUILabel>("LJUILabelFightStopTrue");
            _labelPlayRecord = FindWidget<LJUILabel>("LJUILabelPlayRecord");
            _imgLeftPhoto = FindWidget<LJUIImage>("LJUIImageChaHeroIcon1");
            _imgLeftVip = FindWidget<LJUIImage>("LJUIImageChaHeroSide1");
            _imgRightPhoto = FindWidget<LJUIImage>("LJUIImageChaHeroIcon2");
            _imgRightVip = FindWidget<LJUIImage>("LJUIImageChaHeroSide2");
            // The pause button is the same named object as _goFightPause2, which FillData shows
            // only during replays.
            _btnFightPause = FindWidget<LJUIButton>("LJUIButtonFightStopTrue");
            _btnFightPause.AddMsgHandler(OnBtnPauseClick);
            _btnHero1 = FindWidget<LJUIButton>("LJUIButtonSelectHero1");
            _btnHero2 = FindWidget<LJUIButton>("LJUIButtonSelectHero2");
            _btnHero3 = FindWidget<LJUIButton>("LJUIButtonSelectHero3");
            _btnHero4 = FindWidget<LJUIButton>("LJUIButtonSelectHero4");
            _btnHero5 = FindWidget<LJUIButton>("LJUIButtonSelectHero5");
            _SpeedTips = FindWidget<LJUIButton>("LJUIButtonSpeed");
            _SpeedTips.AddMsgHandler(TipsInfo);
            if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceWorldFight)
            {
                _btnHero1.AddMsgHandler(OnClickBtnHero1);
                _btnHero2.AddMsgHandler(OnClickBtnHero2);
                _btnHero3.AddMsgHandler(OnClickBtnHero3);
                _btnHero4.AddMsgHandler(OnClickBtnHero4);
                _btnHero5.AddMsgHandler(OnClickBtnHero5);
            }
            _tooggleAccFight = FindWidget<LJUIToggleButton>("LJUIToggleSpeed");
            _tooggleAccFight.AddMsgHandler(OnClickBtnAcc);
            _tooggleAutoFight = FindWidget<LJUIToggleButton>("LJUIToggleAuto");
            _tooggleAutoFight.AddMsgHandler(OnClickBtnAuto);
            if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceWorldAutoReplayFight)
            {
                _tooggleAccFight.Visible = true;
                _tooggleAutoFight.Visible = false;
            }
            else
            {
                _tooggleAccFight.Visible = true;
                _tooggleAutoFight.Visible = true;
            }
            FindFightHeroWidget();
        }

        /// <summary>
        /// Each query answer goes to OnDataQuery, which refills the panel whenever player data is
        /// held, so FillData can run once per answer. The event handlers are attached after the
        /// queries are sent.
        /// </summary>
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtQueryParam[] { new LJDtPlayer.QPBase() }));
            if (LJUIHelperFight.Instance.FightType != LJFightType.AllianceWorldFight)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle, OnDataQuery, new LJDtQueryParam[] { new LJDtAllianceBattle.QPAllianceBattleInfo() }));
            }

            // listen to the event
            LJUIDataFight.Instance.OnFightTimeChange += OnFightTimeChange;
            LJUIDataFight.Instance.OnHeroHpChange += OnHeroHpChange;
            LJUIDataFight.Instance.OnHeroMpChange += OnHeroMpChange;
            LJUIDataFight.Instance.OnSkillStateChange += OnSkillStateChange;
            LJUIDataFight.Instance.OnSkillRelease += OnSkillRelease;
            LJUIDataFight.Instance.OnHeroDead += OnHeroDead;
            return true;
        }

        /// <summary>
        /// Before _isInit is set, base.OnUpdate is skipped too, not just the bar animation.
        /// </summary>
        public override void OnUpdate()
        {
            if (!_isInit)
            {
                return;
            }
            base.OnUpdate();
            for (int i = 0; i < _fightHeroWrapperList.Count; ++i)
            {
                _fightHeroWrapperList[i].Update();
            }
        }

        /// <summary>
        /// Unsubscribing first ensures no fight event reaches a wrapper after it is released. If
        /// the scale transition has not finished, only delayDestroy is set and every widget stays
        /// in place; clearing _isInit stops OnUpdate in the meantime.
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
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            _SpeedTips = null;
            _goFightPause1 = null;
            _goFightPause2 = null;
            _btnFightPause = null;
            _labelLeftName = null;
            _labelRightName = null;
            _labelTime1 = null;
            _labelTime2 = null;
            _labelPlayRecord = null;
            _btnHero1 = null;
            _btnHero2 = null;
            _btnHero3 = null;
            _btnHero4 = null;
            _btnHero5 = null;
            _tooggleAccFight = null;
            if (_imgLeftPhoto != null)
            {
                _imgLeftPhoto.Destroy();
                _imgLeftPhoto = null;
            }
            if (_imgLeftVip != null)
            {
                _imgLeftVip.Destroy();
                _imgLeftVip = null;
            }
            if (_imgRightPhoto != null)
            {
                _imgRightPhoto.Destroy();
                _imgRightPhoto = null;
            }
            if (_imgRightVip != null)
            {
                _imgRightVip.Destroy();
                _imgRightVip = null;
            }
            // Each wrapper releases its images before the list itself is dropped.
            if (_fightHeroWrapperList != null)
            {
                for (int i = 0; i < _fightHeroWrapperList.Count; ++i)
                {
                    _fightHeroWrapperList[i].Release();
                    _fightHeroWrapperList[i] = null;
                }
                _fightHeroWrapperList.Clear();
                _fightHeroWrapperList = null;
            }
            _dtPlayerMe = null;
            _dtAllianceBattle = null;
            base.Destroy();
        }

        /// <summary>
        /// Doubles or restores the global Time.timeScale, which affects all scaled timing in the
        /// game, not just this panel. It also stores the choice so FillData can reapply it later.
        /// </summary>
        private void OnClickBtnAcc(object obj)
        {
            bool toggleState = _tooggleAccFight.GetToggleState();
            if (toggleState)
            {
                Time.timeScale = 2;
                LJUIDataAllianceBattle.Instance.IsAcc = true;
            }
            else
            {
                Time.timeScale = 1;
                LJUIDataAllianceBattle.Instance.IsAcc = false;
            }
        }

        /// <summary>
        /// When the VIP table does not grant auto fight, the toggle is forced back off and a tip is
        /// shown. During an alliance record playback the toggle is forced on and no auto event is
        /// raised. Otherwise the state is stored, raised to LJUIDataFight and announced with
        /// AutoBtnEvent.
        /// </summary>
        private void OnClickBtnAuto(object obj)
        {
            if (!bAutoFight)
            {
                _tooggleAutoFight.SetToggleState(false);
                LJUIUtils.Instance.ShowTipInfo(LJUIUtils.Instance.GetString("VipFiveOpen"));
                return;
            }

            if (LJUIHelperFight.Instance.IsAllianceRecord)
            {
                //回放不使用自动战斗
                _tooggleAutoFight.SetToggleState(true);
                return;
            }
            bool toggleState = _tooggleAutoFight.GetToggleState();
            LJUIDataAllianceBattle.Instance.IsAuto = toggleState;
            LJUIDataFight.Instance.RaiseAutoToggleClick(toggleState);
            SendMessage(AutoBtnEvent);
        }

        /// <summary>
        /// Builds one wrapper per slot n from 1 to 5 from children whose names end in n. Star names
        /// put the star number first, for example slot 2, star 3 is "3LJUIImageStar2" and is stored
        /// at IconStar[2].
        /// </summary>
        private void FindFightHeroWidget()
        {
            for (int i = 1; i <= 5; ++i)
            {
                FightHeroWrapper wrapper = new FightHeroWrapper();
                wrapper.Go = FindChild("LJUIButtonSelectHero" + i, cachedTransform).gameObject;
                wrapper.GoSecondPowerFullFrame = FindChild("TX_NuqiHigh" + i, cachedTransform).gameObject;
                wrapper.GoPowerFullFrame = FindChild("TX_NuqiLow" + i, cachedTransform).gameObject;
                wrapper.GoClickPowerFrame = FindChild("TX_NuqiE" + i, cachedTransform).gameObject;
                wrapper.GoPowerFullItem= FindChild("TX_Power" + i, cachedTransform).gameObject;
                wrapper.GoBloodWorryFrame = FindChild("TX_hongse" + i, cachedTransform).gameObject;
                wrapper.GoBloodWorryItem= FindChild("TX_hongsexuelianghigh" + i, cachedTransform).gameObject;
                wrapper.IconPhoto = FindWidget<LJUIImage>("LJUIImageHeroIcon" + i);
                wrapper.IconQuality = FindWidget<LJUIImage>("LJUIImageSide" + i);
                wrapper.IconBackHp = FindWidget<LJUIImage>("LJUIImageBackHp" + i);
                wrapper.IconForeHp = FindWidget<LJUIImage>("LJUIImageForeHp" + i);
                wrapper.IconBackMp = FindWidget<LJUIImage>("LJUIImageBackMp" + i);
                wrapper.IconForeMp = FindWidget<LJUIImage>("LJUIImageForeMp" + i);
                wrapper.BarHp = FindWidget<LJUIProgressBar>("LJUIProgressHeroHp" + i);
                wrapper.BarMp = FindWidget<LJUIProgressBar>("LJUIProgressHeroMp" + i);
                for (int starIndex = 1; starIndex <= 5; ++starIndex)
                {
                    string starName = starIndex + "LJUIImageStar" + i;
                    wrapper.IconStar[starIndex - 1] = FindWidget<LJUIImage>(starName);
                }
                wrapper.TableName = "LJUIStar" + i;
                _fightHeroWrapperList.Add(wrapper);
            }
        }

        /// <summary>
        /// Only player data is kept; any answer that arrives after player data is known triggers a
        /// full refill.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                _dtPlayerMe = data as LJDtPlayerMe;
            }
            if (_dtPlayerMe != null)
            {
                FillData();
            }
        }

        /// <summary>
        /// Clears all slots and blanks both timer labels before filling anything, so slots that get
        /// no hero stay hidden.
        /// </summary>
        private void FillData()
        {

            for (int i = 0; i < _fightHeroWrapperList.Count; ++i)
            {
                _fightHeroWrapperList[i].Clear();
            }
            _labelTime1.SetText(string.Empty);
            _labelTime2.SetText(string.Empty);
            bool haveFreeVipTime = false;
            if (_dtPlayerMe.FreeVIPStartTime != null)
            {
                // The free VIP trial counts for 24 hours from its start by server time: a trial
                // started 23 hours ago enables speed, one started 25 hours ago does not.
                if (((DateTime)_dtPlayerMe.FreeVIPStartTime).AddDays(1) > LJTime.ServerTime)
                {
                    haveFreeVipTime = true;
                }
            }

            int level = (int)_dtPlayerMe.VipLevel;
            LJDtVipTab vipTab = LJUIUtils.Instance.GetVipTab(level);
            // && binds tighter than ||, so the speed toggle shows if the VIP tier allows
            // quickening, a free trial is active, or this is an auto replay. Otherwise the speed
            // tips button takes its place.
            if (vipTab != null && vipTab.ActivityQuicken || haveFreeVipTime || LJUIHelperFight.Instance.FightType == LJFightType.AllianceWorldAutoReplayFight)
            {
                _tooggleAccFight.Visible = true;
                _SpeedTips.Visible = false;
            }
            else
            {
                _tooggleAccFight.Visible = false;
                _SpeedTips.Visible = true;
            }
            bAutoFight = vipTab != null && vipTab.AutoFight;
            
            //如果保留了加速数据就立马执行
            if (LJUIDataAllianceBattle.Instance.IsAcc)
            {
                Time.timeScale = 2;
                LJUIDataAllianceBattle.Instance.IsAcc = false;
                _tooggleAccFight.SetToggleState(true);
               
            }
            // Reapplies a remembered auto state by raising the auto event and turning the toggle
            // on.
            if (LJUIDataAllianceBattle.Instance.IsAuto)
            {
                LJUIDataFight.Instance.RaiseAutoToggleClick(true);
                LJUIDataAllianceBattle.Instance.IsAcc = false;
                _tooggleAutoFight.SetToggleState(true);
            }

            // A live fight shows the first pause object and labels stage 1 as "Onebout" and any
            // other stage as "Twobout". An auto replay shows the second pause object and the
            // "PlayBack" label.
            if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceWorldFight)
            {
                UIUtils.SetActive(_goFightPause1, true);
                UIUtils.SetActive(_goFightPause2, false);
                _labelPlayRecord.SetTextByKeyWord(LJUIHelperFight.Instance.AllianceFightStageNum == 1 ? "Onebout" : "Twobout", string.Empty, string.Empty);

            }
            if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceWorldAutoReplayFight)
            {
                UIUtils.SetActive(_goFightPause1, false);
                UIUtils.SetActive(_goFightPause2, true);
                _labelPlayRecord.SetTextByKeyWord("PlayBack", string.Empty, string.Empty);
            }

            
            // Without battle info the method returns before _isInit is set, so names and lineups
            // stay empty and OnUpdate does nothing.
            LJAllianceBattleInfo allianceBattleInfo = LJUIDataAllianceBattle.Instance.allianceBattleInfo;
            if (allianceBattleInfo == null)
            {
                return;
            }
            
            _labelLeftName.SetText(allianceBattleInfo.ChallengerName);
            _imgLeftPhoto.SetIcon(allianceBattleInfo.ChallengerIcon);
            _imgLeftVip.Visible = allianceBattleInfo.ChallengerVip;
            _imgRightVip.Visible = allianceBattleInfo.DefenderVip;
            _labelRightName.SetText(allianceBattleInfo.DefenderName);
            _imgRightPhoto.SetIcon(allianceBattleInfo.DefenderIcon);
            List<LJDtHero> leftHeroes;
            List<LJDtHero> rightHeros;
            // Stage 1 uses the first lineups; any other stage number uses the second lineups.
            if (LJUIHelperFight.Instance.AllianceFightStageNum == 1)
            {
                leftHeroes = allianceBattleInfo.ChallengerHeros1;
                rightHeros = allianceBattleInfo.DefendHeros1;
            }
            else
            {
                leftHeroes = allianceBattleInfo.ChallengerHeros2;
                rightHeros = allianceBattleInfo.DefendHeros2;
            }
            // Only left-side heroes get slots, with list position i filling slot i; slots beyond
            // the left list's count stay cleared.
            for (int i = 0; i < leftHeroes.Count; ++i)
            {
                LJDtHero heroData = leftHeroes[i];
                int heroId = heroData.Id;
                int heroIconId = LJUIUtils.Instance.GetHeroIconId(heroId);
                int heroQualit = (byte)heroData.Quality;
                int starCount = (byte)heroData.Star;
                _fightHeroWrapperList[i].FillData(this, heroId, heroIconId, heroQualit, starCount);
            }
            // Both shared lists are emptied before refilling, so repeated FillData calls do not
            // add the heroes twice.
            LJUIDataFight.Instance.LeftPartHeros.Clear();
            LJUIDataFight.Instance.RightPartHeros.Clear();
            FillLeftPartHeroData(leftHeroes);
            FillRightPartHeroData(rightHeros);
            ResetNGUITable(TabName);
            _isInit = true;
        }

        /// <summary>
        /// Copies each hero into an LJHeroElement for the shared left list. The icon comes from the
        /// hero's own Tab here, while the slot icon above comes from GetHeroIconId. Quality and
        /// star are narrowed through byte.
        /// </summary>
        private void FillLeftPartHeroData(List<LJDtHero> allianceFightHerosData)
        {
            for (int i = 0; i < allianceFightHerosData.Count; ++i)
            {
                LJDtHero heroDt = allianceFightHerosData[i];
                LJHeroElement heroData = new LJHeroElement();
                heroData.HeroId = heroDt.Id;
                heroData.HeroIconId = heroDt.Tab.IconResId;
                heroData.HeroQuality = (byte)heroDt.Quality;
                heroData.HeroLevel = heroDt.Level;
                heroData.HeroStar = (byte)heroDt.Star;
                LJUIDataFight.Instance.LeftPartHeros.Add(heroData);
            }
        }

        /// <summary>
        /// Same conversion as the left side, appended to the shared right list.
        /// </summary>
        private void FillRightPartHeroData(List<LJDtHero> allianceFightHerosData)
        {
            for (int i = 0; i < allianceFightHerosData.Count; ++i)
            {
                LJDtHero heroDt = allianceFightHerosData[i];
                LJHeroElement heroData = new LJHeroElement();
                heroData.HeroId = heroDt.Id;
                heroData.HeroIconId = heroDt.Tab.IconResId;
                heroData.HeroQuality = (byte)heroDt.Quality;
                heroData.HeroLevel = heroDt.Level;
                heroData.HeroStar = (byte)heroDt.Star;
                LJUIDataFight.Instance.RightPartHeros.Add(heroData);
            }
        }

        /// <summary>
        /// Click handler of the button that replaces the speed toggle for players without speed
        /// access; it shows a fixed error info entry.
        /// </summary>
        private void TipsInfo(object obj)
        {
            LJUIUtils.Instance.ShowUIErrorInfo(140, string.Empty);
        }

        /// <summary>
        /// Slot buttons 1 to 5 raise skill clicks for indices 0 to 4, matching the wrapper list
        /// order.
        /// </summary>
        private void OnClickBtnHero1(object obj)
        {
            LJUIDataFight.Instance.RaiseSkillButtonClick(0);
        }

        private void OnClickBtnHero2(object obj)
        {
            LJUIDataFight.Instance.RaiseSkillButtonClick(1);
        }

        private void OnClickBtnHero3(object obj)
        {
            LJUIDataFight.Instance.RaiseSkillButtonClick(2);
        }

        private void OnClickBtnHero4(object obj)
        {
            LJUIDataFight.Instance.RaiseSkillButtonClick(3);
        }

        private void OnClickBtnHero5(object obj)
        {
            LJUIDataFight.Instance.RaiseSkillButtonClick(4);
        }

        /// <summary>
        /// Opens the fight pause panel.
        /// </summary>
        private void OnBtnPauseClick(object obj)
        {
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIFightPause, true, false, false, null);
        }

        /// <summary>
        /// The HP value is treated as a fraction. Above 0 and up to 0.2 turns the low-HP warning
        /// on, and above 0.2 turns it off: 0.15 shows it and 0.5 hides it. A value of 0 or less
        /// changes neither, and SetDead hides the warning on death. The activeSelf checks skip
        /// redundant SetActive calls.
        /// </summary>
        private void OnHeroHpChange(int index, float value)
        {
            _fightHeroWrapperList[index].SetHp(value);

            if (value <= 0.2f && value>0)
            {
                if (_fightHeroWrapperList[index].GoBloodWorryFrame.activeSelf==false)
                {
                    UIUtils.SetActive(_fightHeroWrapperList[index].GoBloodWorryFrame, true);
                }
                if (_fightHeroWrapperList[index].GoBloodWorryItem.activeSelf==false)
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
        /// Negative times are shown as zero. Minutes and seconds are split and zero-padded: 125
        /// gives 2 and 5, shown as "02 : 05". Only the label for the current fight type is written,
        /// and other fight types update neither label.
        /// </summary>
        private void OnFightTimeChange(int time)
        {
            if (time < 0)
            {
                time = 0;
            }
            int min = time / 60;
            int sec = time - min * 60;
            string text =  string.Format("{0:D2} : {1:D2}", min, sec);

            if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceWorldFight)
            {
                _labelTime1.SetText(text);
            }
            if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceWorldAutoReplayFight)
            {
                _labelTime2.SetText(text);
            }
        }

        /// <summary>
        /// MP goes straight to the slot, which also decides whether to show the second power-full
        /// frame.
        /// </summary>
        private void OnHeroMpChange(int index, float value)
        {
            _fightHeroWrapperList[index].SetMp(value);
        }

        /// <summary>
        /// Disable stops the slot's power effects; Enable plays them and notifies the guide manager
        /// with the slot index as text. Any other state is ignored.
        /// </summary>
        private void OnSkillStateChange(int index, LJUISkillState skillState)
        {
            if (skillState == LJUISkillState.Disable)
            {
                _fightHeroWrapperList[index].StopNuqi();
            }
            else if (skillState == LJUISkillState.Enable)
            {
                _fightHeroWrapperList[index].PlayNuqi();
                LJUIUtils.Instance.SendMsgToGuideManager(Message.GuideTriggerType.EmergyFull,index.ToString());
            }
        }

        /// <summary>
        /// Shows the slot's click frame and notifies the guide manager of the skill release for
        /// that slot index.
        /// </summary>
        private void OnSkillRelease(int index)
        {
            _fightHeroWrapperList[index].PlayNuqiExplode();
            LJUIUtils.Instance.SendMsgToGuideManager(Message.GuideTriggerType.OnReleaseSkill, index.ToString());
        }

        /// <summary>
        /// Greys the slot out and drains its bars to zero.
        /// </summary>
        private void OnHeroDead(int index)
        {
            _fightHeroWrapperList[index].SetDead();
        }
    }
}
