/*
 * Declares byte ids for the UI panels and sorts those ids into groups by where the panels belong:
 * the login screens, panels kept resident, city panels, fight panels, and panels that hide the top
 * gold and diamond display. The ids are compile-time constants, and the five group arrays are
 * built from them when the class is first used, so a changed value reaches both the constant users
 * and the arrays. Groups can overlap: IdAllianceBattleFight sits in both AllExistPanels and
 * CityPanels, and every entry of TopMoneyHidePanels also appears in CityPanels. Many ids belong to
 * no group.
 */
using UnityEngine;

namespace Cymevel.Mercenary2.UI
{
	//UI系统配置
	public static class LJUIGlobal
	{		
		/// <summary>
		/// Panel ids are bytes, so each value has to fit from 0 to 255. These three login ids, 1 to
		/// 3, make up all of LoginPanels and appear in no other group.
		/// </summary>
		public const byte IdUILoginMain				= 1;  //登录主界面
		public const byte IdUILoginServer			= 2;  //选服界面
		public const byte IdUILoginAccount			= 3;  //账号
		public const byte IdUIMail					= 4;  //Mail
		public const byte IdUIMailInfo				= 5;  // Mail info
		public const byte IdUIMailReward			= 6;  //Mail reward
		public const byte IdUIHeroList				= 7;  //英雄列表
		/// <summary>
		/// Values follow feature groups rather than numeric order. Hero info is 13, and the two
		/// hero upgrade panels are 31 and 32, yet they are declared between hero list at 7 and main
		/// at 8. Scan the whole file before taking a free number.
		/// </summary>
		public const byte IdUIHeroInfo				= 13; //英雄信息
		public const byte IdUIHeroUpgradeStar		= 31; //英雄升星
		public const byte IdUIHeroUpgradeQuality	= 32; //英雄升阶
		/// <summary>
		/// The five main-screen ids, 8 to 12, are all in CityPanels, and IdUIMainInfo is also in
		/// TopMoneyHidePanels.
		/// </summary>
		public const byte IdUIMain					= 8;  //主界面
		public const byte IdUIMainHead				= 9;  //主界面头像
		public const byte IdUIMainInfo				= 10; //主界面信息
		public const byte IdUIMainName				= 11; //主界面玩家名字
		public const byte IdUIMainActive			= 12; //主界面体力
		public const byte IdUIFightSelect			= 15; //关卡选择
		public const byte IdUIMissionInfo           = 16; //关卡信息
		public const byte IdUIFightMap              = 18; //大地图
		public const byte IdUIWipeOutOnce           = 68; //关卡一次扫荡
		public const byte IdUIWipeOutTenth          = 69; //关卡十次扫荡
        public const byte IdUIBoxGift               = 102; //关卡宝箱的礼物
		/// <summary>
		/// This hint panel is in none of the group arrays below.
		/// </summary>
		public const byte IdUINewMapHint			= 111; //开启新地图提示面板(只有一个，用于弹出)
		public const byte IdUIAllianceBossMissionInfo = 168; //联盟Boss概率关卡信息

		/// <summary>
		/// Of the three dialog ids, only IdUIDialog is a resident panel in AllExistPanels.
		/// IdUIDialogAllaianceBattle is a city panel, and IdUIDialogEx belongs to no group.
		/// </summary>
		public const byte IdUIDialog				= 17; //对话框
		public const byte IdUIDialogEx			= 130; //对话框//关卡对话
		public const byte IdUIDialogAllaianceBattle= 203; //联盟战对话框

		public const byte IdUIBagSell				= 19; //兵团售卖--------关联装备界面
        public const byte IdUIBag					= 20; //背包
        public const byte IdUIBagInfo				= 25; //背包物品界面
        public const byte IdUIBagItemDetail			= 26; //background tips
        public const byte IdUIBagMallBox			= 108; //mall box

