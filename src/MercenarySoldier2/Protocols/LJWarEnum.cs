namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 战报结果
    /// </summary>
    public enum LJWarResult
    {
        /// <summary>
        /// 胜利
        /// </summary>
        Success=1,
        /// <summary>
        /// 失败
        /// </summary>
        Fail=2,
    }

    /// <summary>
    /// 战报验证等级 
    /// 仅仅作为标记数据
    /// </summary>
    [System.Flags]
    public enum LJWarVaildLevel
    {
        /// <summary>
        /// 满物品，不做任何处理，表示有这个战斗力，不会出现物品填充问题
        /// </summary>
        Full = 1,
        /// <summary>
        /// 满血，这个战斗胜利的时候，双方英雄满血
        /// </summary>
        Health = 2,
        /// <summary>
        /// 排名
        /// </summary>
        Rank = 4,
        /// <summary>
        /// 仅胜利
        /// </summary>
        OnlyWin = 8,
        /// <summary>
        /// 连续危险验证 连续失败N场则中断 防止微观调控用
        /// </summary>
        ContinueFailTime = 16,
        /// <summary>
        /// 多次失败验证，N分钟内失败了N次以上中断 防止微观调控用 
        /// </summary>
        FailTime = 32,
        /// <summary>
        /// 破前3名 确保每次胜利都是稳过前三名的 不然不加分 不算胜利
        /// </summary>
        ThreeRank = 64,
        /// <summary>
        /// 连续危险验证 连续失败N场则中断 后果：跳过该条记录。例单号异常
        /// </summary>
        VaildedContinueIgnore = 128,
        /// <summary>
        /// 危险验证 N分钟内失败N次 后果：跳过该条记录
        /// </summary>
        VaildedPercentIgnore = 256,
        /// <summary>
        /// 没有验证，会导致积分增长但是不加分
        /// </summary>
        No = 0x8000,
    }

    /// <summary>
    /// 排名证明
    /// </summary>
    public enum LJWarRankEnum
    {
        /// <summary>
        /// None is 0, the default of an unset field. Timeout is 1, and the rank checks start at 10.
        /// </summary>
        None = 0,
        /// <summary>
        /// 判断超时
        /// </summary>
        Timeout = 1,
        /// <summary>
        /// 判断第一名，排名和括号里一样说明目击证人排名跟数据库里排名对不上
        /// </summary>
        One = 10,
        /// <summary>
        /// 判断第二名
        /// </summary>
        Two = 11,
        /// <summary>
        /// 判断第三名
        /// </summary>
        Three = 12
    }
}
