/*
 * A battle HUD panel for plunder, resource and replay fights. It shows both combatants, five hero
 * slots with HP and MP bars and skill-energy effects, and a countdown. Show requests player data,
 * and plunder data only in some fight types. OnDataQuery waits until the needed data has arrived,
 * then calls FillData to build the slots and the shared LeftPartHeros and RightPartHeros lists.
 * From then on, events from LJUIDataFight drive the slots, and OnUpdate eases each bar toward its
 * latest target. Nearly every branch depends on LJUIHelperFight.Instance.FightType.
 */
namespace Cymevel.Mercenary2.UI.Show.Panel {
using Data;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Message;
using System.Collections.Generic;
using UI.Show.Widget;
using UI.Utils;
using UnityEngine;
using Utils;

public class LJUIPanelEngraveFight : LJUIPanel
{
    private GameObject _goFightPause1;
    private GameObject _goFightPause2;
    private LJUIButton _btnFightPause;

    private LJUILabel _labelLeftName;
    private LJUILabel _labelRightName;
    private LJUILabel _labelTime1;
    private LJUILabel _labelTime2;
    private LJUILabel _labelPlayRecord;

    private LJUIImage _imgLeftPhoto;
    private LJUIImage _imgLeftSide;
    private LJUIImage _imgRightPhoto;
    private LJUIImage _imgRightSide;
    private LJUIImage _imgWenHao;
    private LJUIToggleButton _tooggleAutoFight;
    private LJUIButton _btnHero1;
    private LJUIButton _btnHero2;
    private LJUIButton _btnHero3;
    private LJUIButton _btnHero4;
    private LJUIButton _btnHero5;
    private LJUIButton _btnGo;

    private LJDtPlayerMe _dtPlayerMe;
    private LJDtPlunder _dtPlunder;
    
    /// <summary>
    /// Set only at the end of a successful FillData and cleared first in Destroy, so OnUpdate
    /// animates nothing before the slots are filled or once teardown starts.
    /// </summary>
    private bool _isInit = false;
    private float _fPlunderTime = 0f;
    /// <summary>
    /// Five slots in screen order. A list index is the same as the skill-button index and the index
    /// carried by every LJUIDataFight hero event.
    /// </summary>
    private List<FightHeroWrapper> _fightHeroWrapperList = new List<FightHeroWrapper>();
    
    /// <summary>
    /// Name of the NGUI table that FillData re-lays out after all slots have been filled.
    /// </summary>
    private const string TabName = "Item";
    /// <summary>
    /// Message names this panel sends through SendMessage when the auto toggle or pause control is
    /// used.
    /// </summary>
    public const string AutoBtnEvent = "AutoBtnEvent";
    public const string PauseBtnEvent = "PauseBtnEvent";

    public LJUIPanelEngraveFight(int id) : base(id)
    {
    }

