namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// 剧情触发类型
    /// </summary>
    public enum StoryTriggerType
    {
        /// <summary>
        /// End, at 13, is one past the last trigger kind.
        /// </summary>
        Null = 0,       // 无
        StartFight = 1,  // 战斗开始的时候
        EndFight = 2,   // 结束战斗的时候
        FinishMissidNum = 3,   // 完成指定副本的个数
        /// <summary>
        /// Items here cover heroes, props, currency, equipment, materials, skill books and keys.
        /// </summary>
        GetItem = 4,   // 获得物品  ps:此物品包含 英雄、道具、货币、装备、材料、技能书、钥匙
        OpenPanel = 5,   // 打开指定UI界面
        FinishTask = 6,   // 完成指定任务
        KillBoss = 7,   // 击杀boss
        NextStory = 8, // 触发剧本已激活剧本
        EnterScreen = 9,   // 进入指定场景
        BattleWin = 10, // 战斗胜利
        BattleFail = 11, // 战斗失败
        OnPlayerLevelUp = 12,// 玩家等级提升时通知
        End = 13, // 结束
    }
}
