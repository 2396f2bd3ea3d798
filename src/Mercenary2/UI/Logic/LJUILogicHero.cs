/*
 * Drives the hero detail screen: it queries the config tables and the player record through data
 * messages, caches each reply in a field, and rebuilds the shared view state once all of them are
 * present. The view state lives in singletons (LJUIDataHero, LJUIDataHeroList, LJUIDataUpgrade,
 * LJUIDataEquip, LJUIDataHeroGain) that this class fills and then hands to the panel through
 * SetData. Panel events arrive as strings. They are sent to button handlers that either open
 * another panel with LJMsgUIShow or send an operation on the player record. The result of an
 * operation comes back later through OnDataChange, which swaps in the new hero, patches the hero
 * list and redraws. The player record is only queried on PanelShow, so handlers that read playerMe
 * expect that reply to have arrived.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.TalkingDataShareSdk;
using Cymevel.Mercenary2.Logic.Guide;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// Logic side of the hero screen. Apart from cached tables and a few search buffers, it keeps
    /// no hero state of its own; it reads and writes the UI data singletons and leaves the drawing
    /// to LJUIPanelHero.
    /// </summary>
    public class LJUILogicHero : LJUILogic
    {
        /// <summary>
        /// Typed view of the base Panel, set in Initial. It is used for SetData and for the equip,
        /// skill and star-piece hint calls.
        /// </summary>
        private LJUIPanelHero heroPanel;
        /// <summary>
        /// Each cached table below starts null and is set by OnDataQuery when its query answers.
        /// UpdateHeroInfo only runs from there after all of them and playerMe are set, but the
        /// button handlers read them directly and expect them to be loaded already.
        /// </summary>
        private LJDtPNumberSettingCfg numberCfg;
        private LJDtHeroCfg heroCfg;
        private LJDtSkillCfg skillCfg;
        private LJDtCLanguageCnCfg languageCfg;
        private LJDtEquipCfg equipCfg;
        /// <summary>
        /// Player record, refreshed on every PanelShow. It supplies the hero list, gold, skill
        /// points, VIP level and bag items.
        /// </summary>
        private LJDtPlayerMe playerMe;
        private LJDtGameMasterCfg gameMasterCfg;
        private LJDtHeroLevelCfg heroLevelCfg;
        private LJDtVipCfg vipCfg;
        private LJDtFunctionOpenCfg funCfg;
        /// <summary>
        /// The same object as LJUIDataHero.Instance, cached in Initial. It is used by the skill tip
        /// toggle.
        /// </summary>
        private LJUIDataHero dataHero;

        public LJUILogicHero(byte id, LJUIPanel panel) : base(id, panel)
        {

        }


        /// <summary>
        /// Pairs an item id with the magic experience one of that item is worth.
        /// CheckAttachMagicReturn sorts these pairs to split returned experience into item counts.
        /// </summary>
        class AttachMagicExpInfo
        {
            public int ItemId
            {
                get;
                set;
            }
            public int Exp
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Runs base setup first and does nothing more if it fails. On success it hooks panel
        /// messages, queries each config table once and registers a change handler on the player
        /// record. The player record itself is not queried here, so no full refresh can happen
        /// before the first PanelShow.
        /// </summary>
        protected override bool Initial()
        {
            if (base.Initial() == true)
            {
                heroPanel = (LJUIPanelHero)Panel;
                // Panel events of both kinds (lifecycle enum and event strings) reach
                // OnPanelMsgHandler through this hook.
                Panel.AddMsgHandler(OnPanelMsgHandler);
                // All queries share OnDataQuery as their callback. The reply type, not the order
                // of sending, decides which field it fills.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery((byte)LJDataGlobal.IdDtCfgNumber, OnDataQuery, new LJDtQueryParam[] { new LJDtPNumberSettingCfg.QPAll() }));
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery((byte)LJDataGlobal.IdDtCfgEquipment, OnDataQuery, new LJDtQueryParam[] { new LJDtEquipCfg.QPAll() }));
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery((byte)LJDataGlobal.IdDtCfgHero, OnDataQuery, new LJDtQueryParam[] { new LJDtHeroCfg.QPAll() }));
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery((byte)LJDataGlobal.IdDtCfgSkill, OnDataQuery, new LJDtQueryParam[] { new LJDtSkillCfg.QPAll() }));
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery((byte)LJDataGlobal.IdDtCfgLanguage, OnDataQuery, new LJDtQueryParam[] { new LJDtCLanguageCnCfg.QPAll() }));
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery((byte)LJDataGlobal.IdDtCfgGameMaster, OnDataQuery, new LJDtQueryParam[] { new LJDtGameMasterCfg.QPAll() }));
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery((byte)LJDataGlobal.IdDtCfgHeroLevel, OnDataQuery, new LJDtQueryParam[] { new LJDtHeroLevelCfg.QPAll() }));
                // Registers interest in later changes, not a query. It stays registered until
                // PanelDestory removes the same handler in ProcessPanelBaseMessage.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler((byte)LJDataGlobal.IdDtPlayerMe, OnDataChange));
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery((byte)LJDataGlobal.IdDtCfgVip, OnDataQuery, new LJDtQueryParam[] { new LJDtVipCfg.QPAll() }));
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery((byte)LJDataGlobal.IdDtCfgFunctionOpen, OnDataQuery, new LJDtQueryParam[] { new LJDtFunctionOpenCfg.QPAll() }));
                // Cached after the queries are sent. OnSkillIconBtnClick uses this field instead
                // of going through Instance.
                dataHero = LJUIDataHero.Instance;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The panel posts either a PanelBaseMessage lifecycle value or an event name string. A
        /// string must equal one of the names below (CompareTo returns 0); any other string or
        /// object type is ignored without effect.
        /// </summary>
        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                // Lifecycle values are handled apart and return at once, so they never reach the
                // string comparisons.
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
                return;
            }
            if (obj is string)
            {
                string eventType = (string)obj;
                if (eventType.CompareTo("UpgradeStarClickEvent") == 0)
                {
                    OnUpgradeStarBtnClick();
                }
                else if (eventType.CompareTo("AddStoneClickEvent") == 0)
                {
                    OnAddStoneBtnClick();
                }
                else if (eventType.CompareTo("CloseBtnClickEvent") == 0)
                {
                    OnCloseBtnClick();
                }
                else if (eventType.CompareTo("UpgradeQualityClickEvent") == 0)
                {
                    OnUpgradeQualityBtnClick();
                }
                else if (eventType.CompareTo("LeftBtnClickEvent") == 0)
                {
                    OnLeftBtnClick();
                }
                else if (eventType.CompareTo("RightBtnClickEvent") == 0)
                {
                    OnRightBtnClick();
                }
                else if (eventType.CompareTo("ModelBtnClickEvent") == 0)
                {
                    OnModelClick();
                }
                else if (eventType.CompareTo("EquipBtnClickEvent") == 0)
                {
                    OnEquipBtnClick();
                }
                else if (eventType.CompareTo("SkillLevelUpEvent") == 0)
                {
                    // Level-up reads the slot from LJUIDataHero.LevelUpSkillType, which the panel
                    // is expected to set before it raises this event.
                    OnSkillLevelUp();
                }
                else if (eventType.CompareTo("SkillIconBtnClickEvent") == 0)
                {
                    OnSkillIconBtnClick();
                }
                else if (eventType.CompareTo("SkillBuyBtnClickEvent") == 0)
                {
                    OnSkillBuyBtnClick();
                }
                else if (eventType.CompareTo("EquipShortCutBtnClickEvent") == 0)
                {
                    OnShortCutClick();
                }
                else if (eventType.CompareTo("ImproveStarPieceBtnClickEvent") == 0)
                {
                    OnImproveStarPieceClick();
                }
                else if (eventType.CompareTo("OnClickbtnHelp")==0)
                {
                    OnHelp();
                }
                else if (eventType.CompareTo("OnClickbtnHeroComment")==0)
                {
                    OnClickHeroComment();
                }
                else if (eventType.CompareTo("FeterBtnEventClick")==0)
                {
                    OnFeterBtnClick();
                }
            }
        }

        /// <summary>
        /// PanelShow queries the player record again, so OnDataQuery rebuilds the hero list and,
        /// once every table is cached, the whole view. PanelSwitchTop only recomputes from data
        /// already cached. Other lifecycle values are ignored.
        /// </summary>
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            if (message == LJUIDefine.PanelBaseMessage.PanelShow)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery((byte)LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));
            }
            else if (message == LJUIDefine.PanelBaseMessage.PanelDestory)
            {
                // Unregisters the OnDataChange handler added in Initial, so a destroyed panel no
                // longer receives player change notices.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler((byte)LJDataGlobal.IdDtPlayerMe, OnDataChange));
            }
            else if (message == LJUIDefine.PanelBaseMessage.PanelSwitchTop)
            {
                // Rebuilds from the cached tables when this panel comes back on top. Another
                // screen may have changed the shared hero data meanwhile.
                UpdateHeroInfo();
            }
        }

        /// <summary>
        /// Opens the hero comment panel as modal, auto-closing and over a blurred background. No
        /// hero id is passed here, so that panel has to read the current hero from shared data.
        /// </summary>
        private void OnClickHeroComment()
        {
            LJMsgUIShow.MsgArg args = new LJMsgUIShow.MsgArg();
            args.IsModel = true;
            args.IsCloseAuto = true;
            args.IsShowBlurBg = true;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow((byte)LJUIGlobal.IdHeroComment, args));
        }

        /// <summary>
        /// Fills LJUIDataHeroGain with the current hero's fragment numbers before the gain panel
        /// opens, because that panel reads them from the singleton.
        /// </summary>
        private void OnAddStoneBtnClick()
        {
            SetFlagTipsInfo(LJUIDataHero.Instance);
            LJMsgUIShow.MsgArg args = new LJMsgUIShow.MsgArg();
            args.IsModel = true;
            args.IsCloseAuto = true;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow((byte)LJUIGlobal.IDUIHeroGain, args));
        }

        /// <summary>
        /// Hides the hero list panel as well, then goes back to where the screen came from.
        /// FromActivityID 0 leads to the main panel; any other value reopens the activity panel,
        /// with that id handed over in args.obj.
        /// </summary>
        private void OnCloseBtnClick()
        {
            LJUIPanelHero panel = Panel as LJUIPanelHero;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide((byte)LJUIGlobal.IdUIHeroList));
            if (panel.FromActivityID == 0)
            {
                LJMsgUIShow.MsgArg args = new LJMsgUIShow.MsgArg();
                args.IsModel = true;
                args.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow((byte)LJUIGlobal.IdUIMain, args));//返回上一界面
            }
            else
            {
                LJMsgUIShow.MsgArg args = new LJMsgUIShow.MsgArg();
                args.IsModel = true;
                args.IsCloseAuto = false;
                args.IsShowBlurBg = true;
                args.obj = panel.FromActivityID;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow((byte)LJUIGlobal.IdUIActivityPanelMain, args));//返回上一界面
            }
        }

        /// <summary>
        /// IsCanUpgradeStar is computed in CheckUpgrade. When it is false, an error is shown only
        /// if the fragment check fails. A hero at max star with enough fragments just returns
        /// without any message.
        /// </summary>
        private void OnUpgradeStarBtnClick()
        {
            if (LJUIDataUpgrade.Instance.UpgradeStarProperty.IsCanUpgradeStar == false)
            {
                if (CheckUpgradeStarStoneCondition() == false)
                {
                    LJUIUtils.Instance.ShowUIErrorInfo(17, string.Empty);
                }
                return;
            }
            // When all conditions hold, the gold check and the confirmation dialog happen in
            // ShowUpgradeStarPanel.
            ShowUpgradeStarPanel();
        }

        /// <summary>
        /// Two gates come before the contact panel opens. The hero level must reach
        /// HeroContactOpenLevel from the game master table; for example, with an open level of 30
        /// and hero level 25, a tip with 30 formatted in is shown. After that, the hero table row
        /// must list at least one ContactID.
        /// </summary>
        private void OnFeterBtnClick()
        {
            if (LJUIUtils.Instance.GetGameMasterTab().HeroContactOpenLevel > LJUIDataHero.Instance.heroInfo.Level)
            {
                LJUIUtils.Instance.ShowTipInfo(string.Format(LJUIUtils.Instance.GetString("UnheroLevelAvtiveContact"), LJUIUtils.Instance.GetGameMasterTab().HeroContactOpenLevel));
                return;
            }

            LJDtHero hero = LJUIDataHero.Instance.heroInfo;
            if (hero != null)
            {
                if (hero.Tab.ContactID == null || hero.Tab.ContactID.Count == 0)
                {
                    LJUIUtils.Instance.ShowTipInfo(string.Format(LJUIUtils.Instance.GetString("UnheroAvtiveContact")));
                    return;
                }
            }
            
            LJMsgUIShow.MsgArg args = new LJMsgUIShow.MsgArg();
            args.IsModel = true;
            args.IsCloseAuto = false;
            args.IsShowBlurBg = true;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow((byte)LJUIGlobal.IdUIHeroContact, args));
        }

        /// <summary>
        /// Error priority: an unequipped slot is reported first (16). Only when every slot is
        /// equipped does a level shortfall show 18, with the required level as the argument. When
        /// everything holds, a confirmation dialog with the hero's name comes up.
        /// </summary>
        private void OnUpgradeQualityBtnClick()
        {
            if (LJUIDataUpgrade.Instance.UpgradeQualityProperty.IsCanUpgradeQuality == false)
            {
                if (CheckUpgradeQualityEquipCondition() == false)
                {
                    LJUIUtils.Instance.ShowUIErrorInfo(16, string.Empty);
                }
                else if (CheckUpgradeQualityLevelCondition() == false)
                {
                    // Required level for the next quality, taken from the hero table's
                    // QualityLevel map. It is also used by CheckUpgradeQualityLevelCondition.
                    int level = GetUpgradeQualityLimitLevel();
                    LJUIUtils.Instance.ShowUIErrorInfo(18, level.ToString());
                }
                return;
            }

            LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("UpgradeBack", LJUIUtils.Instance.GetString(LJUIDataHero.Instance.heroInfo.Tab.Name)), LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, UpgradeQualityCallBack, false);
        }

        /// <summary>
        /// The dialog result is read from the LJUIDataDialog singleton, not from obj. Only Ok
        /// continues to the upgrade; any other choice does nothing.
        /// </summary>
        void UpgradeQualityCallBack(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                ShowUpgradeQualityPanel();
            }
        }

        /// <summary>
        /// Sends the handbook to the current hero's entry by id.
        /// </summary>
        private void OnModelClick()
        {
            LJUIDataBook.Instance.GoToBookHero(LJUIDataHero.Instance.heroInfo.Id);
        }

        /// <summary>
        /// Steps back through the hero list with wrap-around. With 4 heroes, index 0 goes to 3 and
        /// index 2 goes to 1. With a single hero the index does not change, so nothing is
        /// refreshed.
        /// </summary>
        private void OnLeftBtnClick()
        {
            LJUIDataHeroList heroInfo = LJUIDataHeroList.Instance;
            int num = heroInfo.clickIndex;
            num = num - 1 < 0 ? heroInfo.summonheros.Count - 1 : num - 1;
            if (num != heroInfo.clickIndex)
            {
                // The index, the shown hero and the fragment tips are updated together, so the
                // gain panel and the arrows stay on the same hero.
                heroInfo.clickIndex = num;
                LJUIDataHero.Instance.heroInfo = heroInfo.summonheros[heroInfo.clickIndex];
                SetFlagTipsInfo(LJUIDataHero.Instance);
                UpdateHeroInfo();
            }
        }

        /// <summary>
        /// Mirror of the left arrow: past the last index it wraps to 0. With 4 heroes, index 3 goes
        /// to 0. A single hero again leaves the view as it is.
        /// </summary>
        private void OnRightBtnClick()
        {
            LJUIDataHeroList heroInfo = LJUIDataHeroList.Instance;
            int num = heroInfo.clickIndex;
            num = num + 1 >= heroInfo.summonheros.Count ? 0 : num + 1;
            if (num != heroInfo.clickIndex)
            {
                heroInfo.clickIndex = num;
                LJUIDataHero.Instance.heroInfo = heroInfo.summonheros[heroInfo.clickIndex];
                SetFlagTipsInfo(LJUIDataHero.Instance);
                UpdateHeroInfo();
            }
        }

        /// <summary>
        /// Three outcomes. Below SkillBuyLimimt it offers a purchase. At or above that limit it
        /// offers the VIP panel, unless the VIP level is already 15 or more or the count has
        /// reached SkillBuyLimimtMAX, in which case error 26 is shown and nothing is offered.
        /// </summary>
        private void OnSkillBuyBtnClick()
        {
            if (LJUIDataHero.Instance.buySkillTime >= playerMe.SkillBuyLimimt)
            {
                if ((int)playerMe.VipLevel >= 15 || LJUIDataHero.Instance.buySkillTime >= playerMe.SkillBuyLimimtMAX)
                {
                    LJUIUtils.Instance.ShowUIErrorInfo(26, string.Empty);
                    return;
                }
                LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("NeedVipUpToBuySkill"), LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, OnCallBackDialogNeedVipUp, false);
                return;
            }
            // The message is formatted with SkillBuyNum from the game master table, the current
            // price and the number bought so far. The last two come from UpdateSkillPoint, so they
            // are only as fresh as the last refresh.
            LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("BuySkillPoint", LJUIUtils.Instance.GetGameMasterTab().SkillBuyNum.ToString(), LJUIDataHero.Instance.PlayerSP.buySkillCost.ToString(), LJUIDataHero.Instance.buySkillTime.ToString()), LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, OnCallBackDialogBuySkill, false);
        }

        /// <summary>
        /// Ok opens the VIP panel as modal and not auto-closing. Any other dialog result is
        /// ignored.
        /// </summary>
        private void OnCallBackDialogNeedVipUp(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                arg.IsModel = true;
                arg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow((byte)LJUIGlobal.IdUIVip, arg));
            }
        }

        /// <summary>
        /// On Ok, the purchase is recorded through LJTalkingDataShareSdkScript with the amount and
        /// the diamond cost, and then the buy operation is sent. The new point count comes back as
        /// an OPBuySkillPointRes change.
        /// </summary>
        private void OnCallBackDialogBuySkill(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                LJTalkingDataShareSdkScript.Instance.OnPurchase("Diamond-购买技能点", LJUIUtils.Instance.GetGameMasterTab().SkillBuyNum, LJUIDataHero.Instance.PlayerSP.buySkillCost);
                //发送购买技能点
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation((byte)LJDataGlobal.IdDtPlayerMe, new LJDtPlayerMe.OPBuySkillPoint()));
            }
        }

        /// <summary>
        /// Copies current and total fragment counts, plus the fragment item id from the hero table,
        /// into LJUIDataHeroGain. It needs heroCfg to be loaded. bUnSummonHero is cleared every
        /// time.
        /// </summary>
        private void SetFlagTipsInfo(LJUIDataHero heroData)
        {
            LJUIDataHeroGain heroGainInfo = LJUIDataHeroGain.Instance;
            heroGainInfo.flagCount = heroData.heroInfo.CurFragmentCount;
            heroGainInfo.flagMaxCount = heroData.heroInfo.TotalFragmentCount;
            heroGainInfo.flagId = (heroCfg.GetTab(heroData.heroInfo.Id) as LJDtHeroTab).FragId;
            heroGainInfo.bUnSummonHero = false;
        }

        /// <summary>
        /// Routes by the state of the clicked slot. CanEquip and ShouldEquip open IdUICompose,
        /// CanCreate and NoEquip open IdUIComposeInfo, and Equiped opens IdUIStregth. Position 0, a
        /// slot missing from the map, or no current hero opens nothing.
        /// </summary>
        private void OnEquipBtnClick()
        {
            LJDtHero heroInfo = LJUIDataHero.Instance.heroInfo;
            if (heroInfo != null)
            {
                Dictionary<EquipPosEnum, LJDtEquipment> equips = heroInfo.Eqipments;
                EquipPosEnum pos = (EquipPosEnum)LJUIDataHero.Instance.ClickEquipPos;
                if ((byte)pos > 0 && equips.ContainsKey(pos))
                {
                    // The chosen equipment is stored in LJUIDataEquip before any panel opens, so
                    // the opened panel reads it from there. OPEquipStrengthNotice later relies on
                    // its Position.
                    LJUIDataEquip.Instance.equip = equips[pos];
                    LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                    arg.IsModel = true;
                    arg.IsCloseAuto = true;
                    // Reset first so that only the CanEquip branch leaves CanToEquip true.
                    LJUIDataEquip.Instance.CanToEquip = false;
                    if (equips[pos].EquipState == EquipStateEnum.CanEquip)
                    {
                        LJUIDataEquip.Instance.CanToEquip = true;
                        LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow((byte)LJUIGlobal.IdUICompose, arg));
                    }
                    else if (equips[pos].EquipState == EquipStateEnum.CanCreate)
                    {
                        LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow((byte)LJUIGlobal.IdUIComposeInfo, arg));
                    }
                    else if (equips[pos].EquipState == EquipStateEnum.Equiped)
                    {
                        arg.IsCloseAuto = true;
                        LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow((byte)LJUIGlobal.IdUIStregth, arg));
                    }
                    else if (equips[pos].EquipState == EquipStateEnum.NoEquip)
                    {
                        LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow((byte)LJUIGlobal.IdUIComposeInfo, arg));
                    }
                    else if(equips[pos].EquipState==EquipStateEnum.ShouldEquip)
                    {
                        LJUIDataEquip.Instance.CanToEquip = false;
                        // The ShouldEquip path also passes the table's equip level through
                        // LJUIDataEquip for the compose panel.
                        LJUIDataEquip.Instance.EquipLevel = equips[pos].Tab.EquipLevel;
                        LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow((byte)LJUIGlobal.IdUICompose, arg));
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the skill tip panel. skillTipsPanelShow is the only record of whether it is
        /// open, so each click flips the flag and either shows or hides the panel.
        /// </summary>
        private void OnSkillIconBtnClick()
        {
            if (dataHero.skillTipsPanelShow == false)
            {
                SkillTypeEnum type = LJUIDataHero.Instance.skillTipType;
                Dictionary<SkillTypeEnum, HeroSkill> diction = LJUIDataHero.Instance.skills;
                HeroSkill skill = null;
                // If skillTipType has no entry in the skills map, skillInfo keeps whatever it held
                // before.
                if (diction.TryGetValue(type, out skill))
                {
                    dataHero.skillInfo = skill;
                }
                dataHero.skillTipsPanelShow = true;
                LJMsgUIShow.MsgArg args = new LJMsgUIShow.MsgArg();
                args.IsModel = false;
                args.IsCloseAuto = false;//false或者没有将不会自动关闭
                // The panel is non-modal and does not close on its own, so a second click on the
                // icon is what hides it.
                args.obj = LJUIDataDialog.Instance;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow((byte)LJUIGlobal.IdUISkillTips, args));
            }
            else
            {
                dataHero.skillTipsPanelShow = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide((byte)LJUIGlobal.IdUISkillTips));
            }
        }

        /// <summary>
        /// Rebuilds every derived value for the current hero. CheckUpgrade pushes LJUIDataUpgrade
        /// to the panel, and ShowUI pushes LJUIDataHero last, after all fields are refreshed.
        /// Several steps read playerMe and the cached tables, so this should only run after
        /// OnDataQuery has filled them.
        /// </summary>
        private void UpdateHeroInfo()
        {
            UpdateSkillPoint();
            UpdateHeroProperty();
            UpdateHeroSkill();
            CheckUpgrade();
            CheckShortCutAvaliable();
            ShowUI();
        }

        /// <summary>
        /// Only runs once the language table is cached. It prefers the player record's copy of the
        /// hero over LJUIDataHero.heroInfo, so the stats follow the latest player data. If that
        /// lookup gives null, it returns and leaves the property list as it was.
        /// </summary>
        private void UpdateHeroProperty()
        {
            if (languageCfg != null)
            {
                LJDtHero hero = LJUIDataHero.Instance.heroInfo;
                if (playerMe != null)
                {
                    hero = playerMe.GetHero(hero.Id);
                }
                if (hero == null)
                {
                    return;
                }

                List<HeroProperty> property = LJUIDataHero.Instance.property;
                // The list is cleared before refilling. AddProperty skips rows that are entirely
                // zero, so the number of rows differs between heroes.
                property.Clear();

                LJDtHeroTab herotab = heroCfg.GetTab(hero.Id) as LJDtHeroTab;
                if (herotab != null)
                {
                    LJUIDataHero.Instance.curHeroDesc = herotab.Desc;
                }

                // Growth rows pass 0 as the bonus, so they show only their own value and appear
                // only when that value is non-zero.
                AddProperty(hero.StrengthGrow, "StrengthAdd", 0f);
                AddProperty(hero.IntelligenceGrow, "IntelligenceAdd", 0f);
                AddProperty(hero.AgilityGrow, "AgilityAdd", 0f);
                // The other rows show the base stat cast to int, with a bonus of Total minus base.
                // For example, Strength 120 with StrengthTotal 150 shows 120 with a bonus of 30,
                // and a stat whose base and bonus are both 0 is left out.
                AddProperty((int)hero.Strength, "Strength", hero.StrengthTotal - hero.Strength);
                AddProperty((int)hero.Intelligence, "Intelligence", hero.IntelligenceTotal - hero.Intelligence);
                AddProperty((int)hero.Agility, "Agility", hero.AgilityTotal - hero.Agility);
                AddProperty((int)hero.Health, "Health", hero.HealthTotal - hero.Health);
                AddProperty((int)hero.PhyAttact, "PhyAttact", hero.PhyAttactTotal - hero.PhyAttact);
                AddProperty((int)hero.PhyArmor, "PhyArmor", hero.PhyArmorTotal - hero.PhyArmor);
                AddProperty((int)hero.PhyCritical, "PhyCritical", hero.PhyCriticalTotal - hero.PhyCritical);
                AddProperty((int)hero.ManaAttact, "ManaAttact", hero.ManaAttactTotal - hero.ManaAttact);
                AddProperty((int)hero.ManaResistances, "ManaResistances", hero.ManaResistancesTotal - hero.ManaResistances);
                AddProperty((int)hero.ManaCritical, "ManaCritical", hero.ManaCriticalTotal - hero.ManaCritical);
                AddProperty((int)hero.EnergyRecovery, "EnergyRecovery", hero.EnergyRecoveryTotal - hero.EnergyRecovery);
                AddProperty((int)hero.HealthRecovery, "HealthRecovery", hero.HealthRecoveryTotal - hero.HealthRecovery);
                AddProperty((int)hero.AttachSpeed, "AttachSpeed", hero.AttachSpeedTotal - hero.AttachSpeed);
                AddProperty((int)hero.DecPhyArmor, "DecPhyArmor", hero.DecPhyArmorTotal - hero.DecPhyArmor);
                AddProperty((int)hero.DecManaResistances, "DecManaResistances", hero.DecManaResistancesTotal - hero.DecManaResistances);
                AddProperty((int)hero.SuckBloodRatio, "SuckBloodRatio", hero.SuckBloodRatioTotal - hero.SuckBloodRatio);
                AddProperty((int)hero.SuckBloodNumber, "SuckBloodNumber", hero.SuckBloodNumberTotal - hero.SuckBloodNumber);
                AddProperty((int)hero.CriticalDamage, "CriticalDamage", hero.CriticalDamageTotal - hero.CriticalDamage);
                AddProperty((int)hero.PhyHit, "PhyHit", hero.PhyHitTotal - hero.PhyHit);
                AddProperty((int)hero.ManaHit, "ManaHit", hero.ManaHitTotal - hero.ManaHit);
                AddProperty((int)hero.ManaDodge, "ManaDodge", hero.ManaDodgeTotal - hero.ManaDodge);
                AddProperty((int)hero.MoveSpeed, "MoveSpeed", hero.MoveSpeedTotal - hero.MoveSpeed);
                AddProperty((int)hero.PhyDodge, "PhyDodge", hero.PhyDodgeTotal - hero.PhyDodge);
                AddProperty((int)hero.HealEffect, "HealEffect", hero.HealEffectTotal - hero.HealEffect);
            }
        }

        /// <summary>
        /// Builds four fixed slots (Active, Skill1, Skill2, Skill3) for the current hero. A slot
        /// takes the learned skill's id when the hero has one, otherwise the hero table's default
        /// for that slot. The dictionary is cleared first, because the Add calls would fail on keys
        /// that already exist.
        /// </summary>
        private void UpdateHeroSkill()
        {
            LJUIDataHero.Instance.skills.Clear();//清空数据重新添加
            int heroId = LJUIDataHero.Instance.heroInfo.Id;
            if (heroCfg != null)
            {
                LJDtHeroTab herotab = heroCfg.GetTab(heroId) as LJDtHeroTab;
                if (herotab != null)
                {
                    SkillTypeEnum type = SkillTypeEnum.Active;
                    HeroSkill skill = new HeroSkill();

                    if (LJUIDataHero.Instance.heroInfo.Skills.ContainsKey(SkillTypeEnum.Active))
                    {
                        skill.id = LJUIDataHero.Instance.heroInfo.Skills[SkillTypeEnum.Active].Id;
                    }
                    else
                    {
                        // The four slots use GetSkillByType first arguments 2 to 5 in order, and
                        // the second argument 1 in all of them. CheckHasNewSkill uses the same
                        // mapping.
                        skill.id = herotab.GetSkillByType(2, 1);
                    }

                    LJUIDataHero.Instance.skills.Add(type, skill);

                    type = SkillTypeEnum.Skill1;
                    skill = new HeroSkill();

                    if (LJUIDataHero.Instance.heroInfo.Skills.ContainsKey(SkillTypeEnum.Skill1))
                    {
                        skill.id = LJUIDataHero.Instance.heroInfo.Skills[SkillTypeEnum.Skill1].Id;
                    }
                    else
                    {
                        skill.id = herotab.GetSkillByType(3, 1);
                    }
                    LJUIDataHero.Instance.skills.Add(type, skill);

                    type = SkillTypeEnum.Skill2;
                    skill = new HeroSkill();

                    if (LJUIDataHero.Instance.heroInfo.Skills.ContainsKey(SkillTypeEnum.Skill2))
                    {
                        skill.id = LJUIDataHero.Instance.heroInfo.Skills[SkillTypeEnum.Skill2].Id;
                    }
                    else
                    {
                        skill.id = herotab.GetSkillByType(4, 1);
                    }
                    LJUIDataHero.Instance.skills.Add(type, skill);

                    type = SkillTypeEnum.Skill3;
                    skill = new HeroSkill();
                    if (LJUIDataHero.Instance.heroInfo.Skills.ContainsKey(SkillTypeEnum.Skill3))
                    {
                        skill.id = LJUIDataHero.Instance.heroInfo.Skills[SkillTypeEnum.Skill3].Id;
                    }
                    else
                    {
                        skill.id = herotab.GetSkillByType(5, 1);
                    }
                    LJUIDataHero.Instance.skills.Add(type, skill);

                }
            }

            // Second pass over the slots. A learned skill gets its real level, the cost of its
            // next level and the three level-up flags. An unlearned one shows level 1 and the cost
            // at level 1, and this method does not set its flags.
            Dictionary<SkillTypeEnum, HeroSkill> skillDic = LJUIDataHero.Instance.skills;
            Dictionary<SkillTypeEnum, LJDtSkill> heroSkillDic = LJUIDataHero.Instance.heroInfo.Skills;
            foreach (KeyValuePair<SkillTypeEnum, HeroSkill> iter in skillDic)
            {
                HeroSkill skill = iter.Value;
                int skillId = skill.id;
                // The skill id from the first pass is looked up in skillCfg. The unlearned branch
                // is skipped when the lookup gives null, so that slot keeps only its id.
                LJDtSkillTab skillTab = skillCfg.GetTab(skillId) as LJDtSkillTab;
                if (heroSkillDic.ContainsKey(iter.Key))
                {
                    LJDtSkill heroSkill = heroSkillDic[iter.Key];
                    skill.SkillIconId = skillTab.IconResId;
                    skill.id = skillTab.Id;
                    skill.Level = heroSkill.Level;
                    skill.Name = skillTab.Name;
                    // The cost is looked up with the current level, which makes it the price of
                    // the next level-up shown in the panel.
                    skill.NextLevelCost = GetSkillCost(iter.Key, heroSkill.Level);
                    bool qualityEnough, teamLevelEnough, skillIsMax;
                    SkillCanLevelUp(iter.Key, heroSkill, out qualityEnough, out teamLevelEnough, out skillIsMax);
                    skill.QualityEnough = qualityEnough;
                    skill.TeamLevelEnough = teamLevelEnough;
                    skill.SkillIsMax = skillIsMax;
                    skill.skillDesc = skillTab.Desc;
                    skill.minuteDesc = skillTab.MinuteDesc;
                }
                else if (skillTab != null)
                {
                    skill.SkillIconId = skillTab.IconResId;
                    skill.id = skillTab.Id;
                    skill.Level = 1;
                    skill.Name = skillTab.Name;
                    skill.NextLevelCost = GetSkillCost(iter.Key, skill.Level);
                    skill.skillDesc = skillTab.Desc;
                    skill.minuteDesc = skillTab.MinuteDesc;
                }
            }
        }

        /// <summary>
        /// Works out three independent flags for one slot. A team level below 5 clears
        /// teamLevelEnough. A hero quality below the game master QualityOpenSkill entry for the
        /// slot clears qualityEnough. skillIsMax is set when the hero-level table caps this slot at
        /// or below the skill's level. Without playerMe all three keep their defaults (true, true,
        /// false).
        /// </summary>
        private void SkillCanLevelUp(SkillTypeEnum type, LJDtSkill skill, out bool qualityEnough, out bool teamLevelEnough, out bool skillIsMax)
        {
            qualityEnough = true;
            teamLevelEnough = true;
            skillIsMax = false;
            if (playerMe != null)
            {
                if (playerMe.Level < 5)
                {
                    teamLevelEnough = false;
                }
                LJDtGameMasterTab gameMaster = gameMasterCfg.GetTab(0) as LJDtGameMasterTab;
                if (gameMaster != null)
                {
                    // The array index is the slot's byte value minus 2, so QualityOpenSkill must
                    // have an entry at that offset for every slot passed in.
                    byte qualityNeed = gameMaster.QualityOpenSkill[(byte)type - 2];
                    if ((byte)LJUIDataHero.Instance.heroInfo.Quality < qualityNeed)
                    {
                        qualityEnough = false;
                    }
                }
                ushort heroLevel = 0;
                // The row for the hero's level gives a cap per slot, shifted by one: the Skill1
                // column for Active, Skill2 for Skill1, Skill3 for Skill2 and Skill4 for Skill3.
                // For example, a cap of 20 with skill level 20 sets skillIsMax; level 19 does not.
                LJDtHeroLevelTab herolvTab = heroLevelCfg.GetTab(LJUIDataHero.Instance.heroInfo.Level) as LJDtHeroLevelTab;
                if (herolvTab != null)
                {
                    switch (type)
                    {
                        case SkillTypeEnum.Active:
                            {
                                heroLevel = herolvTab.Skill1;
                                break;
                            }
                        case SkillTypeEnum.Skill1:
                            {
                                heroLevel = herolvTab.Skill2;
                                break;
                            }
                        case SkillTypeEnum.Skill2:
                            {
                                heroLevel = herolvTab.Skill3;
                                break;
                            }
                        case SkillTypeEnum.Skill3:
                            {
                                heroLevel = herolvTab.Skill4;
                                break;
                            }
                    }
                    if (heroLevel <= skill.Level)
                    {
                        skillIsMax = true;
                    }
                }
            }
        }

        /// <summary>
        /// Integer bonus overload. A row with both values 0 is skipped. A zero bonus leaves AddVal
        /// empty, and any other bonus gets a '+' prefix. For example, 80 and 0 gives Value '80'
        /// with an empty AddVal, and 80 and 12 gives '80' and '+12'.
        /// </summary>
        private void AddProperty(int baseVal, string keyWord, int addVal)
        {
            if (baseVal == 0 && addVal == 0)
            {
                return;
            }
            HeroProperty taProp = new HeroProperty();
            taProp.Value = baseVal.ToString();
            taProp.AddVal = addVal == 0 ? string.Empty : "+" + addVal.ToString();
            taProp.Name = keyWord;
            LJUIDataHero.Instance.property.Add(taProp);
        }

        /// <summary>
        /// Integer base with a float bonus. A bonus under 0.001 counts as none. When the base is 0
        /// the bonus is always shown, because reaching that branch means the bonus passed the first
        /// check. For example, 0 and 2.5 gives '0' plus '+' and the one-decimal text from
        /// GetFloatPotOne.
        /// </summary>
        private void AddProperty(int baseVal, string keyWord, float addVal)
        {
            if (baseVal == 0 && addVal < 0.001f)
            {
                return;
            }

            HeroProperty taProp = new HeroProperty();
            taProp.Value = baseVal.ToString();
            string addOn = LJUIUtils.Instance.GetFloatPotOne(addVal);
            if (baseVal == 0)
            {
                taProp.AddVal = "+" + addOn;
            }
            else
            {
                taProp.AddVal = addVal < 0.001f ? string.Empty : "+" + addOn;
            }
            taProp.Name = keyWord;
            LJUIDataHero.Instance.property.Add(taProp);
        }

        /// <summary>
        /// Float base and float bonus, with the same 0.001 threshold for both. The base is rounded
        /// to one decimal with Math.Round, so 3.46 shows as 3.5. The bonus is formatted by
        /// GetFloatPotOne.
        /// </summary>
        private void AddProperty(float baseVal, string keyWord, float addVal)
        {
            if (baseVal < 0.001f && addVal < 0.001f)
            {
                return;
            }
            HeroProperty taProp = new HeroProperty();
            taProp.Value = Math.Round(baseVal, 1).ToString();
            string addOn = LJUIUtils.Instance.GetFloatPotOne(addVal);
            if (baseVal < 0.001f)
            {
                taProp.AddVal = "+" + addOn;
            }
            else
            {
                taProp.AddVal = addVal < 0.001f ? string.Empty : "+" + addOn;
            }
            taProp.Name = keyWord;
            LJUIDataHero.Instance.property.Add(taProp);
        }

        /// <summary>
        /// A null or empty key returns the empty string without calling the language lookup. Any
        /// other key is passed on to LJUIUtils.GetString.
        /// </summary>
        private string GetString(string key)
        {
            if (key == string.Empty || key == null)
            {
                return string.Empty;
            }
            string curString = LJUIUtils.Instance.GetString(key);
            return curString;
        }

        /// <summary>
        /// The number-setting table is keyed by level, and each slot reads its own gold column
        /// (Skill1Gold to Skill4Gold, shifted by one as in SkillCanLevelUp). A missing row or a
        /// slot outside the four gives 0, so OnSkillLevelUp's gold check passes for it.
        /// </summary>
        private int GetSkillCost(SkillTypeEnum type, int level)
        {
            int cost = 0;
            LJDtPNumberSettingTab numbertab = numberCfg.GetTab(level) as LJDtPNumberSettingTab;
            if (numbertab != null)
            {
                if (type == SkillTypeEnum.Active)
                {
                    cost = numbertab.Skill1Gold;
                }
                else if (type == SkillTypeEnum.Skill1)
                {
                    cost = numbertab.Skill2Gold;
                }
                else if (type == SkillTypeEnum.Skill2)
                {
                    cost = numbertab.Skill3Gold;
                }
                else if (type == SkillTypeEnum.Skill3)
                {
                    cost = numbertab.Skill4Gold;
                }
            }
            return cost;
        }

        /// <summary>
        /// One callback for every query, which decides by the runtime type of the reply. Each reply
        /// checks again whether all ten references are set. The first full refresh therefore
        /// happens on whichever reply arrives last, and each later PanelShow reply of the player
        /// record triggers another.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data is LJDtPNumberSettingCfg)
            {
                numberCfg = data as LJDtPNumberSettingCfg;
            }
            if (data is LJDtHeroCfg)
            {
                heroCfg = data as LJDtHeroCfg;
            }
            if (data is LJDtSkillCfg)
            {
                skillCfg = data as LJDtSkillCfg;
            }
            if (data is LJDtEquipCfg)
            {
                equipCfg = data as LJDtEquipCfg;
            }
            if (data is LJDtCLanguageCnCfg)
            {
                languageCfg = data as LJDtCLanguageCnCfg;
            }
            if (data is LJDtPlayerMe)
            {
                // The hero list is rebuilt on every player reply, even before the config tables
                // arrive, so clickIndex and heroInfo are ready by the time UpdateHeroInfo first
                // runs.
                playerMe = data as LJDtPlayerMe;
                SetHeroList();
            }
            if (data is LJDtGameMasterCfg)
            {
                gameMasterCfg = data as LJDtGameMasterCfg;
            }
            if (data is LJDtHeroLevelCfg)
            {
                heroLevelCfg = data as LJDtHeroLevelCfg;
            }
            if (data is LJDtVipCfg)
            {
                vipCfg = data as LJDtVipCfg;
            }
            if (data is LJDtFunctionOpenCfg)
            {
                funCfg = data as LJDtFunctionOpenCfg;
            }
            // A missing table is never reported. The view simply stays unrefreshed until the last
            // reference is set.
            if (numberCfg != null && heroCfg != null && skillCfg != null && equipCfg != null && languageCfg != null && playerMe != null && gameMasterCfg != null && heroLevelCfg != null && vipCfg != null && funCfg != null)
            {
                UpdateHeroInfo();
            }
        }

        /// <summary>
        /// Handles change notices on the player record, one parameter at a time. Most branches swap
        /// in NewHero, redraw and patch the cached hero list. Several of them copy StarPiece,
        /// EquipmentQuality, ExclusiveEquipID and EngraveLevel from OldHero onto the new hero, so
        /// those values carry over from before that change. Changes to any other data are ignored.
        /// </summary>
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            if (data is LJDtPlayerMe)
            {
                // Both upgrade flags are cleared on entry, so a flag only lasts while the branch
                // that set it is redrawing.
                LJUIDataHero.Instance.isHeroUpGrade = false;
                LJUIDataHero.Instance.isHeroStarUp = false;
                for (int i = 0; i < changeParams.Count; ++i)
                {
                    LJDtOperationParam param = changeParams[i];
                    if (param is LJDtPlayer.OPHeroImproveStarNotice)
                    {
                        LJDtPlayer.OPHeroImproveStarNotice hisn = param as LJDtPlayer.OPHeroImproveStarNotice;
                        // Growth before and after, plus the change in totals, go into
                        // UpgradeStarProperty for the star upgrade display. For example,
                        // StrengthTotal 150 becoming 170 gives ChangeStr 20.
                        LJUIDataUpgrade.Instance.UpgradeStarProperty.BeforeGrowStr = hisn.OldHero.StrengthGrow;
                        LJUIDataUpgrade.Instance.UpgradeStarProperty.BeforeGrowInt = hisn.OldHero.IntelligenceGrow;
                        LJUIDataUpgrade.Instance.UpgradeStarProperty.BeforeGrowAgi = hisn.OldHero.AgilityGrow;
                        LJUIDataUpgrade.Instance.UpgradeStarProperty.AfterGrowStr = hisn.NewHero.StrengthGrow;
                        LJUIDataUpgrade.Instance.UpgradeStarProperty.AfterGrowInt = hisn.NewHero.IntelligenceGrow;
                        LJUIDataUpgrade.Instance.UpgradeStarProperty.AfterGrowAgi = hisn.NewHero.AgilityGrow;
                        LJUIDataUpgrade.Instance.UpgradeStarProperty.ChangeStr = hisn.NewHero.StrengthTotal - hisn.OldHero.StrengthTotal;
                        LJUIDataUpgrade.Instance.UpgradeStarProperty.ChangeInt = hisn.NewHero.IntelligenceTotal - hisn.OldHero.IntelligenceTotal;
                        LJUIDataUpgrade.Instance.UpgradeStarProperty.ChangeAgi = hisn.NewHero.AgilityTotal - hisn.OldHero.AgilityTotal;
                        // isHeroStarUp is true only while ShowUI and UpdateHeroInfo run, so the
                        // panel can tell that this redraw follows a star upgrade. It is cleared
                        // straight afterwards.
                        LJUIDataHero.Instance.isHeroStarUp = true;
                        LJUIDataHero.Instance.heroInfo = hisn.NewHero;
                        ShowUI();
                        UpdateHeroInfo();
                        RefreshDataHeroList(hisn.NewHero);
                        LJUIDataHero.Instance.isHeroStarUp = false;
                    }
                    else if (param is LJDtPlayer.OPHeroImproveQualityNotice)
                    {
                        LJDtPlayer.OPHeroImproveQualityNotice himq = param as LJDtPlayer.OPHeroImproveQualityNotice;
                        // Health and fight power before and after are truncated to int for the
                        // quality upgrade display.
                        LJUIDataUpgrade.Instance.UpgradeQualityProperty.BeforeHp = (int)himq.OldHero.HealthTotal;
                        LJUIDataUpgrade.Instance.UpgradeQualityProperty.BeforeFightPower = (int)himq.OldHero.FightPower;
                        LJUIDataUpgrade.Instance.UpgradeQualityProperty.AfterHp = (int)himq.NewHero.HealthTotal;
                        LJUIDataUpgrade.Instance.UpgradeQualityProperty.AfterFightPower = (int)himq.NewHero.FightPower;
                        // Must run while both the old and the new skill maps are at hand, to find
                        // the skill the upgrade unlocked and the next one to come.
                        CheckHasNewSkill(himq.OldHero, himq.NewHero);
                        LJUIDataHero.Instance.isHeroUpGrade = true;
                        LJUIDataHero.Instance.heroInfo = himq.NewHero;
                        // The new hero keeps the old StarPiece. The three exclusive-equipment
                        // fields are copied over from OldHero further down.
                        LJUIDataHero.Instance.heroInfo.StarPiece = himq.OldHero.StarPiece;
                        // Runs only when the old hero has no exclusive equipment quality, the
                        // plunder function is open for its quality, and the hero table lists
                        // exclusives. It then takes the first entry whose id list has at least two
                        // items: the key becomes the quality and the second id the equipment. This
                        // changes OldHero, and the values are then copied to the new hero.
                        if (himq.OldHero.EquipmentQuality==LJEquipmentEnum.None && OpenPlunderFunction((byte)himq.OldHero.Quality) && himq.OldHero.Tab != null && himq.OldHero.Tab.ExclusiveEquipment != null)
                        {
                            foreach (KeyValuePair<int, List<int>> pair in himq.OldHero.Tab.ExclusiveEquipment)
                            {
                                if (pair.Value != null && pair.Value.Count > 1)
                                {
                                    himq.OldHero.EquipmentQuality = (LJEquipmentEnum)pair.Key;
                                    himq.OldHero.ExclusiveEquipID = pair.Value[1];
                                    break;
                                }
                            }
                        }
                        LJUIDataHero.Instance.heroInfo.EquipmentQuality = himq.OldHero.EquipmentQuality;
                        LJUIDataHero.Instance.heroInfo.ExclusiveEquipID = himq.OldHero.ExclusiveEquipID;
                        LJUIDataHero.Instance.heroInfo.EngraveLevel = himq.OldHero.EngraveLevel;
                        UpdateHeroInfo();
                        RefreshDataHeroList(himq.NewHero);
                        LJUIDataHero.Instance.isHeroUpGrade = false;
                    }
                    else if (param is LJDtPlayer.OPPutOnEquipNotice)//穿装备
                    {
                        LJDtPlayer.OPPutOnEquipNotice peqn = (LJDtPlayer.OPPutOnEquipNotice)param;
                        LJUIDataHero.Instance.heroInfo = peqn.NewHero;
                        LJUIDataHero.Instance.heroInfo.StarPiece = peqn.OldHero.StarPiece;
                        LJUIDataHero.Instance.heroInfo.EquipmentQuality = peqn.OldHero.EquipmentQuality;
                        LJUIDataHero.Instance.heroInfo.ExclusiveEquipID = peqn.OldHero.ExclusiveEquipID;
                        LJUIDataHero.Instance.heroInfo.EngraveLevel = peqn.OldHero.EngraveLevel;
                        // The hint duration is set before ShowEquipHint. A shortcut notice uses
                        // 0.2 instead of this 0.4.
                        heroPanel.hintShowTime = 0.4f;
                        // isEquipChange is true only while this notice's redraw runs, and it is
                        // cleared after the list refresh.
                        LJUIDataHero.Instance.isEquipChange = true;
                        heroPanel.ShowEquipHint();
                        UpdateHeroInfo();
                        RefreshDataHeroList(peqn.NewHero);
                        LJUIDataHero.Instance.isEquipChange = false;
                    }
                    else if (param is LJDtPlayerMe.OPBagChangeNotice)//背包信息改变
                    {
                        // Bag changes can alter equipment states and compose options, so the whole
                        // view is rebuilt without changing the hero.
                        UpdateHeroInfo();
                    }
                    else if (param is LJDtPlayer.OPEquipStrengthNotice)//强化
                    {
                        LJDtPlayer.OPEquipStrengthNotice esn = param as LJDtPlayer.OPEquipStrengthNotice;
                        LJUIDataHero.Instance.heroInfo = esn.NewHero;
                        // Selects again the equipment at the position already held in
                        // LJUIDataEquip, so that field must have been set (in OnEquipBtnClick)
                        // before a strengthen notice arrives.
                        LJUIDataEquip.Instance.equip = esn.NewHero.Eqipments[LJUIDataEquip.Instance.equip.Position];
                        UpdateHeroInfo();
                        RefreshDataHeroList(esn.NewHero);
                    }
                    else if (param is LJDtPlayerMe.OPSkillLevelUpNotice)
                    {
                        // After a skill level-up, the points and skill slots are refreshed, and
                        // the skill hint and the add-skill sound flag surround one more ShowUI.
                        // The sound flag is cleared right after that draw.
                        LJDtPlayerMe.OPSkillLevelUpNotice susn = param as LJDtPlayerMe.OPSkillLevelUpNotice;
                        LJUIDataHero.Instance.heroInfo = susn.NewHero;
                        LJUIDataHero.Instance.heroInfo.StarPiece = susn.OldHero.StarPiece;
                        LJUIDataHero.Instance.heroInfo.EquipmentQuality = susn.OldHero.EquipmentQuality;
                        LJUIDataHero.Instance.heroInfo.ExclusiveEquipID = susn.OldHero.ExclusiveEquipID;
                        LJUIDataHero.Instance.heroInfo.EngraveLevel = susn.OldHero.EngraveLevel;
                        // UpdateHeroInfo below calls these two again. The explicit calls come
                        // first so the state is current before the full refresh.
                        UpdateSkillPoint();
                        UpdateHeroSkill();
                        UpdateHeroInfo();
                        heroPanel.ShowSkillHint();
                        RefreshDataHeroList(susn.NewHero);
                        LJUIDataHero.Instance.isPlayAddSkillSound = true;
                        ShowUI();
                        LJUIDataHero.Instance.isPlayAddSkillSound = false;
                    }
                    else if (param is LJDtPlayerMe.OPBuySkillPointRes)
                    {
                        UpdateSkillPoint();
                        ShowUI();
                    }
                    else if (param is LJDtPlayerMe.OPEquipShortCutNotice)
                    {
                        // Each slot of the new hero is compared with the same position on the
                        // current hero, before heroInfo is replaced on the lines further down. A
                        // hint is shown for each slot that changed into Equiped. For example, a
                        // slot going from NoEquip to Equiped shows a hint, while one already
                        // Equiped shows none.
                        LJDtPlayerMe.OPEquipShortCutNotice esn = (LJDtPlayerMe.OPEquipShortCutNotice)param;
                        heroPanel.hintShowTime = 0.2f;
                        LJUIDataHero.Instance.isEquipChange = true;
                        foreach (KeyValuePair<EquipPosEnum, LJDtEquipment> item in esn.NewHero.Eqipments)
                        {
                            bool canShow = false;
                            foreach (KeyValuePair<EquipPosEnum, LJDtEquipment> equip in LJUIDataHero.Instance.heroInfo.Eqipments)
                            {
                                if (item.Value.Position == equip.Value.Position)
                                {
                                    if (item.Value.EquipState == EquipStateEnum.Equiped && equip.Value.EquipState != EquipStateEnum.Equiped)
                                    {
                                        canShow = true;
                                    }
                                }
                            }

                            if (canShow)
                            {
                                // Each hinted slot overwrites LJUIDataEquip.equip, so when several
                                // slots change it ends up holding the last one.
                                LJUIDataEquip.Instance.equip = item.Value;
                                heroPanel.ShowEquipHint();
                            }
                        }
                        LJUIDataHero.Instance.heroInfo = esn.NewHero;
                        LJUIDataHero.Instance.heroInfo.StarPiece = esn.OldHero.StarPiece;
                        LJUIDataHero.Instance.heroInfo.EquipmentQuality = esn.OldHero.EquipmentQuality;
                        LJUIDataHero.Instance.heroInfo.ExclusiveEquipID = esn.OldHero.ExclusiveEquipID;
                        LJUIDataHero.Instance.heroInfo.EngraveLevel = esn.OldHero.EngraveLevel;
                        UpdateHeroInfo();
                        RefreshDataHeroList(esn.NewHero);
                        LJUIDataHero.Instance.isEquipChange = false;
                    }
                    else if (param is LJDtPlayer.OPHeroExpChangeRes)
                    {
                        // Hero experience changes are skipped here, with no redraw.
                        continue;
                    }
                    else if (param is LJDtPlayer.OpMoney)
                    {
                        UpdateSkillPoint();
                        UpdateHeroSkill();
                        ShowUI();
                    }
                    else if (param is LJDtPlayerMe.OPSkillPointUpNotice)
                    {
                        UpdateSkillPoint();
                        ShowUI();
                    }
                    else if (param is LJDtPlayer.OPHeroImproveStarPieceNotice)
                    {
                        LJDtPlayer.OPHeroImproveStarPieceNotice hispn = param as LJDtPlayer.OPHeroImproveStarPieceNotice;
                        LJUIDataUpgrade.Instance.UpgradeStarProperty.BeforeGrowStr = hispn.OldHero.StrengthGrow;
                        LJUIDataUpgrade.Instance.UpgradeStarProperty.BeforeGrowInt = hispn.OldHero.IntelligenceGrow;
                        LJUIDataUpgrade.Instance.UpgradeStarProperty.BeforeGrowAgi = hispn.OldHero.AgilityGrow;
                        LJUIDataUpgrade.Instance.UpgradeStarProperty.AfterGrowStr = hispn.NewHero.StrengthGrow;
                        LJUIDataUpgrade.Instance.UpgradeStarProperty.AfterGrowInt = hispn.NewHero.IntelligenceGrow;
                        LJUIDataUpgrade.Instance.UpgradeStarProperty.AfterGrowAgi = hispn.NewHero.AgilityGrow;
                        LJUIDataUpgrade.Instance.UpgradeStarProperty.ChangeStr = hispn.NewHero.StrengthTotal - hispn.OldHero.StrengthTotal;
                        LJUIDataUpgrade.Instance.UpgradeStarProperty.ChangeInt = hispn.NewHero.IntelligenceTotal - hispn.OldHero.IntelligenceTotal;
                        LJUIDataUpgrade.Instance.UpgradeStarProperty.ChangeAgi = hispn.NewHero.AgilityTotal - hispn.OldHero.AgilityTotal;
                        // A rise in stars is handled like a star upgrade. Otherwise only the piece
                        // progress is animated through ShowStarPiece with the new star and piece
                        // count.
                        if (hispn.OldHero.Star < hispn.NewHero.Star)
                        {
                            LJUIDataHero.Instance.isHeroStarUp = true;
                        }
                        else
                        {
                            heroPanel.ShowStarPiece(hispn.NewHero.Star, hispn.NewHero.StarPiece);
                        }
                        LJUIDataHero.Instance.heroInfo = hispn.NewHero;
                        ShowUI();
                        UpdateHeroInfo();
                        RefreshDataHeroList(hispn.NewHero);
                        // The flag is cleared only in the case where it was set above.
                        if (hispn.OldHero.Star < hispn.NewHero.Star)
                        {
                            LJUIDataHero.Instance.isHeroStarUp = false;
                        }
                    }
                    else if(param is LJDtPlayerMe.OPExclusiveUpStarNotice)
                    {
                        LJDtPlayerMe.OPExclusiveUpStarNotice eusn = param as LJDtPlayerMe.OPExclusiveUpStarNotice;
                        // The new rank is also written into the player record's copy of the hero,
                        // looked up by HeroID, before NewHero is shown.
                        LJDtHero hero = playerMe.GetHero(eusn.HeroID);
                        hero.EngraveLevel = eusn.StrengthRank;
                        LJUIDataHero.Instance.heroInfo = eusn.NewHero;
                        ShowUI();
                        UpdateHeroInfo();
                        RefreshDataHeroList(eusn.NewHero);
                    }
                    else if (param is LJDtPlayerMe.OPExclusiveImproveNotice)
                    {
                        LJDtPlayerMe.OPExclusiveImproveNotice eimn = param as LJDtPlayerMe.OPExclusiveImproveNotice;
                        // The same pattern for exclusive quality: the player record's hero gets
                        // EquipEnum, then NewHero is displayed and the list is patched.
                        LJDtHero hero = playerMe.GetHero(eimn.HeroID);
                        hero.EquipmentQuality = eimn.EquipEnum;
                        LJUIDataHero.Instance.heroInfo = eimn.NewHero;
                        ShowUI();
                        UpdateHeroInfo();
                        RefreshDataHeroList(eimn.NewHero);
                    }
                }
            }
        }

        /// <summary>
        /// True only when function-open row 18 exists, the player level reaches its OpenLevel, and
        /// the given quality reaches EffectQuality from the game master table.
        /// </summary>
        private bool OpenPlunderFunction(int Quality)
        {
            LJDtFunctionOpenTab functab = funCfg.GetTab(18) as LJDtFunctionOpenTab;
            if (functab == null)
            {
                return false;
            }

            if (playerMe.Level < functab.OpenLevel || Quality < LJUIUtils.Instance.GetGameMasterTab().EffectQuality)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reaching max quality or max star forces the matching can-upgrade flag to false without
        /// testing the other conditions. It ends by pushing LJUIDataUpgrade to the panel, so the
        /// upgrade buttons follow the current hero.
        /// </summary>
        private void CheckUpgrade()
        {
            LJUIDataUpgrade.Instance.UpgradeQualityProperty.IsMaxQuality = CheckUpgradeQualityIsMax();
            LJUIDataUpgrade.Instance.UpgradeQualityProperty.Quality = (byte)LJUIDataHero.Instance.heroInfo.Quality;
            if (LJUIDataUpgrade.Instance.UpgradeQualityProperty.IsMaxQuality)
            {
                LJUIDataUpgrade.Instance.UpgradeQualityProperty.IsCanUpgradeQuality = false;
            }
            else
            {
                LJUIDataUpgrade.Instance.UpgradeQualityProperty.IsCanUpgradeQuality = CheckUpgradeQualityIsOpen();
            }

            LJUIDataUpgrade.Instance.UpgradeStarProperty.IsMaxStar = CheckUpgradeStarIsMax();
            if (LJUIDataUpgrade.Instance.UpgradeStarProperty.IsMaxStar)
            {
                LJUIDataUpgrade.Instance.UpgradeStarProperty.IsCanUpgradeStar = false;
            }
            else
            {
                LJUIDataUpgrade.Instance.UpgradeStarProperty.IsCanUpgradeStar = CheckUpgradeStarIsOpen();
            }
            heroPanel.SetData(LJUIDataUpgrade.Instance);
        }

        /// <summary>
        /// The star limit is fixed at 5 here. For example, Star 4 gives false and Star 5 gives
        /// true.
        /// </summary>
        private bool CheckUpgradeStarIsMax()
        {
            int curStar = 5;
            int star = (byte)LJUIDataHero.Instance.heroInfo.Star;
            return star == curStar;
        }

        /// <summary>
        /// Star upgrade is open exactly when the fragment condition holds; nothing else is checked.
        /// </summary>
        private bool CheckUpgradeStarIsOpen()
        {
            if (CheckUpgradeStarStoneCondition() == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True when the current fragments reach the total needed. For example, 30 of 50 gives
        /// false and 50 of 50 gives true.
        /// </summary>
        private bool CheckUpgradeStarStoneCondition()
        {
            ushort CurFragmentCount = LJUIDataHero.Instance.heroInfo.CurFragmentCount;
            ushort TotalFragmentCount = LJUIDataHero.Instance.heroInfo.TotalFragmentCount;
            if (CurFragmentCount < TotalFragmentCount)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compares the fragments held with the StarCost of the number-setting row for the current
        /// star.
        /// </summary>
        private bool CheckStarPieceIsEnough()
        {
            LJDtHero heroInfo = LJUIDataHero.Instance.heroInfo;
            LJDtPNumberSettingTab numberTab = LJUIUtils.Instance.GetNumberSettingTab((byte)heroInfo.Star);
            if (heroInfo.CurFragmentCount < numberTab.StarCost)
                return false;
            return true;
        }

        /// <summary>
        /// The gold cost is HeroGold from the number-setting row for the next star, so star 3 reads
        /// row 4. If that row is missing, nothing happens. With too little gold it offers the
        /// exchange dialog when that function is open, and otherwise shows error 3. With enough
        /// gold it asks for confirmation, and OnCallBackDialogMoney sends the operation.
        /// </summary>
        private void ShowUpgradeStarPanel()
        {
            int star =(byte) LJUIDataHero.Instance.heroInfo.Star;
            int nextStar = star + 1;
            LJDtPNumberSettingTab numTab = numberCfg.GetTab(nextStar) as LJDtPNumberSettingTab;
            if (numTab == null)
            {
                return;
            }
            int curMoney = playerMe.Gold;
            int needMoney = numTab.HeroGold;
            if (curMoney < needMoney)
            {
                if (LJHelperCheckOpen.Instance.CheckIsOpenJustRet(LJFunTypeEnum.ExchangeGold))
                {
                    string message = LJUIUtils.Instance.GetString("needMoneyToUpgreadStar", needMoney.ToString());
                    string ok = LJUIUtils.Instance.GetString("Yes");
                    string cancel = LJUIUtils.Instance.GetString("No");
                    LJUIUtils.Instance.ShowUIDialog(message, ok, cancel, DialogStyle.OK_CLOSE, OnCallBackDialogNeedMoney, false);
                }
                else
                {
                    LJUIUtils.Instance.ShowUIErrorInfo(3, string.Empty);
                }
                return;
            }
            string spendMoney = LJUIUtils.Instance.GetString("spendMoneyToUpgreadStar", needMoney.ToString());
            string strOk = LJUIUtils.Instance.GetString("Yes");
            string strCancel = LJUIUtils.Instance.GetString("No");
            LJUIUtils.Instance.ShowUIDialog(spendMoney, strOk, strCancel, DialogStyle.OK_CLOSE, OnCallBackDialogMoney, false);
        }

        /// <summary>
        /// On Ok it sends OPHeroImproveStar for the current hero id. The result arrives as
        /// OPHeroImproveStarNotice in OnDataChange.
        /// </summary>
        void OnCallBackDialogMoney(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                ushort heroId = LJUIDataHero.Instance.heroInfo.Id;
                LJDtPlayer.OPHeroImproveStar param = new LJDtPlayer.OPHeroImproveStar();
                param.HeroId = heroId;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation((byte)LJDataGlobal.IdDtPlayerMe, param));
            }
        }

        /// <summary>
        /// On Ok it opens the buy dialog and passes the dialog data object as its argument.
        /// </summary>
        void OnCallBackDialogNeedMoney(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                LJMsgUIShow.MsgArg args = new LJMsgUIShow.MsgArg();
                args.IsModel = true;
                args.IsCloseAuto = false;
                args.obj = LJUIDataDialog.Instance;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow((byte)LJUIGlobal.IdBuyDialog, args));
            }
        }

        /// <summary>
        /// The maximum quality comes from the game master table's HeroMaxQuality, compared with the
        /// hero's quality as a byte.
        /// </summary>
        private bool CheckUpgradeQualityIsMax()
        {
            int level = (byte)LJUIDataHero.Instance.heroInfo.Quality;
            int curLevel = LJUIUtils.Instance.GetGameMasterTab().HeroMaxQuality;
            return level == curLevel;
        }

        /// <summary>
        /// Quality upgrade needs both the level and the full-equipment conditions. The level
        /// condition is tested first.
        /// </summary>
        private bool CheckUpgradeQualityIsOpen()
        {
            if (CheckUpgradeQualityLevelCondition() == false)
            {
                return false;
            }
            if (CheckUpgradeQualityEquipCondition() == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Hero level against the level that the next quality requires. For example, level 40 with
        /// a requirement of 45 gives false.
        /// </summary>
        private bool CheckUpgradeQualityLevelCondition()
        {
            ushort roleLevel = LJUIDataHero.Instance.heroInfo.Level;
            int curLevel = GetUpgradeQualityLimitLevel();
            if (roleLevel < curLevel)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Every slot must be Equiped. A single slot in any other state gives false, and a hero
        /// with no slots counts as fully equipped.
        /// </summary>
        private bool CheckUpgradeQualityEquipCondition()
        {
            foreach (KeyValuePair<EquipPosEnum, LJDtEquipment> iter in LJUIDataHero.Instance.heroInfo.Eqipments)
            {
                if (iter.Value.EquipState != EquipStateEnum.Equiped)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Fills LJUIDataUpgrade.returnItems from the current equipment before OPHeroImproveQuality
        /// is sent, while heroInfo still holds the equipment from before the upgrade.
        /// </summary>
        private void ShowUpgradeQualityPanel()
        {
            CheckAttachMagicReturn();
            ushort heroId = LJUIDataHero.Instance.heroInfo.Id;
            LJDtPlayer.OPHeroImproveQuality param = new LJDtPlayer.OPHeroImproveQuality();
            param.HeroId = heroId;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation((byte)LJDataGlobal.IdDtPlayerMe, param));
        }

        /// <summary>
        /// Result list of CheckAttachMagicReturn, kept as a field. A new list is created whenever
        /// there is experience to return.
        /// </summary>
        List<AttachMagicReturnItemInfo> items = null;

        /// <summary>
        /// Adds up CurMagicExp of equipped items whose table quality is above 1, then turns that
        /// total into EnhanceItem items greedily, largest experience value first. For example, 250
        /// experience with items worth 100 and 30 gives 2 of the first and 1 of the second, and the
        /// remaining 20 is dropped.
        /// </summary>
        private void CheckAttachMagicReturn()
        {
            LJDtHero heroInfo = LJUIDataHero.Instance.heroInfo;
            int returnExp = 0;
            // Cleared first, so with no experience to return the upgrade data holds null rather
            // than an older list.
            LJUIDataUpgrade.Instance.returnItems = null;
            foreach (KeyValuePair<EquipPosEnum, LJDtEquipment> iter in heroInfo.Eqipments)
            {
                if (iter.Value.EquipState == EquipStateEnum.Equiped && iter.Value.Tab.Quality > 1)
                {
                    returnExp += iter.Value.CurMagicExp;
                }
            }

            if (returnExp > 0)
            {
                Dictionary<int, int> returnItems = LJUIUtils.Instance.GetGameMasterTab().EnhanceItem;
                items = new List<AttachMagicReturnItemInfo>();
                List<AttachMagicExpInfo> attachMagicExpInfos = new List<AttachMagicExpInfo>();
                foreach (KeyValuePair<int, int> item in returnItems)
                {
                    AttachMagicExpInfo info = new AttachMagicExpInfo();
                    info.ItemId = item.Key;
                    info.Exp = item.Value;
                    attachMagicExpInfos.Add(info);
                }
                attachMagicExpInfos.Sort(CompareAttachMagicExpInfo);
                int tatolExp = returnExp;
                foreach (var item in attachMagicExpInfos)
                {
                    // The quotient is how many of this item fit, and the remainder is carried on
                    // to the next, smaller item.
                    int count = tatolExp / item.Exp;
                    int tempExp = tatolExp % item.Exp;
                    if (count >= 1)
                    {
                        AttachMagicReturnItemInfo rI = new AttachMagicReturnItemInfo();
                        rI.ItemID = item.ItemId;
                        rI.Num = count;
                        rI.ItemType = LJItemTypeEnum.MagicAdd;
                        items.Add(rI);
                    }
                    tatolExp = tempExp;
                }
                LJUIDataUpgrade.Instance.returnItems = items;
            }
        }

        /// <summary>
        /// Sorts by experience from high to low, which drives the greedy split. Equal values
        /// compare as 0, and List.Sort does not keep their original order.
        /// </summary>
        private int CompareAttachMagicExpInfo(AttachMagicExpInfo info1, AttachMagicExpInfo info2)
        {
            if (info1.Exp > info2.Exp)
            {
                return -1;
            }
            else if (info1.Exp < info2.Exp)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// The required hero level for the next quality comes from the hero table's QualityLevel
        /// map, keyed by the current quality plus 1. For example, quality 2 reads key 3.
        /// </summary>
        private int GetUpgradeQualityLimitLevel()
        {
            byte nextQuality = (byte)((byte)LJUIDataHero.Instance.heroInfo.Quality + 1);
            ushort heroLevel = 65535;
            LJUIDataHero.Instance.heroInfo.Tab.QualityLevel.TryGetValue(nextQuality, out heroLevel);
            return heroLevel;
        }

        /// <summary>
        /// NewSkill is set to the first skill of the new hero whose id is not found among the old
        /// hero's skills; if there is none, it is not touched. NextSkill is the table default for
        /// the first of Skill1 or Skill2 not yet learned, otherwise for Skill3, and it is set only
        /// when skillCfg has that row.
        /// </summary>
        private void CheckHasNewSkill(LJDtHero oldHero, LJDtHero newHero)
        {
            foreach (KeyValuePair<SkillTypeEnum, LJDtSkill> newIter in newHero.Skills)
            {
                bool isNew = true;
                int buildId = newIter.Value.Id;
                foreach (KeyValuePair<SkillTypeEnum, LJDtSkill> oldIter in oldHero.Skills)
                {
                    int skillId = oldIter.Value.Id;
                    if (skillId == buildId)
                    {
                        isNew = false;
                        break;
                    }
                }
                if (isNew)
                {
                    LJUIDataUpgrade.Instance.UpgradeQualityProperty.NewSkill = newIter.Value.Tab;
                    break;
                }
            }
            if (newHero.Skills.ContainsKey(SkillTypeEnum.Skill1) == false)
            {
                LJDtSkillTab tab = skillCfg.GetTab(newHero.Tab.GetSkillByType(3, 1)) as LJDtSkillTab;
                if (tab != null)
                {
                    LJUIDataUpgrade.Instance.UpgradeQualityProperty.NextSkill = tab;
                }
            }
            else if (newHero.Skills.ContainsKey(SkillTypeEnum.Skill2) == false)
            {
                LJDtSkillTab tab = skillCfg.GetTab(newHero.Tab.GetSkillByType(4, 1)) as LJDtSkillTab;
                if (tab != null)
                {
                    LJUIDataUpgrade.Instance.UpgradeQualityProperty.NextSkill = tab;
                }
            }
            else
            {
                LJDtSkillTab tab = skillCfg.GetTab(newHero.Tab.GetSkillByType(5, 1)) as LJDtSkillTab;
                if (tab != null)
                {
                    LJUIDataUpgrade.Instance.UpgradeQualityProperty.NextSkill = tab;
                }
            }
        }

        /// <summary>
        /// With no skill points it falls through to the buy flow. Otherwise it compares the cost at
        /// the current level with gold: too little gold shows the gold dialog, enough sends
        /// OPSkillLevelUp with the slot cast to LJSkillTypeEnum. A slot the hero has not learned
        /// does nothing.
        /// </summary>
        private void OnSkillLevelUp()
        {
            if (playerMe.SkillPoint <= 0)
            {
                OnSkillBuyBtnClick();
                return;
            }
            SkillTypeEnum type = LJUIDataHero.Instance.LevelUpSkillType;
            Dictionary<SkillTypeEnum, LJDtSkill> skills = LJUIDataHero.Instance.heroInfo.Skills;
            LJDtSkill skill = null;
            if (skills.TryGetValue(type, out skill))
            {
                if (GetSkillCost(type, skill.Level) > playerMe.Gold)
                {
                    LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("GoldLack"), LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, OnCallBackDialogLackGold, false);
                    return;
                }
                LJDtPlayerMe.OPSkillLevelUp param = new LJDtPlayerMe.OPSkillLevelUp();
                param.HeroId = LJUIDataHero.Instance.heroInfo.Id;
                param.SkillType = (LJSkillTypeEnum)type;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation((byte)LJDataGlobal.IdDtPlayerMe, param));
            }
        }

        /// <summary>
        /// Opens the buy dialog only when the answer is Ok and the gold exchange function passes
        /// CheckIsOpen.
        /// </summary>
        private void OnCallBackDialogLackGold(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok && LJHelperCheckOpen.Instance.CheckIsOpen(LJFunTypeEnum.ExchangeGold, true))
            {
                LJMsgUIShow.MsgArg args = new LJMsgUIShow.MsgArg();
                args.IsModel = true;
                args.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow((byte)LJUIGlobal.IdBuyDialog, args));
            }
        }

        /// <summary>
        /// The arrows step through the player's heroes; the screen opens on the hero chosen
        /// before (handbook, activity, the last one shown), else on the first.
        /// </summary>
        private void SetHeroList()
        {
            // Uses the player record's hero list for both the summon list and the category list.
            LJUIDataHeroList list = LJUIDataHeroList.Instance;
            list.summonheros = playerMe.Heros;
            list.cateSummonHeros = playerMe.Heros;
            LJDtHero shown = LJUIDataHero.Instance.heroInfo;
            // The shown hero is matched by id rather than by reference, since the stored object
            // may be older. For example, with heroes [7, 12, 30] and hero 12 shown the index is 1.
            // With no shown hero, or one not in the list, the index is 0.
            int index = shown != null ? list.summonheros.FindIndex(h => h.Id == shown.Id) : -1;
            list.clickIndex = index < 0 ? 0 : index;
            // With an empty list the index is still set to 0, but heroInfo is left as it was.
            if (list.summonheros.Count > 0)
            {
                LJUIDataHero.Instance.heroInfo = list.summonheros[list.clickIndex];
            }
        }

        /// <summary>
        /// Replaces the first entry with the same id in the summon list and then in the category
        /// list, so the arrows and lists show the updated hero. A list without a match is left
        /// unchanged.
        /// </summary>
        private void RefreshDataHeroList(LJDtHero newHero)
        {
            int tID = newHero.Id;
            for (int i = 0; i < LJUIDataHeroList.Instance.summonheros.Count; i++)
            {
                if (tID == LJUIDataHeroList.Instance.summonheros[i].Id)
                {
                    LJUIDataHeroList.Instance.summonheros[i] = newHero;
                    break;
                }
            }

            for (int j = 0; j < LJUIDataHeroList.Instance.cateSummonHeros.Count; j++)
            {
                if (tID == LJUIDataHeroList.Instance.cateSummonHeros[j].Id)
                {
                    LJUIDataHeroList.Instance.cateSummonHeros[j] = newHero;
                    break;
                }
            }
        }

        /// <summary>
        /// Tells the guide manager about the shortcut first, then sends OPEquipShortCut for the
        /// current hero. The result comes back as OPEquipShortCutNotice.
        /// </summary>
        private void OnShortCutClick()
        {
            Singleton<LJGuideEventManager>.GetSingleton.OnShortCut();
            LJDtPlayerMe.OPEquipShortCut param = new LJDtPlayerMe.OPEquipShortCut();
            param.HeroId = LJUIDataHero.Instance.heroInfo.Id;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation((byte)LJDataGlobal.IdDtPlayerMe, param));
        }

        /// <summary>
        /// Sets the help topic on the hero data before opening the help panel, which reads it from
        /// there.
        /// </summary>
        private void OnHelp()
        {
            LJUIDataHero.Instance.Help = HelpType.HeroSummon;
            LJUIUtils.Instance.ShowPanel((byte)LJUIGlobal.IdHelp, true, true, true);
        }

        /// <summary>
        /// Sends OPHeroImproveStarPiece for the current hero with no confirmation. The result
        /// arrives as OPHeroImproveStarPieceNotice.
        /// </summary>
        private void OnImproveStarPieceClick()
        {
            ushort heroId = LJUIDataHero.Instance.heroInfo.Id;
            LJDtPlayer.OPHeroImproveStarPiece param = new LJDtPlayer.OPHeroImproveStarPiece();
            param.HeroId = heroId;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation((byte)LJDataGlobal.IdDtPlayerMe, param));
        }


        uint mergetTotalMoney = 0;
        /// <summary>
        /// Sets isShowShortCut from the compose search. When nothing can be equipped or crafted,
        /// the guide manager is also told to close its shortcut step.
        /// </summary>
        void CheckShortCutAvaliable()
        {
            bool isAvaliableEquip = true;
            mergetTotalMoney = 0;
            LJUIDataHero.Instance.isShowShortCut = false;
            isAvaliableEquip = CheckEquipAvalibleForShortCut();
            if (isAvaliableEquip == true)
            {
                LJUIDataHero.Instance.isShowShortCut = true;
            }
            if (isAvaliableEquip == false)
            {
                Singleton<LJGuideEventManager>.GetSingleton.OnCloseShortCut();
            }
        }

        /// <summary>
        /// 合成判断
        /// </summary>
        /// <returns>true:有可以换上的，或者是有装备可以合成装备就有东西可以穿上</returns>
        bool CheckEquipAvalibleForShortCut()
        {
            // Any slot in CanEquip returns true at once. CanCreate slots are collected and checked
            // in order. searchItem keeps the material tree of the first one whose search succeeds
            // and is cleared after each failure, and ProcessConflict then decides from that tree.
            searchItem.Clear();
            List<int> checkEquipIds = new List<int>();
            foreach (KeyValuePair<EquipPosEnum, LJDtEquipment> iter in LJUIDataHero.Instance.heroInfo.Eqipments)
            {
                LJDtEquipment equip = iter.Value;
                if (equip.EquipState == EquipStateEnum.NoEquip || equip.EquipState == EquipStateEnum.ShouldEquip)
                {
                    continue;
                }
                else if (equip.EquipState == EquipStateEnum.CanEquip)
                {
                    return true;
                }
                else if (equip.EquipState == EquipStateEnum.CanCreate)
                {
                    checkEquipIds.Add(equip.Id);
                }
            }

            // Stops at the first compose search that succeeds. Candidates after it are counted in
            // ProcessConflict but not searched.
            for (int i = 0; i < checkEquipIds.Count; ++i)
            {
                int curId = checkEquipIds[i];
                bool isOk = CheckItemComposeInfo(curId);
                if (isOk == false)
                {
                    searchItem.Clear();
                    continue;
                }
                else
                {
                    break;
                }
            }
            return ProcessConflict(checkEquipIds, searchItem);
        }

        /// <summary>
        /// One node of a compose search. Id is the item and RootId the equipment the search started
        /// from. NeedCount is how many are needed in total. ConflictCount goes up when a path with
        /// a different RootId reuses the same material.
        /// </summary>
        class EquipMergeInfo
        {
            public int Id
            {
                get;
                set;
            }
            public int NeedCount
            {
                get;
                set;
            }
            public LJItemTypeEnum ItemType
            {
                get;
                set;
            }
            public int RootId
            {
                get;
                set;
            }
            public int ConflictCount
            {
                get;
                set;
            }
        }

        class ConflictItem
        {
            public int ItemId
            {
                get;
                set;
            }
            public int EquipId
            {
                get;
                set;
            }

            public int NeddCount
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Maps a material id to its requirement. It is rebuilt from empty on each
        /// CheckEquipAvalibleForShortCut call and filled by CheckItemComposeInfo.
        /// </summary>
        private Dictionary<int, EquipMergeInfo> searchItem = new Dictionary<int, EquipMergeInfo>();
        private Dictionary<int, ConflictItem> conflictDic = new Dictionary<int, ConflictItem>();

        /// <summary>
        /// Starts from the number of craftable candidates and subtracts for each recorded material
        /// the bag cannot cover: its ConflictCount if above 1, otherwise 1. For example, 3
        /// candidates and one short material with ConflictCount 2 leaves 1, so the result is true.
        /// An empty requirement map always gives false.
        /// </summary>
        bool ProcessConflict(List<int> checkEquipIds, Dictionary<int, EquipMergeInfo> needItems)
        {
            int equipCount = checkEquipIds.Count;
            foreach (KeyValuePair<int, EquipMergeInfo> iter in needItems)
            {
                int itemId = iter.Key;
                int itemCount = GetItemCount(itemId);
                if (itemCount < iter.Value.NeedCount)
                {
                    if (iter.Value.ConflictCount > 1)
                    {
                        equipCount -= iter.Value.ConflictCount;
                    }
                    else
                    {
                        equipCount--;
                    }
                }
            }
            return equipCount > 0 && needItems.Count > 0;
        }

        /// <summary>
        /// Depth-first walk down the merge formulas, using a list as a stack. An item found in the
        /// bag is recorded instead of expanded, unless the recorded need already uses up every copy
        /// held; then its recipe is expanded as well. The result is false as soon as a recipe needs
        /// a fragment for an item not held, or a Reel with none in the bag.
        /// </summary>
        bool CheckItemComposeInfo(int itemId)
        {
            EquipMergeInfo itemInfo = new EquipMergeInfo();
            itemInfo.Id = itemId;
            itemInfo.RootId = itemId;
            // The root starts with ConflictCount 1 and NeedCount left at 0. If the equipment is
            // already in the bag, only that entry is recorded.
            itemInfo.ConflictCount = 1;
            List<EquipMergeInfo> searchStack = new List<EquipMergeInfo>();
            searchStack.Add(itemInfo);

            while (searchStack.Count != 0)
            {
                // Pops from the end of the list, so the most recently pushed sub-recipe is
                // expanded first.
                int nextIndex = searchStack.Count - 1;
                EquipMergeInfo info = searchStack[nextIndex];
                searchStack.RemoveAt(nextIndex);

                int equipCount = GetItemCount(info.Id);
                if (equipCount != 0)
                {
                    if (searchItem.ContainsKey(info.Id))
                    {
                        EquipMergeInfo equipInfo = searchItem[info.Id];
                        // Held copies still cover one more, so the need grows by 1 and this branch
                        // is not expanded.
                        if (equipInfo.NeedCount < equipCount)
                        {
                            if (equipInfo.RootId != info.RootId)
                            {
                                equipInfo.ConflictCount++;
                            }
                            equipInfo.NeedCount++;
                            continue;
                        }
                    }
                    else
                    {
                        info.ItemType = LJUIUtils.Instance.GetItemTypeById(info.Id);
                        searchItem.Add(info.Id, info);
                        continue;
                    }
                }

                // Reached when the item is not held, or when its held copies are all spoken for.
                // Its recipe ingredients are examined next.
                Dictionary<int, ushort> dic = LJUIUtils.Instance.GetItemMergeFormula(info.Id);
                foreach (KeyValuePair<int, ushort> iter in dic)
                {
                    // A fragment ingredient for an item with no copy in the bag ends the search as
                    // failed.
                    if (LJUIUtils.Instance.GetItemTypeById(iter.Key) == LJItemTypeEnum.Frag && equipCount == 0)
                    {
                        return false;
                    }
                    // A Reel ingredient with zero in the bag also fails the whole search.
                    if (LJUIUtils.Instance.GetItemTypeById(iter.Key) == LJItemTypeEnum.Reel)
                    {
                        int reelCount = GetItemCount(iter.Key);
                        if (reelCount == 0)
                        {
                            return false;
                        }
                    }
                    // An ingredient with no formula of its own is a leaf. It is recorded with the
                    // recipe amount, not pushed onto the stack.
                    Dictionary<int, ushort> formula = LJUIUtils.Instance.GetItemMergeFormula(iter.Key);
                    if (formula == null || formula.Count == 0)
                    {
                        if (searchItem.ContainsKey(iter.Key))
                        {
                            if (searchItem[iter.Key].RootId != info.RootId)
                            {
                                searchItem[iter.Key].ConflictCount++;
                            }
                            // An existing leaf adds the recipe amount. For example, two recipes
                            // needing 3 and 2 of the same material record 5.
                            searchItem[iter.Key].NeedCount += iter.Value;
                        }
                        else if(LJUIUtils.Instance.GetItemTypeById(iter.Key) == LJItemTypeEnum.Frag)
                        {
                            // A fragment leaf raises the need of the parent item by one. This
                            // branch is only reached when the parent is already recorded, because
                            // an unheld parent failed at the fragment check above.
                            searchItem[info.Id].NeedCount++;
                            if (searchItem[info.Id].RootId != info.RootId)
                            {
                                searchItem[info.Id].ConflictCount++;
                            }
                        }
                        else
                        {
                            // A new leaf is recorded under the root equipment id with the amount
                            // the recipe asks for.
                            EquipMergeInfo equipInfo = new EquipMergeInfo();
                            equipInfo.Id = iter.Key;
                            equipInfo.RootId = itemId;
                            equipInfo.ConflictCount = 1;
                            equipInfo.ItemType = LJUIUtils.Instance.GetItemTypeById(equipInfo.Id);
                            equipInfo.NeedCount = iter.Value;
                            searchItem.Add(equipInfo.Id, equipInfo);
                        }
                    }
                    else if (formula.Count != 0)
                    {
                        // Intermediate items are pushed with NeedCount 1 under the same root, to
                        // be expanded in a later pass of the loop.
                        searchStack.Add(new EquipMergeInfo() { Id = iter.Key, RootId = itemId, ConflictCount = 1, NeedCount = 1 });
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Copies the skill point state into PlayerSP: the cap from the VIP row for the player's
        /// VIP level, and the regeneration pair from game master SkillRenew[0] and [1]. The buy
        /// price is only recomputed when BuySkillPointTimes has changed since the last call.
        /// </summary>
        private void UpdateSkillPoint()
        {
            if (playerMe != null)
            {
                byte taPMaxEthos = 0;
                byte taPRecoveryDelta = 0;
                byte taPRecoveryPoint = 0;
                LJDtVipTab viptab = vipCfg.GetTab((int)playerMe.VipLevel) as LJDtVipTab;
                if (viptab != null)
                {
                    taPMaxEthos = viptab.SkillPointLimit;
                }
                LJDtGameMasterTab gmtab = gameMasterCfg.GetTab(0) as LJDtGameMasterTab;
                if (gmtab != null)
                {
                    taPRecoveryDelta = gmtab.SkillRenew[0];
                    taPRecoveryPoint = gmtab.SkillRenew[1];
                }
                if (LJUIDataHero.Instance.PlayerSP == null)
                {
                    LJUIDataHero.Instance.PlayerSP = new SkillPoint();
                }

                DateTime? taPRecoveryTime = playerMe.SkillPointRecoveryTime;
                LJUIDataHero.Instance.PlayerSP.SkillRecoveryDelta = taPRecoveryDelta;
                LJUIDataHero.Instance.PlayerSP.SkillRecoveryPoint = taPRecoveryPoint;
                LJUIDataHero.Instance.PlayerSP.LeftPoint = playerMe.SkillPoint;
                LJUIDataHero.Instance.PlayerSP.RecoveryTime = taPRecoveryTime;
                LJUIDataHero.Instance.PlayerSP.TotalPoint = taPMaxEthos;
                if (LJUIDataHero.Instance.buySkillTime != playerMe.BuySkillPointTimes)
                {
                    LJUIDataHero.Instance.buySkillTime = playerMe.BuySkillPointTimes;

                    // Scans number-setting rows from 1. Each SkillBuy string is 'threshold|cost'.
                    // It picks the row where the next purchase number (times plus 1) falls within
                    // [this threshold, next threshold). When the following row's SkillBuy is
                    // empty, the current row is the last tier. For example, with '1|10', '5|20',
                    // '10|50' and then an empty row, times 5 costs 20 and times 12 costs 50.
                    int tab = 1;
                    while (true)
                    {
                        LJDtPNumberSettingTab numberTab = numberCfg.GetTab(tab) as LJDtPNumberSettingTab;
                        string str = numberTab.SkillBuy;
                        if (str.Length == 0)
                        {
                            break;
                        }

                        string[] strs = str.Split('|');

                        int tabTime = LJStringConverter.StringToValue<int>(strs[0]);

                        LJDtPNumberSettingTab nextNumTab = numberCfg.GetTab(tab + 1) as LJDtPNumberSettingTab;
                        if (nextNumTab.SkillBuy.Length == 0)
                        {
                            LJUIDataHero.Instance.PlayerSP.buySkillTimeTab = (byte)tab;
                            // The cost is parsed as a byte and stored with the tier row number,
                            // for the buy dialog and the purchase record.
                            LJUIDataHero.Instance.PlayerSP.buySkillCost = LJStringConverter.StringToValue<byte>(strs[1]);
                            break;
                        }

                        str = nextNumTab.SkillBuy;
                        string[] nextStrs = str.Split('|');
                        int nextTabTime = LJStringConverter.StringToValue<int>(nextStrs[0]);
                        if (LJUIDataHero.Instance.buySkillTime + 1 >= tabTime && LJUIDataHero.Instance.buySkillTime + 1 < nextTabTime)
                        {
                            LJUIDataHero.Instance.PlayerSP.buySkillTimeTab = (byte)tab;
                            LJUIDataHero.Instance.PlayerSP.buySkillCost = LJStringConverter.StringToValue<byte>(strs[1]);
                            break;
                        }
                        tab++;
                    }
                }

            }
        }

        /// <summary>
        /// Pushes the whole LJUIDataHero singleton to the panel. Any data not yet refreshed is
        /// drawn as it stands.
        /// </summary>
        private void ShowUI()
        {
            heroPanel.SetData(LJUIDataHero.Instance);
        }

        /// <summary>
        /// Adds up Number over every bag stack with this item id, so stacks of 5 and 3 give 8. An
        /// item not in the bag gives 0. It reads playerMe, so the player record must be loaded.
        /// </summary>
        public int GetItemCount(int itemId)
        {
            int count = 0;
            List<LJDtBagItem> findList = playerMe.BagItems.FindAll(bagItem => bagItem.ItemId == itemId);
            if (findList != null)
            {
                foreach (LJDtBagItem item in findList)
                {
                    count += item.Number;
                }
            }
            return count;
        }
    }
}
