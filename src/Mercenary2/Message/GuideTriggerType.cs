namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// Value 16 is not assigned. End, at 19, is one past the last trigger.
    /// </summary>
    public enum GuideTriggerType
    {
        Null = 0,       // 无
        LeadInEnd = 1,  // 剧情结束
        ShowPanel = 2,  //显示界面
        HidePanel = 3,  //隐藏界面
        HasHeroNumOfWar = 4,   //战斗界面可上场英雄发生变化
        EmergyFull = 5,  // 怒气满
        WarEnd = 6, //战斗结束
        OverMission = 7, //通关副本
        FunctionOpen = 8, //  功能开启
        /// <summary>
        /// Passing 0 as the task id matches any finished task.
        /// </summary>
        FinishTask = 9,  // 完成任务  参数为指定任务ID 若无需指定任务，则参数传0
        NextGuide = 10,   // 完成指定引导 // 等待指定引导完成
        OnFinishStory = 11,   // 剧情播放完成时发送
        OnVirtualBattle = 12,   // 虚拟战斗结束
        OnReleaseSkill = 13, // 释放指定技能（目前战斗中特定情况使用，单独通知，之后也会通知技能使用。） // 等待技能释放
        OnVipLevelUp = 14,   // VIP等级提升通知
        OnPlayerLevelUp = 15,   // 玩家等级提升通知
        OnBuildingOpen = 17,   // 主UI中指定建筑可见
        OnStayPanel = 18,
        End = 19 // 结束
    }
}