		/// <summary>
		/// The battle screens 21 to 24 and the fight detail panel at 27 are listed in FightPanels,
		/// not CityPanels.
		/// </summary>
		public const byte IdUIFightField			= 21; //战斗界面
		public const byte IdUIFightPause			= 22; //战斗暂停
		public const byte IdUIFightWin				= 23; //战斗胜利界面
		public const byte IdUIFightLose				= 24; //战斗失败界面
        public const byte IdUIFightData             = 27; //战斗详细界面
        /// <summary>
        /// Level loading is kept resident through AllExistPanels, together with the dialog, async
        /// tips, share, connect and alliance battle fight panels. HUD and assist at 29 and 30 are
        /// city panels.
        /// </summary>
        public const byte IdUILevelLoading          = 28; //LevelLoading
        public const byte IdUIHud                   = 29; // HUD
        public const byte IdUIAssist                = 30; //助战
		public const byte IdUIComposeEquip			= 35; //shop装备界面
		public const byte IdUIComposeInfo			= 36; //装备合成信息界面
		public const byte IdUIStregth				= 37; //兵团强化界面
		public const byte IdUICompose				= 38; //兵团合成
		/// <summary>
		/// The async tips panel at 33 is in AllExistPanels, while the shop and mall ids around it,
		/// 39, 41, 79, 82 and 83, are city panels.
		/// </summary>
		public const byte IdUITips					= 33; //异步加载界面
        public const byte IdUIShop                  = 39; //商店界面
        public const byte IdUIShopBuy               = 41; //商店购买界面界面
        public const byte IdUIMall                  = 79; //商城界面
        public const byte IdUIMallBuy               = 82; //商城购买界面界面
        public const byte IdUIShopAutoSell          = 83; // shop auto sell
        public const byte IdUISign                  = 40; //签到界面
        public const byte IdUISignGain              = 53; //补签消耗界面
		public const byte IdUISignTips				= 54; //签到Tips
        public const byte IdUITipsInfo              = 60; //装备,兵团详情
        public const byte IdUIEveryDayFight         = 42; //今日可战
        public const byte IdUIEveryDayFightLevel    = 43; //今日可战关卡选择面板
		public const byte IdUIArenaMain				= 44; //竞技场
		public const byte IdUIArenaPlayerInfo		= 45; //阵容
		public const byte IdUIArenaRanking			= 46; //排行
		public const byte IdUIArenaRecord			= 47; //记录
		public const byte IdUIArenaRule				= 48; //规则
		public const byte IdUIArenaFightResult		= 49; //胜利/失败界面
        public const byte IdUIArenaShare            = 57; //竞技场分享
        public const byte IdUIArenaFight            = 65; //竞技场战斗
        public const byte IdUIArenaShareChat        = 84; //竞技场分享到聊天

		/// <summary>
		/// Both vip ids, 50 here and 196 below, are listed in CityPanels.
		/// </summary>
		public const byte IdUIVip					= 50; // vip界面
		public const byte IdUIVipInScene			= 196; // vip界面
		public const byte IdUIBoxMain				= 51; //宝箱
		public const byte IdUIBoxGet				= 52; //获得物品
		public const byte IDUIHeroGain				= 55; //招募英雄
        public const byte IdUIUseBagItem            = 56; //使用背包材料
        public const byte IDUITaskMain              = 58; // 成就
		public const byte IDUITaskDaily				= 59; //日常任务
		public const byte IDUITaskReward			= 110; //日常任务和成就任务奖励面板（至多一个）

		/// <summary>
		/// The expedition main panel at 61 is a city panel, while its select, win and lose panels
		/// at 62 to 64 are fight panels.
		/// </summary>
		public const byte IdUIExpeditionMain		= 61; //武道会
		public const byte IdUIExpeditionSelect		= 62; //武道会-选中关卡
		public const byte IdUIExpeditionWin			= 63; //武道会-胜利
		public const byte IdUIEXpeditionLose		= 64; //武道会-失败

		public const byte IdUIBookHeroMain			= 70; //图鉴
		public const byte IdUIBookHeroGroup			= 71; //图鉴
		public const byte IdUIBookEquipMain			= 72; //图鉴
		public const byte IdUIBookEquipInfo			= 73; //图鉴
		public const byte IdUIBookHeroMainEx		= 144;  //图鉴-英雄图鉴界面 - (大图鉴)
		public const byte IdUISkillTips				= 74; //图鉴技能TIPS
		public const byte IdUIGuide					= 75; //引导面板

		public const byte IdUIChatMain				= 76; //聊天
		public const byte IdUIChatBlackList			= 77; //聊天黑名单
		public const byte IdUISingleChat			= 78; 

        public const byte IdUIStory                 = 81; // story界面

		public const byte IdUIAllianceMain			= 89; //联盟
		public const byte IdUIAllianceManager		= 90; //管理
		public const byte IdUIAllianceBegin			= 91; //联盟模块的显示
		public const byte IdUIAllianceApply			= 92; //联盟查找
		public const byte IdUIAllianceSetNotice		= 93; //公告
		public const byte IdUIAllianceSetting		= 94; //设置界面
		public const byte IdUIAlliancePromote		= 95; //任命
		public const byte IdUIAllianceWorship       = 96; //联盟膜拜面板
		public const byte IdUIAllianceWorshipReward = 97; //联盟膜拜奖励面板
		public const byte IdUIAllianceIcon			= 107; //联盟膜拜被膜拜者面板

