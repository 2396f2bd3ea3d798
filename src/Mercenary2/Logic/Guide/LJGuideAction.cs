namespace Cymevel.Mercenary2.Logic.Guide
{
    /// <summary>
    /// 表示引导的执行动作
    /// </summary>
    public interface LJGuideAction
    {
        /// <summary>
        /// 执行动作
        /// </summary>
        /// <param name="guideID">当前执行动作的引导ID</param>
        void DoAction(int guideID);
    }
}
