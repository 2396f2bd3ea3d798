/*
 * Arena reset result, carrying only the CoolDownTime value.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
	public class LJArenaResetResultProtocol  : LJClientReicveProtocolBase
    {
        //竞技场结束时间
        public System.DateTime CoolDownTime { get; set; }
    }
}
