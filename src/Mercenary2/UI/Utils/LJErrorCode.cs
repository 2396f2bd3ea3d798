namespace Cymevel.Mercenary2.UI.Utils
{
    /// <summary>
    /// Error numbers the client shows itself through LJUIUtils.ShowUIErrorInfo (text key "E_S"
    /// followed by the number), in the number space of the server's LJDataConstCode: bands by
    /// feature (alliance 1650s, activities 1800s, resource war 2100s, mall 2200s, maze 2300s, hero
    /// exclusive gear 2600s),
    /// clear of the numbers the server sends and of the small numbers screens pass directly.
    /// </summary>
    public enum LJErrorCode
    {
        ALLIANCE_LVUP_LEVEL_MAX = 1653,
        PLAYER_NULL_ALLIANCE = 1654,
        ALLIANCE_NOT_EXIST = 1655,
        ALLIANCE_ALREADY_HAVE = 1656,
        ALLIANCE_NEED_LEVEL = 1657,
        ALLIANCE_GOOD_NOT_ENOUGH = 1658,
        ALLIANCE_NOTICE_EMPTY = 1659,
        ALLIANCE_NOTICE_BADWORD = 1660,
        ALLIANCE_PRESBYTER_FULL = 1661,
        ALLIANCE_KICK_SUCCESS = 1662,
        ALLIANCE_BATTLE_NOT_CONDITION = 1663,
        ALLIANCE_BATTLE_SIGN_UP_COMPLETE = 1664,
        ALLIANCE_BATTLE_SHOP_JOB_ERR = 1665,
        ACTIVITY_FUN_OPEN = 1802,
        PEAKED_IS_CLOSE = 1803,
        ARENA_NO_REMAIN_TIMES = 1701,
        CHAT_SEND_TOO_FAST = 1901,
        CHAT_NO_PRIVATE_TARGET = 1902,
        CHAT_DIAMOND_NOT_ENOUGH = 1903,
        TASK_CONDITION_SHORT = 2001,
        RESOURCE_LEVEL_LOW = 2101,
        RESOURCE_GRAB_OTHER_RELIC = 2102,
        RESOURCE_GRAB_TARGET_IN_WAR = 2103,
        RESOURCE_GRAB_NUMBER_MAX = 2104,
        RESOURCE_GRAB_HAVE_NOT_END = 2105,
        RESOURCE_EXPLORE_LESS_ONE_HOUR = 2106,
        RESOURCE_HARVEST_SUCCESS = 2107,
        Error_MallGoodLevelLimit = 2201,
        EXPLORER_STEP_INFO_ONCE_CUR_STEP_NUMBER_LIMIT = 2301,
        NotEnoughMoneyOfGold = 2401,
        ErrorMsgSoulBoxVipNone = 2402,
        FightDropSelect = 2501,
        FightDropSameQualityError = 2502,
        ERROR_EXCLUSIVEEQUIPMENT_NEED_QUALITYLEVEL4 = 2601,
        ERROR_EXCLUSIVEEQUIPMENT_NEED_QUALITYLEVEL5 = 2602,
        ERROR_ENGRAVELEVELNOTFULL = 2603,
        ERROR_MATERIAL_NOT_ENOUGH = 2604,
    }
}