    /// <summary>
    /// Looks up every widget once by its child name. Fight-type checks decide which controls are
    /// live, so call this only after the fight type has been set.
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
        _imgLeftSide = FindWidget<LJUIImage>("LJUIImageChaHeroSide1");
        _imgRightPhoto = FindWidget<LJUIImage>("LJUIImageChaHeroIcon2");
        _imgRightSide = FindWidget<LJUIImage>("LJUIImageChaHeroSide2");
        _imgWenHao = FindWidget<LJUIImage>("LJUIImageAskHeroIcon");
        _btnFightPause = FindWidget<LJUIButton>("LJUIButtonFightStopTrue");
        _btnFightPause.AddMsgHandler(OnBtnPauseClick);
        _btnHero1 = FindWidget<LJUIButton>("LJUIButtonSelectHero1");
        _btnHero2 = FindWidget<LJUIButton>("LJUIButtonSelectHero2");
        _btnHero3 = FindWidget<LJUIButton>("LJUIButtonSelectHero3");
        _btnHero4 = FindWidget<LJUIButton>("LJUIButtonSelectHero4");
        _btnHero5 = FindWidget<LJUIButton>("LJUIButtonSelectHero5");
        // Skill-button handlers are attached only in live plunder and resource fights, so the hero
        // buttons do nothing in replays and auto fights.
        if (LJUIHelperFight.Instance.FightType == LJFightType.PlunderFight ||
            LJUIHelperFight.Instance.FightType == LJFightType.ResourceFight)
        {
            _btnHero1.AddMsgHandler(OnClickBtnHero1);
            _btnHero2.AddMsgHandler(OnClickBtnHero2);
            _btnHero3.AddMsgHandler(OnClickBtnHero3);
            _btnHero4.AddMsgHandler(OnClickBtnHero4);
            _btnHero5.AddMsgHandler(OnClickBtnHero5);
        }
        _imgWenHao.Visible = false;
        _tooggleAutoFight = FindWidget<LJUIToggleButton>("LJUIToggleAuto");
        _tooggleAutoFight.AddMsgHandler(OnClickBtnAuto);
        // The auto toggle is hidden in replay and auto modes and shown in all other fight types,
        // PvP included.
        if (LJUIHelperFight.Instance.FightType == LJFightType.PlunderReplayFight ||
            LJUIHelperFight.Instance.FightType == LJFightType.PlunderAutoFight ||
            LJUIHelperFight.Instance.FightType == LJFightType.ResourceReplayFight ||
            LJUIHelperFight.Instance.FightType == LJFightType.ResourceAutoFight)
        {
            _tooggleAutoFight.Visible = false;
        }
        else
        {
            _tooggleAutoFight.Visible = true;
        }

        // Must run after the lookups above because it uses the same cachedTransform and FindWidget
        // path; it fills _fightHeroWrapperList.
        FindFightHeroWidget();
    }

    /// <summary>
    /// Passes the new toggle state to the fight data, then notifies listeners. Switching auto on
    /// also fires a Go click straight away, so the fight starts without a separate press.
    /// </summary>
    private void OnClickBtnAuto(object obj)
    {
        bool isOn = _tooggleAutoFight.GetToggleState();
        LJUIDataFight.Instance.RaiseAutoToggleClick(isOn);
        SendMessage(AutoBtnEvent);
        
        if (isOn)
            OnClickGo(null);
    }

    private void OnClickGo(object obj)
    {
        LJUIDataFight.Instance.RaiseGoButtonClick();
    }
    
    private void OnClickBtnPause(object obj)
    {
        SendMessage(PauseBtnEvent);
    }

    /// <summary>
    /// Builds one wrapper per slot 1 to 5 from names carrying the slot number. Star images use the
    /// star number as a prefix, so slot 2 star 3 is "3LJUIImageStar2", and slot 2's star table is
    /// "LJUIStar2".
    /// </summary>
    private void FindFightHeroWidget()
    {
        for (int i = 1; i <= 5; i++)
        {
            FightHeroWrapper w = new FightHeroWrapper();
            w.Go = FindChild("LJUIButtonSelectHero" + i, cachedTransform).gameObject;
            w.GoSecondPowerFullFrame = FindChild("TX_NuqiHigh" + i, cachedTransform).gameObject;
            w.GoPowerFullFrame = FindChild("TX_NuqiLow" + i, cachedTransform).gameObject;
            w.GoClickPowerFrame = FindChild("TX_NuqiE" + i, cachedTransform).gameObject;
            w.GoPowerFullItem = FindChild("TX_Power" + i, cachedTransform).gameObject;
            w.GoBloodWorryFrame = FindChild("TX_hongse" + i, cachedTransform).gameObject;
            w.GoBloodWorryItem = FindChild("TX_hongsexuelianghigh" + i, cachedTransform).gameObject;
            w.IconPhoto = FindWidget<LJUIImage>("LJUIImageHeroIcon" + i);
            w.IconQuality = FindWidget<LJUIImage>("LJUIImageSide" + i);
            w.IconBackHp = FindWidget<LJUIImage>("LJUIImageBackHp" + i);
            w.IconForeHp = FindWidget<LJUIImage>("LJUIImageForeHp" + i);
            w.IconBackMp = FindWidget<LJUIImage>("LJUIImageBackMp" + i);
            w.IconForeMp = FindWidget<LJUIImage>("LJUIImageForeMp" + i);
            w.BarHp = FindWidget<LJUIProgressBar>("LJUIProgressHeroHp" + i);
            w.BarMp = FindWidget<LJUIProgressBar>("LJUIProgressHeroMp" + i);
            for (int j = 1; j <= 5; j++)
            {
                string starName = j + "LJUIImageStar" + i;
                w.IconStar[j - 1] = FindWidget<LJUIImage>(starName);
            }
            w.TableName = "LJUIStar" + i;
            _fightHeroWrapperList.Add(w);
        }
    }

