namespace Cymevel.Mercenary2.UI.Data
{
    //Data
    public enum OperateType
    {
        None = 0,  /// 无
        Ok,        /// 确定
        Close,     /// 关闭
    }

    //Main
    public enum ESummonHero
    {
        CanSummon = 0, //可以召唤
        Summon,        //已召唤
        UnSummon       //无法召唤
    }

    /// <summary>
    /// None is zero, and the others are numbered explicitly from 1.
    /// </summary>
    public enum GameNoticeType
    {
	    None,
        MaintenanceNotice = 1,							//服务器维护公告
        MaintenanceWillNotice = 2,						//维护预警公告
        NormalNotice = 3,								//服务器通告
    };

    //-----------------------------------detail info-----------------------------------------
    public enum AnchorType
    {
        /// <summary>
        /// BOTTOM is 1, so TOP is 2, LEFT is 3 and RIGHT is 4.
        /// </summary>
        CENTER = 0,  //锚点中间位置
        BOTTOM = 1,  //锚点中间底部
        TOP,         //锚点中间顶部
        LEFT,        //锚点左边位置
        RIGHT,       //锚点右边位置
    }

    public enum LJUIItemState
    {
        /// <summary>
        /// Enable is zero, the default.
        /// </summary>
        Enable=0,
        Disbale,
    }

    //杀戮界面使用的button类型
    public enum ButtonText
    {
        GainWays = 0,    //“获得途径”
        Formula = 1,     //“合成公式”
        Equip = 2        //"装备"
    }

    //UIHelp的类型
    public enum HelpType
    {
        HeroSummon = 0, //英雄召唤的UIHelp
        HeroList  = 1, //英雄列表的UIHelp
    }

    public enum MailTemplate
    {
        Info = 0,
        Reward = 1
    }
}
