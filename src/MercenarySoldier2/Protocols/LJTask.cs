using System;
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 领取任务
    /// </summary>
    public class LJGetMasterTasksResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 奖励一级分支成功
        /// </summary>
        public List<LJTaskInfo> TaskInfos { get; set; }
    }

    /// <summary>
    /// 奖励任务
    /// </summary>
    public class LJGetMasterTaskAwardResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 奖励的任务Id
        /// </summary>
        public int TaskId { set; get; }

        /// <summary>
        /// 奖励的物品
        /// </summary>
        public List<LJGoodsInfo> GoodsInfos { set; get; }

        /// <summary>
        /// 返回完成任务  领取完成之后，本任务可能会消失。然后有给下一个任务。
        /// </summary>
        public List<LJTaskInfo> TaskList { set; get; }
    }

    /// <summary>
    /// 任务信息
    /// </summary>
    public class LJTaskInfo
    {
        /// <summary>
        /// 任务Id编号
        /// </summary>
        public int TaskId { set; get; }

        /// <summary>
        /// 当前完成度
        /// </summary>
        public int CurrentValue { set; get; }

        /// <summary>
        /// 是否完成
        /// </summary>
        public bool IsComplete { set; get; }

        /// <summary>
        /// 是否已经奖励
        /// </summary>
        public bool IsAward { set; get; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime { set; get; }
    }

    /// <summary>
    /// 获取每日任务信息返回
    /// </summary>
    public class LJGetDailyTaskInfosResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// All daily tasks with progress, returned in full each time.
        /// </summary>
        public List<LJTaskInfo> TaskInfos { set; get; }
    }

    /// <summary>
    /// 领取完成每日任务奖励返回
    /// </summary>
    public class LJGetDailyTaskAwardResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 任务id
        /// </summary>
        public int TaskId { set; get; }
    }

    /// <summary>
    /// 观看视频返回
    /// </summary>
    public class LJCharRewardVideoResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 今日观看次数
        /// </summary>
        public int AlreadyVideoNum { set; get; }
    }

    /// <summary>
    /// 观看视频信息
    /// </summary>
    public class LJRewardVideoModel
    {
        /// <summary>
        /// 当日完成次数
        /// </summary>
        public int RewardVideoNum { set; get; }

        /// <summary>
        /// 最后观看时间
        /// </summary>
        public DateTime LastVideoTime { set; get; }
    }
}