		public const byte IdUIPan					= 98; //潘多拉活动面板
        public const byte IdUIPanRecharge			= 103; //儲值
        public const byte IdUIfunctionTips			= 99; //功能开启信息面板
		public const byte IdUITeamLevelUp			= 100; //team levelup
        public const byte IdUIShare					= 101; //领分享奖励面板
		public const byte IdConnect					= 104; //connect面板
        public const byte IdCharge                  = 112; // charge
        public const byte IdUIPhysicalTips			= 105; //体力信息面板
        public const byte IdUIArenaTipsHistory      = 106; // arena tips history
        public const byte IdUIGainNewHero           = 109; // gain new hero
        public const byte IdUIPropsCombine          = 113; // 道具合成界面
		public const byte IdUIPropsSelect			= 114; // 道具选择面板
		public const byte IdUIPropsGain				= 132; // 道具掉落面板
		public const byte IdUIPanelGainTips			= 172; // 获取道具的Tips面板
		public const byte IdUIAttachMagic			= 115; // 铭刻界面
		public const byte IdUILotteryMain			= 116; // 召唤首页界面
		public const byte IdUILotteryShowList		= 117; // 召唤兵团展示界面
		public const byte IdUILotteryOpen			= 118; // 召唤进度界面
		public const byte IdUILotteryGainSingle		= 119; // 单抽获取界面
		public const byte IdUILotteryGainMulti		= 120; // 十连抽获取界面
		public const byte IdUIGameNotice			= 121; // 游戏公告界面
		/// <summary>
		/// The maze ids split across groups. Select, main, preview, box info and enemy troops are
		/// city panels. Prepare, fight field, win, lose, pause, walk and settlement are fight
		/// panels. The buff reward, hero show list and fight choice panels are in no group.
		/// </summary>
		public const byte IdUIMazeSelect			= 122; // 乱序回廊的关卡选择面板
		public const byte IdUIMazeMain				= 123; // 乱序回廊主面板
		public const byte IdUIMazeFightPrepare		= 124; // 乱序回廊战斗准备-阵容选择
		public const byte IdUIMazeFightFiled		= 125; // 乱序回廊战斗界面
		public const byte IdUIMazeFightWin			= 126; // 乱序回廊战斗胜利界面
		public const byte IdUIMazeFightLose			= 127; // 乱序回廊战斗失败界面
		public const byte IdUIMazePause				= 128; // 乱序回廊暂停/退出界面
		public const byte IdUIMazeWalk				= 129; // 乱序回廊时事件
        public const byte IdUIMazeOver              = 133; // 乱序回廊结算
        public const byte IdUIMazePreview           = 145; // 乱序回廊路线预览
        public const byte IdUIMazeAward             = 146; // 乱序回廊buff奖励
        public const byte IdUIMazeShowList          = 147; // 乱序回廊招募英雄展示界面
        public const byte IdUIMazeInfo              = 148; // 乱序回廊箱子信息弹窗面板
		public const byte IdUIMazeFightChoice		= 151; // 乱序回廊战斗选择界面
        public const byte IdUICityBoxReward         = 131; // 城镇宝箱奖励

        /// <summary>
        /// Of the friend ids 134 to 140, only the main friend panel is in CityPanels. The
        /// black-screen movie at 141 is in no group, and the virtual fight panel at 142 is a fight
        /// panel. Game setting at 143 is both a city panel and one that hides the top money
        /// display.
        /// </summary>
        public const byte IdUIFriendMain            = 134; // 主界面
        public const byte IdUIFriendChangeName      = 135; // 改名界面
        public const byte IdUIFriendChat            = 136; // 聊天界面
        public const byte IdUIFriendAsk             = 137; // 索取列表
        public const byte IdUIFriendShow            = 138; // 实时列表
        public const byte IdUIFriendOpt             = 139; // 努力值相关界面
        public const byte IdUIFriendApplyInfo       = 140; // 申请已发送界面
        public const byte IdUIFirstMovie            = 141; // 战斗黑屏过渡界面
		public const byte IdUIVirtualFight			= 142; // 虚拟弹窗界面，用来操作Panel
		public const byte IdUIGameSetting			= 143; // 游戏设置界面
		public const byte IdUILanuageSetting		= 152; // 语言设置界面