    /// <summary>
    /// Returns false without querying or subscribing if the base show fails. Otherwise it queues
    /// the data queries and subscribes to the six fight events, which Destroy unsubscribes again.
    /// </summary>
    public override bool Show(LJMsgUIShow.MsgArg arg)
    {
        if (!base.Show(arg))
        {
            return false;
        }
        
        // Player data is always requested, because FillData compares the player's CharId with both
        // sides.
        LJGame.Instance.SendMessage(this, MsgTarget.Data, 
            new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtQueryParam[] {
                new LJDtPlayer.QPBase() }));

        // Plunder data is needed only where FillData reads _dtPlunder.PlunderMyInfo. That is the
        // plunder fight and plunder replay path and any other type not listed here. The listed
        // types take their info from LJUIDataExclusiveEquip or LJUIDataResourceFight.
        if (LJUIHelperFight.Instance.FightType != LJFightType.PlunderAutoFight && 
            LJUIHelperFight.Instance.FightType != LJFightType.ResourceFight &&
            LJUIHelperFight.Instance.FightType != LJFightType.ResourceReplayFight &&
            LJUIHelperFight.Instance.FightType != LJFightType.ResourceAutoFight
            )
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtPlunder, OnDataQuery, new LJDtQueryParam[] {
                    new LJDtPlunder.QPExclusiveRob() }));
        }

        LJUIDataFight.Instance.OnFightTimeChange += OnFightTimeChange;
        LJUIDataFight.Instance.OnHeroHpChange += OnHeroHpChange;
        LJUIDataFight.Instance.OnHeroMpChange += OnHeroMpChange;
        LJUIDataFight.Instance.OnSkillStateChange += OnSkillStateChange;
        LJUIDataFight.Instance.OnSkillRelease += OnSkillRelease;
        LJUIDataFight.Instance.OnHeroDead += OnHeroDead;
        return true;
    }

    /// <summary>
    /// Both base.OnUpdate and the bar animation are skipped until FillData has set _isInit.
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
    /// While the opening scale animation is unfinished, it only sets delayDestroy and returns.
    /// Subscriptions and widgets stay in place, and _isInit is already false so updates stop. A
    /// later call with isScaleDone true does the full teardown.
    /// </summary>
    public override void Destroy()
    {
        _isInit = false;

        if (!isScaleDone)
        {
            delayDestroy = true;
            return;
        }

        LJUIDataFight.Instance.OnFightTimeChange -= OnFightTimeChange;
        LJUIDataFight.Instance.OnHeroHpChange -= OnHeroHpChange;
        LJUIDataFight.Instance.OnHeroMpChange -= OnHeroMpChange;
        LJUIDataFight.Instance.OnSkillStateChange -= OnSkillStateChange;
        LJUIDataFight.Instance.OnSkillRelease -= OnSkillRelease;
        LJUIDataFight.Instance.OnHeroDead -= OnHeroDead;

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
        _btnGo = null;
        _tooggleAutoFight = null;

        // Images are destroyed as well as dropped, while buttons and labels are only set to null.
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

        if (_imgWenHao != null)
        {
            _imgWenHao.Destroy();
            _imgWenHao = null;
        }

        // Releases each wrapper's images before the list itself is cleared and nulled.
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
        _dtPlunder = null;

        base.Destroy();
    }

    /// <summary>
    /// Callback for both queries; each reply is stored by its runtime type. FillData runs once the
    /// set required by the fight type is complete: player data alone for the resource and auto
    /// types, or player plus plunder data otherwise. If both replies arrive, the second one
    /// triggers the fill.
    /// </summary>
    private void OnDataQuery(LJData data)
    {
        if (data is LJDtPlunder)
        {
            _dtPlunder = (data as LJDtPlunder);
        }

        if (data is LJDtPlayerMe)
        {
            _dtPlayerMe = (data as LJDtPlayerMe);
        }

        if (LJUIHelperFight.Instance.FightType == LJFightType.PlunderAutoFight ||
            LJUIHelperFight.Instance.FightType == LJFightType.ResourceAutoFight ||
            LJUIHelperFight.Instance.FightType == LJFightType.ResourceFight ||
            LJUIHelperFight.Instance.FightType == LJFightType.ResourceReplayFight)
        {
            if (_dtPlayerMe != null)
            {
                FillData();
            }
        }
        else
        {
            if (_dtPlunder != null && _dtPlayerMe != null)
            {
                FillData();
            }
        }
    }

    /// <summary>
    /// Clears every slot and both timer labels, then sets the pause controls, names and icons for
    /// the fight type. It fills the slots with the local player's side, or with the challenger when
    /// the player is on neither side. Next it rebuilds the shared left and right hero lists. It
    /// returns early, leaving _isInit false, when no plunder info is available.
    /// </summary>
    private void FillData()
    {
        for (int i = 0; i < _fightHeroWrapperList.Count; i++)
        {
            _fightHeroWrapperList[i].Clear();
        }
        _labelTime1.SetText(string.Empty);
        _labelTime2.SetText(string.Empty);

        // Live fights show the first pause control and hide the replay label. Replay and auto
        // fights show the second control and the label. PvP types match neither branch and keep
        // whatever state they already had.
        if (LJUIHelperFight.Instance.FightType == LJFightType.PlunderFight ||
            LJUIHelperFight.Instance.FightType == LJFightType.ResourceFight)
        {
            UIUtils.SetActive(_goFightPause1, true);
            UIUtils.SetActive(_goFightPause2, false);
            _labelPlayRecord.Visible = false;
        }

        if (LJUIHelperFight.Instance.FightType == LJFightType.PlunderReplayFight ||
            LJUIHelperFight.Instance.FightType == LJFightType.PlunderAutoFight ||
            LJUIHelperFight.Instance.FightType == LJFightType.ResourceReplayFight ||
            LJUIHelperFight.Instance.FightType == LJFightType.ResourceAutoFight)
        {
            UIUtils.SetActive(_goFightPause1, false);
            UIUtils.SetActive(_goFightPause2, true);
            _labelPlayRecord.Visible = true;
        }

        LJPlunderInfo plunder = null;
        if (LJUIHelperFight.Instance.FightType == LJFightType.PlunderAutoFight)
        {
            plunder = LJUIDataExclusiveEquip.Instance.PlunderMyInfo;
        }
        else if (LJUIHelperFight.Instance.FightType == LJFightType.ResourceFight ||
            LJUIHelperFight.Instance.FightType == LJFightType.ResourceReplayFight ||
            LJUIHelperFight.Instance.FightType == LJFightType.ResourceAutoFight)
        {
            plunder = LJUIDataResourceFight.Instance.PlunderMyInfo;
        }
        else
        {
            plunder = _dtPlunder.PlunderMyInfo;
        }

        if (plunder == null)
        {
            return;
        }

        // The side images follow VIP rank: any nonzero rank shows them.
        _imgLeftSide.Visible = plunder.ChallengerHeroInfo.Player.VipRank != 0 ? true : false;
        _imgRightSide.Visible = plunder.DefendHeroInfo.Player.VipRank != 0 ? true : false;

        // These types take names and icons from the nested player records. The others use the flat
        // ChallengerName and DefenderName fields.
        if (LJUIHelperFight.Instance.FightType == LJFightType.PlunderAutoFight ||
            LJUIHelperFight.Instance.FightType == LJFightType.ResourceReplayFight ||
            LJUIHelperFight.Instance.FightType == LJFightType.ResourceAutoFight)
        {
            _labelLeftName.SetText(plunder.ChallengerHeroInfo.Player.CharName);
            _imgLeftPhoto.SetIcon(plunder.ChallengerHeroInfo.Player.Icon);
            // When the resource fight is flagged IsCryptonym, the challenger is masked. The name
            // becomes "???", the photo and side image are hidden, and _imgWenHao is shown in their
            // place.
            if (LJUIDataResourceFight.Instance.IsCryptonym)
            {
                _imgLeftPhoto.Visible = false;
                _labelLeftName.SetText("???");
                _imgLeftSide.Visible = false;
                _imgWenHao.Visible = true;
            }
            else
            {
                _imgWenHao.Visible = false;
                _imgLeftPhoto.Visible = true;
            }
            
            _labelRightName.SetText(plunder.DefendHeroInfo.Player.CharName);
            _imgRightPhoto.SetIcon(plunder.DefendHeroInfo.Player.Icon);
        }
        else
        {
            _labelLeftName.SetText(plunder.ChallengerName);
            _imgLeftPhoto.SetIcon(plunder.ChallengerIcon);
            _labelRightName.SetText(plunder.DefenderName);
            _imgRightPhoto.SetIcon(plunder.DefenderIcon);
        }

        // The slots show the player's own heroes whichever side they fought on. Each list is
        // indexed straight into the five wrappers, so a side must have no more than five heroes.
        if (_dtPlayerMe.CharId == plunder.DefendHeroInfo.Player.CharId)
        {
            for (int i = 0; i < plunder.DefendHeros.Count; i++)
            {
                LJDtHero hero = plunder.DefendHeros[i];
                int heroId = hero.Id;
                int heroIconId = LJUIUtils.Instance.GetHeroIconId(heroId);
                // Casting through byte keeps only the low eight bits before widening back to int.
                int heroQuality = (byte)(hero.Quality);
                int heroStar = (byte)(hero.Star);
                _fightHeroWrapperList[i].FillData(this, heroId, heroIconId, heroQuality, heroStar);
            }
        }
        else if (_dtPlayerMe.CharId == plunder.ChallengerHeroInfo.Player.CharId)
        {
            for (int i = 0; i < plunder.ChallengerHeros.Count; i++)
            {
                LJDtHero hero = plunder.ChallengerHeros[i];
                int heroId = hero.Id;
                int heroIconId = LJUIUtils.Instance.GetHeroIconId(heroId);
                int heroQuality = (byte)(hero.Quality);
                int heroStar = (byte)(hero.Star);
                _fightHeroWrapperList[i].FillData(this, heroId, heroIconId, heroQuality, heroStar);
            }
        }
        else
        {
            for (int i = 0; i < plunder.ChallengerHeros.Count; i++)
            {
                LJDtHero hero = plunder.ChallengerHeros[i];
                int heroId = hero.Id;
                int heroIconId = LJUIUtils.Instance.GetHeroIconId(heroId);
                int heroQuality = (byte)(hero.Quality);
                int heroStar = (byte)(hero.Star);
                _fightHeroWrapperList[i].FillData(this, heroId, heroIconId, heroQuality, heroStar);
            }
        }

        // The shared lists are cleared before refilling, so opening the panel again does not
        // duplicate entries. The player's side always goes left. A spectator sees the challenger
        // left and the defender right.
        LJUIDataFight.Instance.LeftPartHeros.Clear();
        LJUIDataFight.Instance.RightPartHeros.Clear();

        if (_dtPlayerMe.CharId == plunder.DefendHeroInfo.Player.CharId)
        {
            FillLeftPartHeroData(plunder.DefendHeros);
            FillRightPartHeroData(plunder.ChallengerHeros);
        }
        else if (_dtPlayerMe.CharId == plunder.ChallengerHeroInfo.Player.CharId)
        {
            FillLeftPartHeroData(plunder.ChallengerHeros);
            FillRightPartHeroData(plunder.DefendHeros);
        }
        else
        {
            FillLeftPartHeroData(plunder.ChallengerHeros);
            FillRightPartHeroData(plunder.DefendHeros);
        }

        ResetNGUITable(TabName);

        _isInit = true;
    }

    /// <summary>
    /// Converts heroes into LJHeroElement entries in LeftPartHeros. The icon comes from
    /// hero.Tab.IconResId here, while the slots use LJUIUtils.GetHeroIconId.
    /// </summary>
    private void FillLeftPartHeroData(List<LJDtHero> heros)
    {
        for (int i = 0; i < heros.Count; i++)
        {
            LJDtHero hero = heros[i];
            LJHeroElement heroElement = new LJHeroElement();
            heroElement.HeroId = hero.Id;
            heroElement.HeroIconId = hero.Tab.IconResId;
            heroElement.HeroQuality = (byte)hero.Quality;
            heroElement.HeroLevel = hero.Level;
            heroElement.HeroStar = (byte)hero.Star;
            LJUIDataFight.Instance.LeftPartHeros.Add(heroElement);
        }
    }

    /// <summary>
    /// Same conversion as FillLeftPartHeroData, but it appends to RightPartHeros.
    /// </summary>
    private void FillRightPartHeroData(List<LJDtHero> heros)
    {
        for (int i = 0; i < heros.Count; i++)
        {
            LJDtHero hero = heros[i];
            LJHeroElement heroElement = new LJHeroElement();
            heroElement.HeroId = hero.Id;
            heroElement.HeroIconId = hero.Tab.IconResId;
            heroElement.HeroQuality = (byte)hero.Quality;
            heroElement.HeroLevel = hero.Level;
            heroElement.HeroStar = (byte)hero.Star;
            LJUIDataFight.Instance.RightPartHeros.Add(heroElement);
        }
    }

    /// <summary>
    /// Slot buttons map to skill indices 0 to 4, the same indices the fight events use to address
    /// _fightHeroWrapperList.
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

    private void OnBtnPauseClick(object obj)
    {
        LJUIUtils.Instance.ShowPanel(
                    22,
                    true);
    }
    
    /// <summary>
    /// Negative times clamp to zero. The time is split into minutes and seconds, so 125 gives "02 :
    /// 05" and -3 gives "00 : 00". Live types write it to the first label and replay or auto types
    /// to the second.
    /// </summary>
    private void OnFightTimeChange(int time)
    {
        if (time < 0)
        {
            time = 0;
        }

        int min = time / 60;
        int sec = time - min * 60;
        string timeStr = string.Format("{0:D2} : {1:D2}", min, sec);
        if (LJUIHelperFight.Instance.FightType == LJFightType.PvpFight ||
            LJUIHelperFight.Instance.FightType == LJFightType.PlunderFight ||
            LJUIHelperFight.Instance.FightType == LJFightType.ResourceFight)
        {
            _labelTime1.SetText(timeStr);
        }

        if (LJUIHelperFight.Instance.FightType == LJFightType.PvpReplayFight ||
            LJUIHelperFight.Instance.FightType == LJFightType.PlunderReplayFight ||
            LJUIHelperFight.Instance.FightType == LJFightType.PlunderAutoFight ||
            LJUIHelperFight.Instance.FightType == LJFightType.ResourceReplayFight ||
            LJUIHelperFight.Instance.FightType == LJFightType.ResourceAutoFight)
        {
            _labelTime2.SetText(timeStr);
        }
    }

    /// <summary>
    /// Values up to 0.2 but above zero switch the low-health effects on. Values above 0.2 switch
    /// them off. Exactly zero leaves them unchanged, since SetDead hides them. The activeSelf
    /// checks avoid redundant SetActive calls.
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

    private void OnHeroMpChange(int index, float value)
    {
        _fightHeroWrapperList[index].SetMp(value);
    }

    /// <summary>
    /// Enable starts the energy effects and notifies the guide manager with the slot index as a
    /// string. Disable stops them, and other states are ignored.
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
            LJUIUtils.Instance.SendMsgToGuideManager(GuideTriggerType.EmergyFull, index.ToString());
        }
    }

    /// <summary>
    /// Plays the release effect on the slot and reports the release to the guide manager.
    /// </summary>
    private void OnSkillRelease(int index)
    {
        _fightHeroWrapperList[index].PlayNuqiExplode();
        LJUIUtils.Instance.SendMsgToGuideManager(GuideTriggerType.OnReleaseSkill, index.ToString());
    }

    private void OnHeroDead(int index)
    {
        _fightHeroWrapperList[index].SetDead();
    }

    /// <summary>
    /// Per-slot view state. It holds the slot's widgets plus eased current and target HP and MP
    /// values, which Update moves toward the targets every frame.
    /// </summary>
    private class FightHeroWrapper
    {
        /// <summary>
        /// Set to -1 by Clear. Update skips any slot with HeroId of zero or less, so empty slots
        /// never touch their bars.
        /// </summary>
        public int HeroId;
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
        public LJUIImage[] IconStar = new LJUIImage[5];
        public string TableName;

        private float _curHp;
        private float _curMp;
        private float _changeHp;
        private float _changeMp;

        private float _hpTimer = 0f;
        private float _mpTimer = 0f;

        public FightHeroWrapper() { }

        /// <summary>
        /// Activates the slot, restores a full HP bar and an empty MP bar, and turns the icon back
        /// to colour. It shows the first starCount stars, so 3 stars shows images 0 to 2 and hides
        /// 3 and 4. It then re-lays out the star table and switches the energy frames off.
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
                // The quality number is appended to the sprite name, so quality 3 selects
                // "UINewIconHeroQuality3".
                IconQuality.SetSpriteByName("UINewIconHeroQuality" + heroQuality);
            }

            ResetProgressBar();

            for (int i = 0; i < 5; i++)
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

            UIUtils.SetActive(GoPowerFullFrame, false);
            UIUtils.SetActive(GoClickPowerFrame, false);
        }

        /// <summary>
        /// Hides the slot and every effect object. The bar values are left as they are and are
        /// restored by the next FillData.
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
            for (int i = 0; i < IconStar.Length; i++)
            {
                IconStar[i].Destroy();
                IconStar[i] = null;
            }
            IconStar = null;
        }

        /// <summary>
        /// Greys the icon, stops the energy effects and hides the stars and warnings. HP and MP
        /// targets drop to zero, and Update then eases the bars down instead of snapping them.
        /// </summary>
        public void SetDead()
        {
            IconPhoto.SetGrey(true);
            StopNuqi();
            SetHp(0);
            SetMp(0);
            UIUtils.SetActive(GoBloodWorryFrame, false);
            UIUtils.SetActive(GoBloodWorryItem, false);
            for (int i = 0; i < 5; i++)
            {
                LJUIImage icon = IconStar[i];
                if (icon != null)
                {
                    icon.SetVisible(false);
                }
            }
        }

        /// <summary>
        /// Sets the bars and the easing state together, so the next Update does not pull the bars
        /// back toward stale targets.
        /// </summary>
        public void ResetProgressBar()
        {
            BarHp.SetValue(1f);
            BarMp.SetValue(0);
            _curHp = 1f;
            _curMp = 0f;
            _changeHp = _curHp;
            _changeMp = _curMp;
            _hpTimer = 0f;
            _mpTimer = 0f;
        }
        
        /// <summary>
        /// Only sets a new target and restarts the easing timer. The bar itself moves in Update,
        /// and a null BarHp ignores the call.
        /// </summary>
        public void SetHp(float value)
        {
            if (BarHp != null)
            {
                _changeHp = value;
                _hpTimer = 0f;
            }
        }

        public void SetMp(float value)
        {
            if (BarMp != null)
            {
                _changeMp = value;
                _mpTimer = 0f;
                // An MP value of 3 or more also turns on the second power-full frame.
                if (value >= 3)
                {
                    this.PlayFullNuqi();
                }
            }
        }

        public void PlayFullNuqi()
        {
            UIUtils.SetActive(GoSecondPowerFullFrame, true);
        }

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
            UIUtils.SetActive(GoSecondPowerFullFrame, false);
        }

        public void PlayNuqiExplode()
        {
            UIUtils.SetActive(GoClickPowerFrame, true);
        }

        /// <summary>
        /// Eases each bar with Mathf.Lerp, using a timer that grows by deltaTime and restarts on
        /// each new target. Because the current value is also fed back in, the bar closes most of
        /// the gap early. Once the timer reaches 1, roughly one second after the last change, the
        /// bar sits exactly on the target.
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
}
}
