namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 活动战斗开始
    /// </summary>
    public class LJActivityFightPrepareProtocol : LJFightPrepareBase
    {

        /// <summary>
        /// Adds activity selection fields to the shared fight-start data from LJFightPrepareBase.
        /// </summary>
        public LJActivityFightPrepareProtocol()
        {

        }

        /// <summary>
        /// 活动类型
        /// </summary>
        public int ActivityType { get; set; }

        /// <summary>
        /// 难度 1.简单 2.中等 3。困难
        /// </summary>
        public int HardLevel { get; set; }

    }
}