        public const byte IdUIEvaluate              = 150; // 请求评价界面
		public const byte IdUINoticePush			= 153; // 推送开启提示面板

		/// <summary>
		/// Alliance boss ids 154 to 159, 161 and 162 are city panels, and the boss fight result at
		/// 160 is a fight panel. The assignment and apply panels at 163 to 165 and 167 are in no
		/// group.
		/// </summary>
		public const byte IdUIAllianceTuituList		= 154; // 出击面板
		public const byte IdUIAllianceDamageList	= 155; // 伤害排行
		public const byte IdUIAllianceAllStar		= 156; // 出击主界面
		public const byte IdUIAllianceTuitu			= 157; // 挑战兵团排行
		public const byte IdUIAllianceFightDrop		= 158; // 联盟奖励结算
		public const byte IdUIAllianceRewardList	= 159; // 联盟奖励列表
		public const byte IdUIAllianceFightResult	= 160; // 联盟BOSS-战斗结算
        public const byte IdUIAllianceDropList      = 161; // 联盟BOSS-战斗掉落
        public const byte IdUIAllianceRewardQueue   = 162; // 联盟BOSS-奖励队列
        public const byte IdUIAllianceAssignLog     = 163; // 联盟BOSS-奖励分配记录
        public const byte IdUIAllianceAssignList    = 164; // 联盟BOSS-可分配奖励列表
        public const byte IdUIAllianceAssignTo      = 165; // 联盟BOSS-奖励分配
		public const byte IdUIAllianceRewardApply   = 167; // 联盟BOSS-奖励申请

		/// <summary>
		/// Resource update at 171 and cross-platform download at 173 appear in none of the group
		/// arrays.
		/// </summary>
		public const byte IdUIResUpdate             = 171; // 游戏资源更新面板

        public const byte IdUICrossPlatform = 173; // 跨平台下载


		/// <summary>
		/// Exclusive weapon ids 166, 170 and 174 to 176 are city panels; the snatch notes panel at
		/// 177 is in no group.
		/// </summary>
		public const byte IdUIExclusiveEquip = 166;  //专属武器
		public const byte IdUIExclusiveRefresh = 170; //专属武器刷新
		public const byte IdUIExclusiveFight = 174;   //专属武器战斗
		public const byte IdUIExclusiveFightSucceed = 175;  //掠夺战斗胜利
		public const byte IdUIExclusiveFightFail = 176;  //掠夺战斗失败
		public const byte IdUIExclusiveSnatchTakeNotes = 177; //掠夺面板

		//派系竞技场
		public const byte IdUIPeakednessArenaMain = 178;
		/// <summary>
		/// None of the faction arena ids 178 to 185, arena enhance included, is listed in any group
		/// array.
		/// </summary>
		public const byte IdUIPeakednessArenaAdjust = 179;
		public const byte IdUIPeakednessArenaChallenge = 180;
		public const byte IdUIPeakednessTeamMember = 181;
		public const byte IdUIPeakednessArenaAward = 182;
		public const byte IdUIArenaEnhance = 183;
		public const byte IdUIPeakednessArenaRecord = 184;
		public const byte IdUIPeakedNessFightRecord = 185;

		/// <summary>
		/// Only the activity main panel is a city panel. Growth pack at 187, purchase notice at 189
		/// and the dialog at 188 below are in no group.
		/// </summary>
		public const byte IdUIActivityPanelMain = 186;        //活动界面
		public const byte IdUIActivityLevelUp = 187;          //成长礼包活动界面
		public const byte IdUIActivityPurchaseNotice = 189;   //购买公告板

		//通用对话框
		public const byte IdUIDialogTitle = 188;           //大地图章节通关有引导，故新增对话框（且该对话框之后不再被调用）

		/// <summary>
		/// Activity award at 190 is in no group. Engrave tips, maze enemy troops, the Google
		/// binding dialog and alliance character rank, 191 to 194, are city panels.
		/// </summary>
		public const byte IdUIActivityAward = 190;
        public const byte IdUIEngraveTips = 191;            //铭刻气泡弹窗
        public const byte IdUIMazeEnemyTroops = 192;        //关卡“乱序回廊”辉光塔兵团信息
        public const byte IdUIGoogleAchevementDialog = 193; //Google账号绑定成功显示弹框
		public const byte IdUIAllianceCharRank = 194;

		public const byte IdExpeditionShop = 195; // 竞技场商店

