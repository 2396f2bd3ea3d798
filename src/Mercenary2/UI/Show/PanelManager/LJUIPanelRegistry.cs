/*
 * A lookup table, filled once by the static constructor, maps each panel id to an Entry. The Entry
 * records the panel class and the logic class, whether the back key may close the panel, and
 * whether hiding it frees it. LJUIPanelManager calls Get on a panel's first show: it loads the
 * prefab at PrefabPath, then builds the panel and its logic by reflection from the two types. It
 * calls GetIdByName to turn a panel name back into an id. Name and prefab both come from the panel
 * class name, so ids registered with the same panel class share one prefab and one name.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.UI.Logic;
using Cymevel.Mercenary2.UI.Show.Panel;

namespace Cymevel.Mercenary2.UI.Show.PanelManager
{
    /// <summary>
    /// Panel id (LJUIGlobal) → panel class, logic class and prefab. A screen joins the game by
    /// its row here; the prefab is Resources "UI/" + panel class name, and the instance under the
    /// UI root carries the panel class name.
    /// </summary>
    public static class LJUIPanelRegistry
    {
        /// <summary>
        /// One row per id, filled only by Add. The manager reads Id to hide the top panel on the
        /// back key, BackCloses in PopTopPanel, and FreedOnHide in HidePanel. Activator builds the
        /// logic with the arguments (byte id, panel), so each LogicType needs a public constructor
        /// of that shape.
        /// </summary>
        public class Entry
        {
            /// <summary>
            /// Always equal to the dictionary key under which Add stored the row. GetTop compares
            /// it with LJUIGlobal.IdUITips to pass over the tips toast.
            /// </summary>
            public int Id;
            /// <summary>
            /// Activator builds this type with the single argument (int id), as
            /// LJUIPanelVirtualFight's constructor does. A panel class without such a public
            /// constructor throws MissingMethodException only at its first show, not here.
            /// </summary>
            public Type PanelType;
            /// <summary>
            /// LJUILogic itself for a panel that needs no logic of its own.
            /// </summary>
            public Type LogicType;
            /// <summary>
            /// False for the screens the back key must not close (base screens, resident panels).
            /// </summary>
            public bool BackCloses;
            /// <summary>
            /// True for a panel that lays itself out and loads its data only as it is made
            /// (IntialValues) and undoes it in Destroy: hiding frees it, so each show makes it afresh.
            /// </summary>
            public bool FreedOnHide;

            /// <summary>
            /// Also the GameObject name of the instance under the UI root. IsPanelShow(string) and
            /// CheckPanelDepth match shown panels by it, so ids that share a panel class cannot be
            /// told apart by name. For example, IdUIHeroList and IdUIHeroInfo both answer to
            /// "LJUIPanelHero".
            /// </summary>
            public string Name
            {
                get { return PanelType.Name; }
            }

            /// <summary>
            /// Passed to Resources.Load, so the prefab must sit in a Resources folder as
            /// UI/&lt;class name&gt;. For LJUIPanelHero that is "UI/LJUIPanelHero". Two ids sharing
            /// that class load the same prefab, but each id gets its own instance, because the
            /// manager keys instances by id.
            /// </summary>
            public string PrefabPath
            {
                get { return "UI/" + PanelType.Name; }
            }
        }

        /// <summary>
        /// Written only inside the static constructor through Add and only read afterwards.
        /// </summary>
        private static readonly Dictionary<int, Entry> entries = new Dictionary<int, Entry>();

        /// <summary>
        /// Runs once, before the first Get or GetIdByName. The second argument of Add is BackCloses
        /// and the third is FreedOnHide. Only IdHeroComment and IdAllianceBattlingInfo pass true
        /// for FreedOnHide, so every other panel survives being hidden and keeps its state until
        /// ReleasePanel.
        /// </summary>
        static LJUIPanelRegistry()
        {
            // start and login
            Add<LJUIPanelLoginMain, LJUILogicLoginMain>(LJUIGlobal.IdUILoginMain, false);
            // Registered with true, so the back key may pop it. The login main screen above uses
            // false, so the back key leaves it in place when it is the top panel.
            Add<LJUIPanelLoginServer, LJUILogicServer>(LJUIGlobal.IdUILoginServer, true);
            Add<LJUIPanelLoginAccount, LJUILogicAccount>(LJUIGlobal.IdUILoginAccount, true);
            Add<LJUIPanelName, LJUILogicName>(LJUIGlobal.IdUIMainName, true);
            Add<LJUIPanelResUpdate, LJUILogicResUpdate>(LJUIGlobal.IdUIResUpdate, false);
            // resident panels
            Add<LJUIPanelDialog, LJUILogicDialog>(LJUIGlobal.IdUIDialog, true);
            // With LJUILogic as its logic, a show whose arg carries an LJUIData goes to SetData.
            // On the panel's first creation, Show sends that message back through LJGame to be
            // handled again after the panel's table queries are answered. Its false flag is moot,
            // because GetTop never returns the tips panel.
            Add<LJUIPanelTips, LJUILogic>(LJUIGlobal.IdUITips, false);
            Add<LJUIPanelTipsInfo, LJUILogicTipsInfo>(LJUIGlobal.IdUITipsInfo, true);
            Add<LJUIPanelLevelLoading, LJUILogicLevelLoading>(LJUIGlobal.IdUILevelLoading, false);
            // The resident panels in this group are flagged false, except the dialog and tips
            // info, which the back key may close.
            Add<LJUIPanelConnect, LJUILogicConnect>(LJUIGlobal.IdConnect, false);
            // screens the UI data singletons name
            Add<LJUIPanelPlunderMap, LJUILogicPlunderMap>(LJUIGlobal.IdUIPlunderMap, true);
            Add<LJUIPanelPlunderMain, LJUILogicPlunderMain>(LJUIGlobal.IdUIPlunderMain, true);
            Add<LJUIPanelAllianceMain, LJUILogicAllianceMain>(LJUIGlobal.IdUIAllianceMain, true);
            // battle
            Add<LJUIPanelFightField, LJUILogic>(LJUIGlobal.IdUIFightField, false);

            // city
            Add<LJUIPanelMain, LJUILogicMain>(LJUIGlobal.IdUIMain, false);
            // Shares the logic class with IdUIMain, but GetOrCreate builds a separate logic
            // instance for each id, so the two hold no state in common through the registry.
            Add<LJUIPanelHud, LJUILogicMain>(LJUIGlobal.IdUIHud, false);
            Add<LJUIPanelAssist, LJUILogicAssist>(LJUIGlobal.IdUIAssist, false);
            Add<LJUIPanelHead, LJUILogicHead>(LJUIGlobal.IdUIMainHead, true);
            Add<LJUIPanelSetting, LJUILogicSetting>(LJUIGlobal.IdUIMainInfo, true);
            Add<LJUIPanelActive, LJUILogicActive>(LJUIGlobal.IdUIMainActive, true);
            Add<LJUIPanelGameSetting, LJUILogicGameSetting>(LJUIGlobal.IdUIGameSetting, true);
            Add<LJUIPanelLanguage, LJUILogicLanguage>(LJUIGlobal.IdUILanuageSetting, true);
            Add<LJUIPanelHelp, LJUILogicHelp>(LJUIGlobal.IdHelp, true);
            Add<LJUIPanelGameNotice, LJUILogicGameNotice>(LJUIGlobal.IdUIGameNotice, true);
            Add<LJUIPanelAchievementMain, LJUILogicAchievementMain>(LJUIGlobal.IdUIGoogleAchevementDialog, true);
            Add<LJUIPanelEvaluate, LJUILogicEvaluate>(LJUIGlobal.IdUIEvaluate, true);
            Add<LJUIPanelGuide, LJUILogicGuide>(LJUIGlobal.IdUIGuide, false);
            Add<LJUIPanelDialogEx, LJUILogicDialogEx>(LJUIGlobal.IdUIDialogEx, true);
            Add<LJUIPanelDialogTitle, LJUILogicDialogTitle>(LJUIGlobal.IdUIDialogTitle, true);
            Add<LJUIPanelNewMapHint, LJUILogicNewMapHint>(LJUIGlobal.IdUINewMapHint, false);
            Add<LJUIPanelPhysicalTip, LJUILogicPhysicalTip>(LJUIGlobal.IdUIPhysicalTips, true);
            Add<LJUIPanelGainTips, LJUILogicGainTips>(LJUIGlobal.IdUIPanelGainTips, true);

            // heroes
            Add<LJUIPanelHero, LJUILogicHero>(LJUIGlobal.IdUIHeroList, true);
            // Same panel class as IdUIHeroList. Both ids load the same prefab, and
            // GetIdByName("LJUIPanelHero") returns one of them.
            Add<LJUIPanelHero, LJUILogicHero>(LJUIGlobal.IdUIHeroInfo, true);
            Add<LJUIPanelHeroUpgradeStar, LJUILogic>(LJUIGlobal.IdUIHeroUpgradeStar, true);
            Add<LJUIPanelHeroUpgradeQuality, LJUILogic>(LJUIGlobal.IdUIHeroUpgradeQuality, true);
            Add<LJUIPanelStrength, LJUILogicStrength>(LJUIGlobal.IdUIStregth, true);
            Add<LJUIPanelComInfo, LJUILogicComInfo>(LJUIGlobal.IdUIComposeInfo, true);
            Add<LJUIPanelCompose, LJUILogicCompose>(LJUIGlobal.IdUICompose, true);
            Add<LJUIPanelHeroJiBan, LJUILogicHeroJiBan>(LJUIGlobal.IdUIHeroContact, true);
            Add<LJUIPanelGainNewHero, LJUILogicGainNewHero>(LJUIGlobal.IdUIGainNewHero, true);
            // FreedOnHide is true: HidePanel calls ReleasePanel, which destroys the instance and
            // clears the logic, so the next show reloads the prefab and runs IntialValues again.
            Add<LJUIPanelHeroComment, LJUILogicHeroComment>(LJUIGlobal.IdHeroComment, true, true);
            Add<LJUIPanelBookHeroMainEx, LJUILogicBookHeroMainEx>(LJUIGlobal.IdUIBookHeroMainEx, true);
            Add<LJUIPanelBookHeroGroup, LJUILogicBookHeroGroup>(LJUIGlobal.IdUIBookHeroGroup, true);
            Add<LJUIPanelBookEquipMain, LJUILogicBookEquipMain>(LJUIGlobal.IdUIBookEquipMain, true);
            Add<LJUIPanelBookEquipInfo, LJUILogicBookEquipInfo>(LJUIGlobal.IdUIBookEquipInfo, true);

            // items
            Add<LJUIPanelBag, LJUILogicBag>(LJUIGlobal.IdUIBag, true);
            Add<LJUIPanelItemInfo, LJUILogicItemInfo>(LJUIGlobal.IdUIBagInfo, true);
            Add<LJUIPanelItemDetail, LJUILogic>(LJUIGlobal.IdUIBagItemDetail, true);
            Add<LJUIPanelSell, LJUILogicSell>(LJUIGlobal.IdUIBagSell, true);
            Add<LJUIPanelShop, LJUILogicShop>(LJUIGlobal.IdUIShop, true);
            Add<LJUIPanelShopBuy, LJUILogicShopBuy>(LJUIGlobal.IdUIShopBuy, true);
            Add<LJUIPanelShopAutoSell, LJUILogicShopAutoSell>(LJUIGlobal.IdUIShopAutoSell, true);
            Add<LJUIPanelMall, LJUILogicMall>(LJUIGlobal.IdUIMall, true);
            Add<LJUIPanelMallBuy, LJUILogicMallBuy>(LJUIGlobal.IdUIMallBuy, true);
            Add<LJUIPanelMallBox, LJUILogicMallBox>(LJUIGlobal.IdUIBagMallBox, true);
            Add<LJUIPanelBuyDialog, LJUILogicBuyDialog>(LJUIGlobal.IdBuyDialog, true);
            Add<LJUIPanelReCharge, LJUILogicReCharge>(LJUIGlobal.IdCharge, false);
            Add<LJUIPanelPanRecharge, LJUILogicPanRecharge>(LJUIGlobal.IdUIPanRecharge, true);
            Add<LJUIPanelActivity, LJUILogicActivityMain>(LJUIGlobal.IdUIActivityPanelMain, true);
            Add<LJUIPanelActivityLevelUp, LJUILogicActivityLevelUp>(LJUIGlobal.IdUIActivityLevelUp, true);
            Add<LJUIPanelActivityPurchase, LJUILogicActivityPurchase>(LJUIGlobal.IdUIActivityPurchaseNotice, true);
            Add<LJUIPanelActivity4Awards, LJUILogicActivity4Awards>(LJUIGlobal.IdUIActivityAward, true);
            Add<LJUIPanelGiftPreview, LJUILogicGiftPreview>(LJUIGlobal.IdUIGiftPreview, true);
            Add<LJUIPanelLotteryMain, LJUILogicLotteryMain>(LJUIGlobal.IdUILotteryMain, true);
            Add<LJUIPanelLotteryShowList, LJUILogicLotteryShowList>(LJUIGlobal.IdUILotteryShowList, true);
            Add<LJUIPanelLotteryOpen, LJUILogicLotteryOpen>(LJUIGlobal.IdUILotteryOpen, true);
            Add<LJUIPanelLotteryGainSingle, LJUILogicLotteryGainSingle>(LJUIGlobal.IdUILotteryGainSingle, true);
            Add<LJUIPanelLotteryGainMulti, LJUILogicLotteryGainMulti>(LJUIGlobal.IdUILotteryGainMulti, true);
            Add<LJUIPanelBoxMain, LJUILogicBoxMain>(LJUIGlobal.IdUIBoxMain, true);
            Add<LJUIPanelBoxGet, LJUILogicBoxGet>(LJUIGlobal.IdUIBoxGet, true);
            Add<LJUIPanelBoxGift, LJUILogicBoxGift>(LJUIGlobal.IdUIBoxGift, true);
            Add<LJUIPanelCityBox, LJUILogicCityBox>(LJUIGlobal.IdUICityBoxReward, true);
            Add<LJUIPanelPropsCombine, LJUILogicPropsCombine>(LJUIGlobal.IdUIPropsCombine, true);
            Add<LJUIPanelPropsSelect, LJUILogicPropsSelect>(LJUIGlobal.IdUIPropsSelect, true);
            Add<LJUIPanelPropsGain, LJUILogicPropsGain>(LJUIGlobal.IdUIPropsGain, true);

            // social
            Add<LJUIPanelMail, LJUILogicMail>(LJUIGlobal.IdUIMail, true);
            Add<LJUIPanelMailInfo, LJUILogicMailInfo>(LJUIGlobal.IdUIMailInfo, true);
            Add<LJUIPanelMailReward, LJUILogicMailReward>(LJUIGlobal.IdUIMailReward, true);
            Add<LJUIPanelChatMain, LJUILogicChatMain>(LJUIGlobal.IdUIChatMain, true);
            Add<LJUIPanelChatBlackList, LJUILogicChatBlackList>(LJUIGlobal.IdUIChatBlackList, true);
            Add<LJUIPanelSingleChat, LJUILogicSingleChat>(LJUIGlobal.IdUISingleChat, true);
            Add<LJUIPanelTaskDaily, LJUILogic>(LJUIGlobal.IDUITaskDaily, true);
            Add<LJUIPanelTaskMain, LJUILogic>(LJUIGlobal.IDUITaskMain, true);
            Add<LJUIPanelSign, LJUILogicSign>(LJUIGlobal.IdUISign, true);
            Add<LJUIPanelSignGain, LJUILogicSignGain>(LJUIGlobal.IdUISignGain, true);
            Add<LJUIPanelSignTips, LJUILogicSignTips>(LJUIGlobal.IdUISignTips, true);

            // alliance
            Add<LJUIPanelAllianceBegin, LJUILogicAllianceBegin>(LJUIGlobal.IdUIAllianceBegin, true);
            Add<LJUIPanelAllianceSetting, LJUILogic>(LJUIGlobal.IdUIAllianceSetting, true);
            Add<LJUIPanelAllianceIcon, LJUILogic>(LJUIGlobal.IdUIAllianceIcon, true);
            Add<LJUIPanelAllianceRewardList, LJUILogic>(LJUIGlobal.IdUIAllianceRewardList, true);
            Add<LJUIPanelAllianceManager, LJUILogic>(LJUIGlobal.IdUIAllianceManager, true);
            Add<LJUIPanelAllianceSetNotice, LJUILogic>(LJUIGlobal.IdUIAllianceSetNotice, true);
            Add<LJUIPanelAlliancePromote, LJUILogic>(LJUIGlobal.IdUIAlliancePromote, true);
            Add<LJUIPanelAllianceApply, LJUILogic>(LJUIGlobal.IdUIAllianceApply, true);
            Add<LJUIPanelAllianceWorship, LJUILogic>(LJUIGlobal.IdUIAllianceWorship, true);
            Add<LJUIPanelAllianceWorshipReward, LJUILogic>(LJUIGlobal.IdUIAllianceWorshipReward, true);
            Add<LJUIPanelAllianceLvUp, LJUILogicAllianceLvUp>(LJUIGlobal.IdAllianceLevelUp, true);
            Add<LJUIPanelAllianceCharRank, LJUILogicAllianceCharRank>(LJUIGlobal.IdUIAllianceCharRank, true);
            Add<LJUIPanelAllianceTuituList, LJUILogicAllianceTuituList>(LJUIGlobal.IdUIAllianceTuituList, true);
            Add<LJUIPanelAllianceTuitu, LJUILogicAllianceTuitu>(LJUIGlobal.IdUIAllianceTuitu, true);
            // The same panel and logic classes are registered again under IdUIMissionInfo in the
            // pve group. The two ids get separate instances from one prefab,
            // "UI/LJUIPanelMissionInfo".
            Add<LJUIPanelMissionInfo, LJUILogicMissionInfo>(LJUIGlobal.IdUIAllianceBossMissionInfo, true);
            Add<LJUIPanelAllStar, LJUILogicAllStar>(LJUIGlobal.IdUIAllianceAllStar, true);
            Add<LJUIPanelAllianceDamageList, LJUILogicAllianceDamageList>(LJUIGlobal.IdUIAllianceDamageList, true);
            Add<LJUIPanelAllianceFightResult, LJUILogicAllianceFightResult>(LJUIGlobal.IdUIAllianceFightResult, true);

            // alliancebattle
            Add<LJUIPanelAllianceBattleBegin, LJUILogicAllianceBattleBegin>(LJUIGlobal.IdAllianceBattleBegin, true);
            Add<LJUIPanelAllianceBattleNumber, LJUILogicAllianceBattleNumber>(LJUIGlobal.IdAllianceBattleNumber, true);
            Add<LJUIPanelAllianceBattleTeamSetting, LJUILogicAllianceBattleTeamSetting>(LJUIGlobal.IdAllianceBattleSingUp, true);
            Add<LJUIPanelAllianceBattleMain, LJUILogicAllianceBattleMain>(LJUIGlobal.IdAllianceBattleMain, true);
            // The second panel freed on hide. It is rebuilt on every show, so nothing it sets up
            // lives past a hide.
            Add<LJUIPanelAllianceBattleTeamInfo, LJUILogicAllianceBattleTeamInfo>(LJUIGlobal.IdAllianceBattlingInfo, true, true);
            // Battle screens in this group pass false, so the back key cannot leave a running
            // fight.
            Add<LJUIPanelAllianceBattleFight, LJUILogicAllianceBattleFight>(LJUIGlobal.IdAllianceBattleFight, false);
            Add<LJUIPanelAllianceBattleSuccessed, LJUILogicAllianceBattleSuccessed>(LJUIGlobal.IdAllianceBattleResult, true);
            Add<LJUIPanelAllianceBattleFailed, LJUILogicAllianceBattleFailed>(LJUIGlobal.IdAllianceBattleFailed, true);
            Add<LJUIPanelAllianceBattleResult, LJUILogicAllianceBattleResult>(LJUIGlobal.IdAllianceResult, true);
            Add<LJUIPanelAllianceBattleDonateMain, LJUILogicAllianceBattleDonateMain>(LJUIGlobal.IdAllianceBattleDonateMain, true);
            Add<LJUIPanelAllianceBattleDonateSelect, LJUILogicAllianceBattleDonateSelect>(LJUIGlobal.IdAllianceBattleDonateSelect, true);
            Add<LJUIPanelAllianceBattleShop, LJUILogicAllianceBattleShop>(LJUIGlobal.IdAllianceBattleShop, true);
            Add<LJUIPanelAllianceBattleRecord, LJUILogicAllianceBattleRecord>(LJUIGlobal.IdAllianceBattleHistory, true);
            Add<LJUIPanelAllianceBattleAnalytics, LJUILogicAlliancebattleAnalytics>(LJUIGlobal.IdAllianceBattleAnalytics, true);
            Add<LJUIPanelAllianceBattleTelenologymain, LJUILogicAllianceBattleTelenologymain>(LJUIGlobal.IdAllianceBattleTelenologymain, true);
            Add<LJUIPanelAllianceBattleTelenologyLvUp, LJUILogicAllianceBattleTelenologyLvUp>(LJUIGlobal.IdAllianceBattleTelenologyLvUp, true);
            Add<LJUIPanelAllianceBattleTelenologyLvUpSucceed, LJUILogicAllianceBattleTelenologyLvUpSucceed>(LJUIGlobal.IdAllianceBattleTelenologyLvUpSucceed, true);
            Add<LJUIPanelAlliancePropSelect, LJUILogicAlliancepropSelect>(LJUIGlobal.IdAlliancePropSelect, true);
            Add<LJUIPanelDialogAllianceBattle, LJUILogicDialogAlliaceBattle>(LJUIGlobal.IdUIDialogAllaianceBattle, true);

            // arena
            Add<LJUIPanelArenaMain, LJUILogicArenaMain>(LJUIGlobal.IdUIArenaMain, true);
            Add<LJUIPanelArenaPlayerInfo, LJUILogicArenaPlayerInfo>(LJUIGlobal.IdUIArenaPlayerInfo, true);
            Add<LJUIPanelArenaRanking, LJUILogicArenaRanking>(LJUIGlobal.IdUIArenaRanking, true);
            Add<LJUIPanelArenaRecord, LJUILogicArenaRecord>(LJUIGlobal.IdUIArenaRecord, true);
            Add<LJUIPanelArenaRule, LJUILogicArenaRule>(LJUIGlobal.IdUIArenaRule, true);
            // Arena fight and its result pass false, like the other fight screens, so PopTopPanel
            // refuses to hide them.
            Add<LJUIPanelArenaFightResult, LJUILogicArenaFightResult>(LJUIGlobal.IdUIArenaFightResult, false);
            Add<LJUIPanelArenaShare, LJUILogicArenaShare>(LJUIGlobal.IdUIArenaShare, true);
            Add<LJUIPanelArenaFight, LJUILogicArenaFight>(LJUIGlobal.IdUIArenaFight, false);
            Add<LJUIPanelArenaShareChat, LJUILogicArenaShareChat>(LJUIGlobal.IdUIArenaShareChat, true);
            Add<LJUIPanelArenaHistoryRank, LJUILogicArenaHistoryRank>(LJUIGlobal.IdUIArenaTipsHistory, true);
            Add<LJUIPanelPeakArenaMain, LJUILogicPeakArenaMain>(LJUIGlobal.IdUIPeakednessArenaMain, true);
            Add<LJUIPanelPeakArenaSetting, LJUILogicPeakArenaSetting>(LJUIGlobal.IdUIPeakednessArenaAdjust, true);
            Add<LJUIPanelPeakArenaChallenge, LJUILogicPeakArenaChallenge>(LJUIGlobal.IdUIPeakednessArenaChallenge, true);
            Add<LJUIPanelPeakArenaTeamMember, LJUILogic>(LJUIGlobal.IdUIPeakednessTeamMember, true);
            Add<LJUIPanelPeakArenaAward, LJUILogicPeakArenaAward>(LJUIGlobal.IdUIPeakednessArenaAward, true);
            Add<LJUIPanelPeakArenaRecord, LJUILogicPeakArenaRecord>(LJUIGlobal.IdUIPeakednessArenaRecord, true);
            // Several arena screens here use plain LJUILogic. They get their data only from an
            // LJUIData passed in the show arg, through SetData.
            Add<LJUIPanelPeakArenaFightRecord, LJUILogic>(LJUIGlobal.IdUIPeakedNessFightRecord, true);

            // plunder
            Add<LJUIPanelCombiningPlunderChip, LJUILogicCombiningPlunderChip>(LJUIGlobal.IdUIExclusiveEquip, true);
            Add<LJUIPanelPlunderFightSelectHero, LJUILogicPlunderFightSelectHero>(LJUIGlobal.IdUIExclusiveRefresh, true);
            Add<LJUIPanelEngraveFight, LJUILogicEngraveFight>(LJUIGlobal.IdUIExclusiveFight, false);
            Add<LJUIPanelPlunderSucceed, LJUILogicPlunderSucceed>(LJUIGlobal.IdUIExclusiveFightSucceed, false);
            Add<LJUIPanelPlunderFail, LJUILogicPlunderFail>(LJUIGlobal.IdUIExclusiveFightFail, false);
            Add<LJUIPanelSnatchTakeNotes, LJUILogicSnatchTakeNotes>(LJUIGlobal.IdUIExclusiveSnatchTakeNotes, true);
            Add<LJUIPanelEngraveTip, LJUILogicEngraveTip>(LJUIGlobal.IdUIEngraveTips, true);
            Add<LJUIPanelPlunderRecord, LJUILogicPlunderRecord>(LJUIGlobal.IdUIPlunderRecord, true);
            Add<LJUIPanelPlunderFightSucceed, LJUILogicPlunderFightSucceed>(LJUIGlobal.IdUIPlunderFightSucceed, false);
            Add<LJUIPanelPlunderStatus, LJUILogicPlunderStatus>(LJUIGlobal.IdUIPlunderStatus, false);

            // pve
            Add<LJUIPanelFightMap, LJUILogicFightMap>(LJUIGlobal.IdUIFightMap, true);
            Add<LJUIPanelMissionInfo, LJUILogicMissionInfo>(LJUIGlobal.IdUIMissionInfo, true);
            Add<LJUIPanelFightSelect, LJUILogicFightSelect>(LJUIGlobal.IdUIFightSelect, true);
            // Pause, win and lose share LJUILogicFightResult, each with its own logic instance.
            // All three refuse the back key, so the player leaves them only through their own
            // buttons or other code.
            Add<LJUIPanelFightPause, LJUILogicFightResult>(LJUIGlobal.IdUIFightPause, false);
            Add<LJUIPanelFightWin, LJUILogicFightResult>(LJUIGlobal.IdUIFightWin, false);
            Add<LJUIPanelFightLose, LJUILogicFightResult>(LJUIGlobal.IdUIFightLose, false);
            Add<LJUIPanelWipeOutOnce, LJUILogic>(LJUIGlobal.IdUIWipeOutOnce, true);
            Add<LJUIPanelWipeOutTenth, LJUILogic>(LJUIGlobal.IdUIWipeOutTenth, true);
            Add<LJUIPanelVirtualFight, LJUILogicVirtualFight>(LJUIGlobal.IdUIVirtualFight, false);
            Add<LJUIPanelEveryDayFightLevel, LJUILogic>(LJUIGlobal.IdUIEveryDayFightLevel, true);

            // maze
            Add<LJUIPanelMazeMain, LJUILogicMaze>(LJUIGlobal.IdUIMazeMain, true);
            Add<LJUIPanelMazePreview, LJUILogicMaze>(LJUIGlobal.IdUIMazePreview, true);
            Add<LJUIPanelMazeEnemyTroops, LJUILogicMaze>(LJUIGlobal.IdUIMazeEnemyTroops, true);
            Add<LJUIPanelMazeFightWin, LJUILogic>(LJUIGlobal.IdUIMazeFightWin, false);
            Add<LJUIPanelMazeOver, LJUILogic>(LJUIGlobal.IdUIMazeOver, false);
            Add<LJUIPanelMazeWalk, LJUILogic>(LJUIGlobal.IdUIMazeWalk, false);
            Add<LJUIPanelMazeWalkPause, LJUILogic>(LJUIGlobal.IdUIMazePause, false);
            Add<LJUIPanelExpeditionMain, LJUILogicExpeditionMain>(LJUIGlobal.IdUIExpeditionMain, true);
            Add<LJUIPanelExpeditionSelect, LJUILogicExpeditionSelect>(LJUIGlobal.IdUIExpeditionSelect, true);
            Add<LJUIPanelExpeditionWin, LJUILogicExpeditionWin>(LJUIGlobal.IdUIExpeditionWin, false);
        }

        /// <summary>
        /// The generic constraints only check the base classes at compile time; the constructor
        /// shapes are checked by Activator at the first show. Assigning through the indexer means a
        /// repeated id silently replaces the earlier row, so the last Add for an id wins.
        /// </summary>
        private static void Add<TPanel, TLogic>(int id, bool backCloses, bool freedOnHide = false)
            where TPanel : LJUIPanel
            where TLogic : LJUILogic
        {
            entries[id] = new Entry { Id = id, PanelType = typeof(TPanel), LogicType = typeof(TLogic), BackCloses = backCloses, FreedOnHide = freedOnHide };
        }

        /// <summary>
        /// Returns null for an unregistered id. GetOrCreate then logs a warning and Show returns
        /// without showing anything.
        /// </summary>
        public static Entry Get(int id)
        {
            Entry entry;
            return entries.TryGetValue(id, out entry) ? entry : null;
        }

        /// <summary>
        /// -1 when no registered panel has that name.
        /// </summary>
        public static int GetIdByName(string name)
        {
            // A linear scan over every row for each call, comparing the panel class name with
            // ordinal string equality. When several ids share a panel class, whichever row the
            // enumeration reaches first decides the result.
            foreach (Entry entry in entries.Values)
            {
                if (entry.Name == name)
                {
                    return entry.Id;
                }
            }
            // Also the result for a null or empty name, since no panel class name equals either.
            return -1;
        }
    }
}
