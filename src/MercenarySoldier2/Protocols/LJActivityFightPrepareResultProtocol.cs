/*
 * Extends the fight-prepare result by one member only, the activity type as an int.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJActivityFightPrepareResultProtocol : LJFightePrepareResultProtocol {
        /// <summary>
        /// 活动类型
        /// </summary>
        public int ActivityType {
            get;
            set;
        }
    }
}