		//掠夺
		public const byte IdUIPlunderMap = 216;
		public const byte IdUIPlunderRecord = 217;
		public const byte IdUIPlunderMain = 218;
		public const byte IdUIPlunderStatus = 222;
		public const byte IdUIPlunderFightSucceed = 219;  //掠夺战斗胜利

        /// <summary>
        /// Resource war shop at 198 and help at 197 are city panels, while hero comment at 221 and
        /// gift preview at 240 are in no group.
        /// </summary>
        public const byte IdUIResourceWarShop = 198; //资源战商店
        public const byte IdHeroComment = 221; //英雄点评
        public const byte IdHelp = 197; //帮助界面
        public const byte IdUIGiftPreview = 240; //礼包预览界面
		//联盟战
		public const byte IdAllianceBattleBegin = 233; //联盟战开始
		public const byte IdAllianceBattleNumber = 234; //联盟战倒计时
		public const byte IdAllianceBattleSingUp = 199;  //联盟战报名
		public const byte IdAllianceBattleShop = 200;  //联盟战商店
		public const byte IdAllianceBattleHistory = 201;  //联盟战历史记录
		public const byte IdAllianceBattleMain = 202;  //联盟战面板入口
		public const byte IdAllianceBattlingInfo = 205;  //联盟战战况面板
		public const byte IdAllianceBattleDonateMain = 206; //联盟战献祭面板
		public const byte IdAllianceBattleDonateSelect = 207; //联盟战献祭道具选择
		public const byte IdAllianceBattleFailed = 211; //联盟战战斗失败
		public const byte IdAllianceBattleFight = 209; //联盟战战斗面板
		public const byte IdAllianceBattleResult = 210; //联盟战结算面板
        public const byte IdAllianceBattleAnalytics = 212; //联盟战数据面板
		public const byte IdAllianceBattleTelenologymain = 213; //联盟战科技面板
		public const byte IdAllianceBattleTelenologyLvUp = 214;//联盟战科技升级界面
		public const byte IdAllianceBattleTelenologyLvUpSucceed = 215; //科技升级成功表现

		public const byte IdAllianceLevelUp = 231;

		public const byte IdAllianceResult = 232; //联盟结算，团长移交
		public const byte IdAlliancePropSelect = 241; //联盟战道具界面
		/// <summary>
		/// Alliance level up at 231, result at 232 and prop select at 241 are city panels; the
		/// shared buy dialog at 225 is in no group.
		/// </summary>
		public const byte IdBuyDialog = 225; //联盟战和竞技场的购买对话框


		/// <summary>
		/// At 242 this is the highest id declared, and it is in no group. That leaves 13 free byte
		/// values, 243 to 255; a constant of 256 would not compile as a byte.
		/// </summary>
		public const byte IdUIHeroContact = 242; // 兵团羁绊

        /// <summary>
        /// 登陆页面
        /// </summary>
        public static byte[] LoginPanels =
        {
            IdUILoginMain, 
            IdUILoginServer,    
            IdUILoginAccount,
        };

        /// <summary>
        /// 所有常驻页面
        /// </summary>
        public static byte[] AllExistPanels = 
        {		
			IdUIDialog,
			IdUITips,
			IdUILevelLoading,
			IdUIShare,
			IdConnect,
			IdAllianceBattleFight,
		};

