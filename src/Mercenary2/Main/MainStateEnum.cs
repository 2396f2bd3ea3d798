namespace Cymevel.Mercenary2.Main
{
    #region MainStateEnum

    /// <summary>
    /// 主控流程的状态
    /// </summary>
    public enum MainStateEnum : byte
    {
        /// <summary>
        /// 未知
        /// </summary>
        None,

        /// <summary>
        /// 获取ServiceList
        /// </summary>
        GetInfomation,

        /// <summary>
        /// 版本校验
        /// </summary>
        CheckVersion,

        /// <summary>
        /// 资源校验
        /// </summary>
        CheckResource,

        /// <summary>
        /// 登录
        /// </summary>
        Login,

        /// <summary>
        /// 创建角色
        /// </summary>
        CreateRole,

        /// <summary>
        /// 主城
        /// </summary>
        City,

        /// <summary>
        /// PvE战斗
        /// </summary>
        PveBattle,

        /// <summary>
        /// Pvp战斗
        /// </summary>
        PvpBattle,

        /// <summary>
        /// 远征战斗
        /// </summary>
        ExpeditionBattle,

        /// <summary>
        /// 虚拟战斗
        /// </summary>
        VirtualBattle,

        /// <summary>
        /// 副本战斗
        /// </summary>
        DungeonsBattle,

        /// <summary>
        /// 下载资源
        /// </summary>
        DownLoadRes = 13,

        /// <summary>
        /// StartLoading is 12 and DownLoadRes is 13, although DownLoadRes is listed first. The
        /// implicit values above end at DungeonsBattle = 11.
        /// </summary>
        StartLoading = 12,

        /// <summary>
        /// Values are stored as a byte, so new states must stay below 256.
        /// </summary>
        PlunderBattle = 14,

        ResourceBattle = 15,

        #region 联盟战

        AllianceWorldBattle = 16,
        #endregion

        Quit
    }

    #endregion
}
