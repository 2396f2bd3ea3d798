/*
 * Panel states and target name kinds, both numbered implicitly from 0: PanelStates runs from
 * Adjust to AllianceWorldAdjusted as 0 to 5, and TargetNameType runs from NONE to END as 0 to 8.
 */
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Data.ProtectedData;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public enum PanelStates
    {
        /// <summary>
        /// Reordering these members changes their numbers.
        /// </summary>
        Adjust = 0,
        Adjusted,
        Challenge,
        AllianceWorldAdjust,
        AllianceWorldChallenge,
        AllianceWorldAdjusted
    }

    /// <summary>
    /// 目标名称类型
    /// </summary>
    public enum TargetNameType
    {
        NONE,               //无
        CUSTOM,             //自定义
        HEROID,             //使用英雄ID获取目标名称
        HREOINDEX,          //使用英雄Index获取目标名称
        HEROINFO,           //英雄信息面板(图鉴)比较特殊
        BAGITEMID,          //使用背包道具ID获取目标名称
        HERODEAD,           //英雄死亡状态
        HEROBLUE,           //英雄出战状态
        END,                //未知类型
    }
}