        /// <summary>
        /// 非战斗页面
        /// </summary>
        public static byte[] CityPanels =
        {
            IdUIMail, IdUIMailInfo, IdUIMailReward,
            IdUIHeroList, IdUIHeroInfo, IdUIHeroUpgradeStar, IdUIHeroUpgradeQuality,
            IdUIMain, IdUIMainHead, IdUIMainInfo, IdUIMainName, IdUIMainActive,
            IdUIFightSelect, 
            IdUIMissionInfo,
            IdUIFightMap,
            IdUIWipeOutOnce, IdUIWipeOutTenth,
            IdUIBagSell, IdUIBag, IdUIBagInfo, IdUIBagItemDetail,
			IdUIHud, IdUIAssist,
            IdUIComposeEquip, IdUIComposeInfo, IdUIStregth, IdUICompose,
			IdUIShop, IdUIShopBuy,
            IdUIMall, IdUIMallBuy,
            IdUIShopAutoSell,
            IdUISign, IdUISignGain, IdUISignTips,
            IdUITipsInfo, 
            IdUIEveryDayFight, IdUIEveryDayFightLevel,
			IdUIArenaMain, IdUIArenaPlayerInfo, IdUIArenaRanking, IdUIArenaRecord, IdUIArenaRule, IdUIArenaFightResult,
            IdUIArenaShare, IdUIArenaFight, IdUIArenaShareChat,
			IdUIVip, 
			IdUIBoxMain, IdUIBoxGet,
			IDUIHeroGain,IdUIUseBagItem, 
			IDUITaskMain, IDUITaskDaily,
			IdUIExpeditionMain,
			IdUIBookHeroMain, IdUIBookHeroGroup, IdUIBookEquipMain, IdUIBookEquipInfo,IdUISkillTips,
			IdUIChatMain, IdUIChatBlackList, IdUISingleChat,

            IdUIStory, // story界面

			IdUIAllianceMain, IdUIAllianceManager, IdUIAllianceBegin, IdUIAllianceApply, IdUIAllianceSetNotice,IdUIAllianceSetting, IdUIAlliancePromote,
            IdUIAllianceWorship, IdUIAllianceWorshipReward,
            IdUIPan, IdUIPanRecharge, IdUIfunctionTips, IdUITeamLevelUp, IdUIBoxGift,
			IdUIPhysicalTips, IdUIArenaTipsHistory,
            IdUIGainNewHero,
            IdUIAllianceIcon,
            IdUIBagMallBox,
            IDUITaskReward,
            IdUIAttachMagic,
            IdUIMazeMain, IdUIMazeSelect,
            IdUIPropsSelect, IdUIPropsCombine,
			IdUILotteryMain, IdUILotteryShowList, IdUILotteryOpen, IdUILotteryGainSingle, IdUILotteryGainMulti,IdUIGameNotice,
			IdUIGameSetting,
			IdUIFriendMain,
			IdUIMazePreview, IdUIMazeInfo,
			IdUILanuageSetting,
			IdUIAllianceTuituList, IdUIAllianceDamageList, IdUIAllianceAllStar, IdUIAllianceTuitu,
			IdUIAllianceFightDrop, IdUIAllianceRewardList,
			IdUIAllianceDropList, IdUIAllianceRewardQueue,
			IdUIExclusiveEquip,IdUIExclusiveRefresh,
			IdUIExclusiveFight,IdUIExclusiveFightSucceed,IdUIExclusiveFightFail,
			IdUIActivityPanelMain,
			IdUIAllianceBossMissionInfo,
			IdUIEngraveTips,
			IdUIMazeEnemyTroops,
			IdUIGoogleAchevementDialog,
			IdUIAllianceCharRank,
			IdExpeditionShop,
			IdUIVipInScene,
			IdHelp,
			IdUIResourceWarShop,
			IdAllianceBattleSingUp,IdAllianceBattleShop,IdAllianceBattleHistory,IdAllianceBattleMain,
			IdUIDialogAllaianceBattle, 204,
			IdAllianceBattlingInfo,IdAllianceBattleDonateMain, 207, 208,
			IdAllianceBattleFight,IdAllianceBattleResult, 211,
			IdAllianceBattleAnalytics,
			IdAllianceBattleTelenologymain,IdAllianceBattleTelenologyLvUp,IdAllianceBattleTelenologyLvUpSucceed,
			IdUIPlunderMap, IdUIPlunderRecord, IdUIPlunderMain,IdUIPlunderStatus, IdUIPlunderFightSucceed, IdUIResourceWarShop,
			IdAllianceLevelUp,
			IdAllianceResult,
			IdAllianceBattleBegin,
			IdAllianceBattleNumber,
			IdAlliancePropSelect,
        };

		/// <summary>
		/// 战斗页面
		/// </summary>
		public static byte[] FightPanels =
		{
			IdUIFightField, IdUIFightPause, IdUIFightWin, IdUIFightLose,
			IdUIFightData,
			IdUIExpeditionSelect, IdUIExpeditionWin, IdUIEXpeditionLose,
			IdUIMazeFightPrepare, IdUIMazeFightFiled, IdUIMazeFightWin, IdUIMazeFightLose,
			IdUIMazePause, IdUIMazeWalk, IdUICityBoxReward, IdUIMazeOver,IdUIVirtualFight,
			IdUIAllianceFightResult,
		};

		/// <summary>
		/// 金币钻石隐藏页面
		/// </summary>
		public static byte[] TopMoneyHidePanels =
		{
			IdUIMainInfo,
			IdUIFightSelect,
			IdUIHeroUpgradeQuality,
			IdUIArenaRanking,
			IDUITaskMain,IDUITaskDaily,
			IdUIGameSetting,
		};
	}
}
