namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Error numbers the server sends in LJErrorProtocol.ErrorCode; the message text key is "E_S"
    /// followed by the number. Gift code errors run from ERR_INVALID_CODE to 3599.
    /// </summary>
    public enum LJDataConstCode
    {
        ERR_DUPLICATE_LOGIN = 1001,
        ERR_PLATFORM_VERIFY_FAILED = 1002,
        ERR_WRONG_APP_VERSION = 1003,
        ERR_MAIL_NOT_FOUND = 1101,
        ERR_TASK_NOT_COMPLETE = 1102,
        ERR_SIGNED_TODAY = 1103,
        ERR_SWEEP_NOT_THREE_STAR = 1201,
        ERR_SWEEP_NOT_ENOUGH = 1202,
        ERR_ARENA_DEFFENSE_CHANGED = 1301,
        ERR_ARENA_NO_CHALLENGE_TIMES = 1302,
        ERR_PEAK_HERO_IN_TWO_TEAMS = 1303,
        ERR_ITEM_NOT_ENOUGH = 1401,
        ERR_MONEY_NOT_ENOUGH = 1402,
        ERR_SHOP_SOLD_OUT = 1403,
        ERR_MAZE_NO_COUNT = 1503,
        ERR_MAZE_NOT_NEIGHBOUR = 1506,
        ERR_EXPEDITION_NO_RESET = 1601,
        ERR_EXPEDITION_NO_BOX = 1603,
        ERR_INVALID_ALLIANCE = 1651,
        ERR_INVALID_ALLIANCE_CHANGE = 1652,
        ERR_ALLIANCE_NOT_FOUND = 1653,
        ERR_ACTIVITY_FIGHT_VICTORY_TIMES_LIMIT = 1801,
        ERR_HERO_LIMIT = 2701,
        ERR_INVALID_CODE = 3500,
    }
}
