namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 活动战斗结束
    /// </summary>
    public class LJActivityFightEndProtocol : LJFighteEndBase
    {

        /// <summary>
        /// Should carry the same ActivityType and HardLevel that were sent in the matching
        /// fight-start request.
        /// </summary>
        public LJActivityFightEndProtocol()
        {

        }


        ///活动类型
        public int ActivityType { get; set; }

        ///难度 1.简单 2.中等 3。困难
        public int HardLevel { get; set; }
    }
}
