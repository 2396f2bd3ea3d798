namespace Cymevel.Mercenary2.UI.Utils
{
    /// <summary>
    /// Error numbers the client shows itself through LJUIUtils.ShowUIErrorInfo (text key "E_S"
    /// followed by the number), in the number space of the server's LJDataConstCode: bands by
    /// feature (alliance 1650s, activities 1800s, resource war 2100s, mall 2200s, maze 2300s),
    /// clear of the numbers the server sends and of the small numbers screens pass directly.
    /// </summary>
    public enum LJErrorCode
    {
        ALLIANCE_LVUP_LEVEL_MAX = 1653,
        PLAYER_NULL_ALLIANCE = 1654,
        ALLIANCE_NOT_EXIST = 1655,
        ALLIANCE_ALREADY_HAVE = 1656,
        ALLIANCE_NEED_LEVEL = 1657,
        ACTIVITY_FUN_OPEN = 1802,
        PEAKED_IS_CLOSE = 1803,
        CHAT_SEND_TOO_FAST = 1901,
        CHAT_NO_PRIVATE_TARGET = 1902,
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
    }
}
