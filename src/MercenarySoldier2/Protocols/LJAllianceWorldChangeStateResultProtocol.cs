/*
 * Two alliance world results. The first reports one player's new enroll state, identified by
 * CharId, together with the updated enroll count. The second is a lineup change carrying two
 * fighter info strings, WarCharInfo1 and WarCharInfo2.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
	public class LJAllianceWorldChangeStateResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 改变的玩家
        /// </summary>
        public string CharId { get; set; }

        /// <summary>
        /// 改变后的状态
        /// </summary>
        public LJAllianceWorldEnrollStateTypeEnum EnrollState { get; set; }

        /// <summary>
        /// 报名人数
        /// </summary>
        public int EnrollNum { get; set; }
    }

    public class LJAllianceWorldChangeLineupResultProtocol : LJClientReicveProtocolBase
    {
        public string WarCharInfo1 { get; set; }

        public string WarCharInfo2 { get; set; }
    }
}
