namespace Cymevel.Mercenary2.Logic.Guide
{
    /// <summary>
    /// 表示引导的执行条件
    /// </summary>
    public interface LJGuideCondition
    {
        /// <summary>
        /// 条件技能接口
        /// </summary>
        /// <param name="subCondition">子条件ID</param>
        /// <returns></returns>
        bool IsPassed(string subCondition);

        /// <summary>
        /// 新手引导配置的条件技能
        /// </summary>
        /// <param name="index">子条件编号</param>
        /// <returns></returns>
        bool IsPassed(int index);
    }
}
