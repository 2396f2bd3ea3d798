/*
 * Enums and delegate types for UI data: camps, dialog buttons, lineup sources, stand positions,
 * item categories, skill states, hero-gain sources, money display, fight levels, server states,
 * shop text, tips kinds, and callbacks for fight, skill, item and hero events.
 */
namespace Cymevel.Mercenary2.UI.Data
{
    //Data
    public enum Camp
    {
        JinWei = 1,
        TianZai = 2
    }

    public enum DialogStyle
    {
        OK,
        CLOSE,
        OK_CLOSE
    }

    public enum SourceType
    {
        LineUp,
        BackUp
    }

    /// <summary>
    /// Only Front is explicit, so Middle is 2, Back is 3 and All is 4.
    /// </summary>
    public enum StandCategory
    {
        Front=1,
        Middle,
        Back,
        All
    }

    /// <summary>
    /// All is 0 and the rest are spaced at 11, 12, 15, 17 and 18, so a new category needs its own
    /// value clear of these.
    /// </summary>
    public enum Category
    {
        All = 0,
        Equip = 11,
        Scroll = 12,
        Stone = 15,
        Frag = 17,
        Custom=18
    }

    public enum LJUISkillState
    {
        Enable,
        Disable
    }

    /// <summary>
    /// 引导方位
    /// </summary>
    public enum GuideDirection
    {
        LEFT = 1,
        RIGHT = 2
    }

    /// <summary>
    /// Values 0 to 18 are all taken, with DROPTYPE_ALL at 12 among the specific sources rather than
    /// last.
    /// </summary>
    public enum LJHeroGainDropType
    {
        NONE = 0,//无
        DROPTYPE_CASEBUY = 1,//招募英雄中直接诱爆购买
        DROPTYPE_ARENAGAIN = 2,//竞技场
        DROPTYPE_EXPEDITIONGAIN = 3,//远征商店后的奖励
        DROPTYPE_SHOPGAIN = 4,//商店
        DROPTYPE_PASSCASEAWARD = 5,//通关副本
        DROPTYPE_SPECIALSHOPGAIN = 6,//神秘商店
        DROPTYPE_ACTIVITYGAIN = 7,//关卡副本活动
        DROPTYPE_PVEGAIN = 8,//英雄列表祭天达到3星后的奖励或奖池
        DROPTYPE_MASTERTASKGAIN = 9,//主线任务
        DROPTYPE_ACTIVITYBUSINESS = 10,//七天乐活动商店
        DROPTYPE_MISSION=11,//指定副本中的招募
        DROPTYPE_ALL= 12,//全部
        DROPTYPE_SIGN=13,//每日签到
        DROPTYPE_GUILD=14,//联盟商店
        DROPTYPE_SOULBOX=15,//魂宝宝箱
        DROPTYPE_PEAKED=16,//巅峰竞技场
        DROPTYPE_FIGHTGAIN=17,//资源争夺战
        DROPTYPE_ALLIANCEBATTLEGAIN = 18//联盟战商店
    }

    //Main
    public enum MoneyState
    {
        None=0,
        Show3Normal,
        ShowArena,
        ShowExpedition,
        ShowShop,
        AllianceMain
    }

    /// <summary>
    /// One starts at 1, so each member's value equals its level number, with Four being 4.
    /// </summary>
    public enum FightLevel
    {
        One=1,
        Two,
        Three,
        Four
    }

    public enum NoOpenReason
    {
        None = 0,
        DateReason = 1,
        LevelReason = 2
    }

    /// <summary>
    /// Busy is 1 and the rest follow in order: Introduce 2, Full 3, Repairing 4.
    /// </summary>
    public enum ServerState
    {
        Busy=1,
        Introduce,
        Full,
        Repairing
    }

    /// <summary>
    /// 神秘商店貌似没有类型部分
    /// </summary>
    public enum LJShopTextType
    {
        GeneralShop =1,
        ExpeditionProgress=2,
        ArenaShop=3,
    }

    public enum HeadPositionType
    {
        LEFT = 1,
        RIGHT = 2,
    }

    /// <summary>
    /// Event callback types with no return value. The index-based ones take an int index, and the
    /// state-change ones pass the new state alongside it.
    /// </summary>
    public delegate void OnFightStart();
    public delegate void OnFightEnd();
    public delegate void OnAutoToggleClick(bool state);
    public delegate void OnFightOver();
    public delegate void OnGoButtonClick();
    public delegate void OnHpChange(float value);
    public delegate void OnMoneyChange(int totalMoney);
    public delegate void OnSkillButtonClick(int index);
    public delegate void OnSkillRelease(int index);
    public delegate void OnSkillStateChange(int index,LJUISkillState skillState);
    public delegate void OnHeroChange(int mainIndex, int subIndex);
    public delegate void OnHeroChangeReplay(int mainIndex, int subIndex, bool result);
    public delegate void OnHeroDead(int index);
    public delegate void OnHeroUnLock(int mainIndex, int subIndex);
    public delegate void OnItemInit(int index, int itemId);
    public delegate void OnItemStateChange(int index, LJUIItemState itemState);
    public delegate void OnItemButtonClick(int index);
    public delegate void OnItemRelease(int index);
    public delegate void OnItemQuickUse(int itemId);
    public delegate void OnMazeFightResult(int state);
    public delegate void OnPveFightPassBoxState(bool show);
    public delegate void OnProgressChange(int battleIndex,string curProgress,byte missiontype);
    public delegate void OnValueChange(int index, float value);

    public delegate void OnGetMagicBox(int totalCount);

    /// <summary>
    /// The position comes back through the out parameter, so every handler must assign pos. When
    /// several handlers share one delegate, the caller sees the last one's value.
    /// </summary>
    public delegate void OnGetPropsPosition(int index, out UnityEngine.Vector3 pos);

    public delegate void OnTimeChange(int time);

    /// <summary>
    /// Byte kinds numbered by order, from None 0 up to HeroInfo 4.
    /// </summary>
    public enum tipsType : byte
    {
        None = 0,         //无
        SignTips,         //签到
        WipeOutTips,      //英雄详情，歼灭提示
        FightTips,        //英雄详情，冲锋阵亡提示
        HeroInfo,         //英雄详情，英雄等级突破星级提示
    }

    /// <summary>
    /// Only None is explicit, so the rest run 1 to 14 in order, and an insertion renumbers every
    /// member after it.
    /// </summary>
    public enum WordsTipsType : byte
    {
        None = 0,         //无
        SignTips,         //签到界面，签到奖励提示
        ExpeditionMainTips,  //远征界面，远征规则提示
        ExchargePan,      //充值界面，充值提示
        MazeMainTips,     //迷宫界面，迷宫规则提示
        EveryDayFightTips,//每日副本预览界面，每日副本说明提示
        PlunderTips,      //夺宝界面， 夺宝说明
        AllianceRuleTips, // 联盟说明
        ActivitySevenDayTips, //七日活动提示
        AllianceMainRule, //联盟界面，规则
        ResourceFightRule,//资源争夺战，规则
        AllianceBattleRule,//联盟战，规则
        AllianceBattleShopRule,//联盟战，商店规则
        AllianceBattleDonateRule,//联盟战，捐献规则
        AllianceBattleTechnolgyRule,//联盟战，科技规则
    }
}
