/*
 * Declares only integer-backed enums, with no methods or shared state. Each member carries an
 * explicit number, and many ranges have gaps or are written out of order. Reordering or renaming
 * members therefore keeps the numbers, but changing a number changes what any stored or exchanged
 * integer maps to. Casting an integer that no member lists still yields an enum value without
 * error. Where an enum has no zero member, its default value is an unnamed 0.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 解锁条件类型
    /// </summary>
    public enum LJConditionTypeEnum
    {
        /// <summary>
        /// Values fall in numeric bands: 1 to 9 plus 20, then 100 to 113, then 150 and 151, then
        /// 201 and 202. Numbers such as 6 or 10 are unused, so casting 6 gives an unnamed value. No
        /// member is 0, so default(LJConditionTypeEnum) matches none of them.
        /// </summary>
        AbsoluteDate = 1,
        ServerDate	= 2,
    	CreateCharDate = 3,
    	OffLineDate	= 4,
    	GetGiftDate = 5,
    	SendGiftDate = 7,
    	AbsoluteCreateChar = 8,
    	AbsoluteOfflineDate = 9,
    	DateLast = 20,

        /// <summary>
        /// The second band starts at 100 instead of continuing from 20, so a value's band can be
        /// told by its magnitude alone.
        /// </summary>
        CharLevel = 100,
    	Vip = 101,
    	Country = 102, 
    	GetNumber = 103,
    	DayGetNumber = 104,
    	ArenaTop = 105,
    	ArenaStatistics = 106,
    	HistoryCharge = 107,
    	HistorySpend = 108,
    	OnLineDate = 109,
    	Alliance = 110,
    	PVEProgress = 111,
    	Charge = 112,
    	VipExp = 113,
        OpenSumTimes = 150,
        OpenDayTimes = 151,
    	CreateCharDay = 201,
    	CharRangeVipExp = 202,
    }

    /// <summary>
    /// No member is 0, so a field of this type left unset holds a value outside 1 to 3.
    /// </summary>
    public enum LJContactAttributeType
    {
        AttrFixation = 1,
        AttrPercent = 2,
        Buff = 3,
    }

    public enum LJDelayExplorType
    {
        OneType = 1,
        TweType = 2,
    }

    public enum LJDiamonLogType
    {
        Get = 1,
        Spend = 2,
    }

    public enum LJDiscountOrDoubleCategoryType
    {
        PVE = 1,
        Shop = 2,
    }

    /// <summary>
    /// None is 0, so an unset field of this type reads as None rather than as Item.
    /// </summary>
    public enum LJDonationItemTypeEnum
    {
        None = 0,
        Item = 1,
        Stone = 2,
        Diamond = 3,
    }

    public enum LJDonationTypeEnum
    {
        Donation = 1,
        MoreDonation = 2,
        MostDonation = 3 ,
    }

    public enum LJDrawGiftType
    {
        Gernaral = 1,
        Gameview = 2,        
    }

    /// <summary>
    /// The numbers differ from LJMoneyTypeEnum for like-named members. Gold is 1 here and 10 there,
    /// and Diamond2 is 6 here and 3 there. A direct cast between the two enums therefore lands on a
    /// different member.
    /// </summary>
    public enum LJDropDownEnum
    {
        Gold = 1,
        Diamond = 2,
        XDL = 3,
        DragonCoin = 4,
        RacePoint = 5,
        Diamond2 = 6,
        /// <summary>
        /// The second group begins at 11, leaving 7 to 10 unused between Diamond2 and Item.
        /// </summary>
        Item = 11,
        Equipment = 12,
        Hero = 13,
        CharExp = 14,
        VipExp = 15,
        MysticCastleCoin = 16,
        Material = 17,
        Stamina = 18,
        AllianceCoin = 19,
        RecourceCoin = 20,
        Honour = 21,

        /// <summary>
        /// Stands apart at 101, well above the 11 to 21 group, so it can't be confused with any
        /// member above.
        /// </summary>
        SkillNumber = 101,
    }

    public enum LJDropRateContentType
    {
        SubDrop = 1,
        Item =3,
        Money = 4,
        ItemType = 5,
        ShopItem = 6,
        DownType = 7,
        /// <summary>
        /// 1024 is only a distinct marker value. The enum has no Flags attribute, and Item is 3,
        /// which is not a single bit, so members can't be OR-ed together to form All.
        /// </summary>
        All = 1024,
    }

    public enum LJDropRateType
    {
        Rate = 1,
        Number = 2,
    }

    public enum LJEGStartType
    {
        UnStart = 1,
        Start = 2,
    }

    /// <summary>
    /// None is 0 and the named grades run 1 to 5 with no gaps, so the numbers rise in the same
    /// order as the members are listed.
    /// </summary>
    public enum LJEquipmentEnum
    {
        None = 0,
        White = 1,
        Green = 2,
        Blue = 3,
        Purple = 4,
        Orange = 5,
    }

    /// <summary>
    /// Positions are 1 to 6 with no zero member, so a position-indexed array needs the value minus
    /// 1 or a seventh slot.
    /// </summary>
    public enum LJEquipmentPositionEnum
    {
        Pos1 = 1,
        Pos2 = 2,
        Pos3 = 3,
        Pos4 = 4,
        Pos5 = 5,
        Pos6 = 6,
    }

    public enum LJExchangeMoneyTypeEnum
    {
        Diamond2XDL = 1,
        Diamond2Gold = 2,
    }

    public enum LJFriendOnlineType
    {
        Online = 1,
        Leave = 2,
    }

    public enum LJFriendRequestOpt
    {
        Accept = 1,
        Refuse = 2,
    }

    public enum LJFunConditionType
    {
        Map = 1,
        Mission = 2,
    }

    public enum LJFunTypeEnum
    {
        War = 1,
        CallBox = 3,
        Arena = 4,
        Shop = 5,
        Alliance = 8,
        BurnExpedition = 9,
        ExchangeGold = 10,
        PhysicalBuy = 11,
        ShopSpecial = 12,
        Chat = 13,
        CharLabyrinth = 14,
        EquipMagic = 15,
        ItemMerge = 16,
        PVEActivity = 17,
        ExclusiveEquipment = 18,
        SublimeArena = 19,
        ResourceWar = 20,    
        AllianceWorld = 21,
        HeroContact = 22,   
    }

    public enum LJGuideFinishTypeEnum
    {
        CharBox = 1,
        HeroSkillUp = 2,
        HeroAddEquip = 3 ,
    }

    public enum LJHeroContactType
    {
        Possession = 1,
        HeroStar = 2,
        HeroLevel = 3,
        HeroQuality = 4,
        ExclusiveEqipment = 5,
    }

    public enum LJHeroStateTypeEnum
    {
        None = 0,
        Dispatching = 1,
    }

    /// <summary>
    /// None is 0. The named kinds start at 11, and Other sits alone at 100.
    /// </summary>
    public enum LJItemTypeEnum
    {
        None = 0,
        Equip = 11,
        Reel = 12,
        CharExp = 13,
        HeroExp = 14,
        HeroFrag = 15,
        Gold = 16,
        Frag = 17,
        Box = 18,
        FighteReel = 19,
        MagicAdd = 20,
        Relive = 21,
        Key = 22,
        Crystal = 23,
        BattleItemStuff = 30,
        BattleItem = 31,
        BattleDropItem = 32,
        ExclusiveMaterial = 33,
        ExclusiveMaterialChip = 34,
        ItemBox = 35,
        ShopGoods = 36,
        RobItem = 37,
        /// <summary>
        /// These three take 24 to 26, filling the gap between Crystal at 23 and BattleItemStuff at
        /// 30 even though they are listed after ItemBox. The written order doesn't decide the
        /// values.
        /// </summary>
        ExchangeItem = 24,
        StarLevelUpItem = 25,
        PlunderChip = 26,
        ChipPack = 38,
        TechnologyBook = 39,

        Other = 100,
    }

    public enum LJMailSendTypeEnum	//	邮件发放类型
    {
        None = 0,		//	无
        Auto = 1,		//	自动
        Event = 2,      //	系统（手动）
        Trigger = 3		//	事件触发
    }

    public enum LJMailTypeEnum	//	邮件类型（接收者）
    {
        None = 0,			//	无
        Notice = 1,			//	系统公告
        System = 2,			//	系统邮件
        Flat = 3,			//	平台公告
        ActiveAren = 4,		//	活动大厅
        Alliance = 5,		//	势力邮件
        Char = 100,			//	玩家邮件
    }

    public enum LJMapTypeEnum
    {
        None = 0,
        Common = 1,
        Elite = 2,
        Activity = 3,
        Expedition = 4,
        Labyrinth = 5,
        Alliance = 6,
        Exclusive = 7,
        ResourcePoint = 8,
        AllianceWorld = 9,
    }

    public enum LJMazeCellType
    {
        None = 0,
        Item = 1,
        Moster = 2,
        Boss = 3,
    }

    /// <summary>
    /// Starts at 0 and goes Up, Left, Down, Right. So (d + 2) % 4 gives the opposite direction:
    /// Left 1 maps to Right 3, and Up 0 maps to Down 2. Because 0 is named, the default value is
    /// Up.
    /// </summary>
    public enum LJMazeDirection
    {
        Up = 0,
        Left = 1,
        Down = 2,
        Right = 3,
    }

    public enum LJMazeState
    {
        Open = 1,
        Stop = 2,
    }

    public enum LJMissionTypeEnum
    {
        One = 1,
        Boss = 2,
        Elit = 3 ,
        Alliance = 4,
    }

    public enum LJMoneyOptEnum
    {
        Rechage = 1,
        Spend = 2,
        Reset = 3,
    }

    /// <summary>
    /// The Diamond entries take 1 to 4 and the other currencies take 10 to 24. VipExp, HeroPveExp
    /// and AllianceHonour sit alone at 100, 201 and 301, so gaps are large and numbers aren't
    /// contiguous.
    /// </summary>
    public enum LJMoneyTypeEnum
    {
        None = 0,
        Diamond = 1,
        Diamond1 = 2,
        Diamond2 = 3,
        DiamondTotal = 4,
        Gold =10,
        XDL = 11,
        StaminaPoint = 12,
        DragonCoin = 13,
        RacePoint = 14,
        MysticCastleCoin = 15,
        AllianceCoin = 16,
        Contribution = 17,
        CharExp = 21,
        SublimeCoin = 22,
        ResourceCoin = 23,
        Honour = 24,
        VipExp = 100,
        HeroPveExp = 201,
        AllianceHonour = 301,
    }

    /// <summary>
    /// Online is 0, so an uninitialized value of this type reads as Online, not Offline.
    /// </summary>
    public enum LJOnlineState
    {
        Online = 0,
        Offline = 1,
        BreakOff = 2,
    }

    public enum LJOperatingActivityTypeEnum
    {
        Rechage = 1,
        Vip = 2,
        Team = 3,
        Spend = 4,
        HeroPower = 5,
        UPLevelDiscount = 6 ,
        Desc = 7,
        SevenSign = 8,
        RechageVipExp = 9,
        VipChange = 10,
        DailyRecharge = 11 ,
        PVEDrop = 12,
        ShopRebate = 13,
        LimitTimeRecharge = 14,
        MonthCard = 15 ,
    }

    public enum LJOppositeTimeTypeEnum
    {
        Day = 1,
        Minute = 2,
    }

    /// <summary>
    /// Runs 17001 to 17008 consecutively with no zero member. A plain default value therefore
    /// matches none of them.
    /// </summary>
    public enum LJOptSubReasonTypeEnum
    {
        ResourcePointIncrease = 17001,
        ResourcePointOpenDefend = 17002,
        ResourcePointDelayExplore = 17003,
        ResourcePointDefendItem = 17004,
        ResourcePointAbandon = 17005,
        ResourcePointHarvest = 17006,
        ResourcePointGrab = 17007,
        ResourcePointRob = 17008,
    }

    public enum LJOptTypeEnum	//	操作类型
    {
        None = 0,					//	无
        CreateChar = 1,             //	创建角色
        Mail = 2,					//	邮件
        ImproveStar = 3,			//	英雄升星
        HeroSkillUp = 4,			//	英雄技能升级
        PVE = 5,					//	PVE
        EquipEnhance = 6,			//	装备强化
        EquipMerge = 7,				//	装备融合
        SellItem = 8,				//	物品出售
        ImproveQuality = 9,			//	英雄升品
        MergeHero = 10,				//	整合
        BuyGoods = 11,				//	商店购买
        CharBox = 12,				//	摇钱树开宝箱

        CharRename = 13,			//	玩家改名
        Activity = 14,              //	活动

        CharUpLevel = 15,			//	角色升级 
        Arena = 16,					//	竞技场
        Signin = 18,				//	签到		
        BuySkillPoint = 19,			//	购买技能点
        MasterTask = 20,			//	主线任务
        DailyTask = 21,				//	日常任务
        BurnExpedition = 22,		//	远征
        Lansquenet = 23,			//	雇佣英雄
        Chat = 24,					//	聊天输入
        ResetElite = 25,			//	重置精英关次数
        PVESweep = 26,				//	0元扫荡
        ShopSpecial = 27,			//	特价商店
        StarAward = 28,				//	开服活动

        AllianceCreate = 30,		//	创建联盟
        AllianceWorship = 31,		//	勇者膜拜
        AllianceWar = 32,			//	联盟宣战
        AllianceChapterPass = 33,   //	联盟章节通关
        Alliance = 34,				//	联盟邀请
        AllianceAutoGood = 35,		//	联盟自动授好
        AllianceImpeach = 36,		//	联盟弹劾
        UseItem = 40,				//  使用道具 
        PutOnEquip = 41,			//	穿戴装备
        CityBox = 42,               //	要塞宝箱

        VipChange = 43,				//	Vip变更 
        Wheel = 44,					//  大转盘抽奖
        PhysicalBuy = 45,			//	购买体力
        CodeGift = 46,				//	激活码领取礼包

        MysticCastle = 47,			//	军团幽魂塔
        Friend = 48,				//	好友
        ExclusiveEquipment = 49,	//	专属装备

        ShopGoods = 50,				//	商店商品
        ShopExpedition = 51,		//	远征商店商品
        ShopMatch = 52,				//	竞技场（舍赏台）商店商品
        ShopMysticCastle = 53,		//	军团幽魂塔商店商品
        ShopAlliance = 56,			//	联盟商店商品
        ShopResource = 57,			//	资源点商店商品
        ArenaDayReward = 60,		//	竞技场每日奖励
        OperatingActivity = 61,     //  运营活动
        ExclusiveCompose = 62,      //  专属装备合成
        ExclusiveRob = 63,          //  专属装备掠夺购买
        ExclusiveUpStar = 64,       //  专属装备升星
        ExclusiveImprove = 65, 	    //  专属装备进阶
        ExclusiveOpenDefend =66,    //  专属装备防守
        SublimeArena =70,           //  圣域争霸
        ResourcePoint = 71, 	    //  战役资源点
        AllianceWorld = 72, 	    //  联盟押镖
        AllianceTechnology = 73,	//  联盟科技研究
        AllianceDonate = 74,	    //  联盟科技捐献

        /// <summary>
        /// Automatic recovery entries start at 100, separate from the player actions below 100.
        /// </summary>
        AutoXDLRev	=	100,	//	结算自动恢复金矿
        AutoStaminaRev = 110,	//	自动恢复体力
        RewardVideo = 111,

        VipRecharge = 200,		//	VIP充值

        /// <summary>
        /// Each refresh value is its shop value plus 1000. For example, ShopGoods 50 becomes 1050
        /// and ShopAlliance 56 becomes 1056. Subtracting 1000 recovers the shop operation, and 1054
        /// and 1055 are absent just as 54 and 55 are.
        /// </summary>
        ShopGoodsRefresh = 1050,		//	商店商品刷新
        ShopExpeditionRefresh = 1051,		//	远征商店商品刷新
        ShopMatchRefresh = 1052,				//	竞技场（舍赏台）商店商品刷新
        ShopMysticCastleRefresh = 1053,		//	军团幽魂塔商店商品刷新

        ShopAllianceRefresh = 1056,			//	联盟商店商品
        ShopResourceRefresh = 1057,			//	资源点商店商品

        /// <summary>
        /// Listed after 1057 but valued 500, again showing that position in the list has no bearing
        /// on the number.
        /// </summary>
        GameManager = 500,		//	GM
        GmStatistics = 5001 ,   //  GM统计数据

        Test = 10000,			//	测试
    }

    public enum LJPresbyterOptType
    {
        Set = 1,
        Rescind = 2,
    }

    /// <summary>
    /// Three values, 1 to 3, with no zero member, so default(LJProfessionEnumType) names no
    /// profession.
    /// </summary>
    public enum LJProfessionEnumType
    {
        Strength = 1,
        Agility = 2,
        Intelligence = 3,      
    }
}
