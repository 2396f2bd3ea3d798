/*
 * Alliance world fight replay result, wrapping a single LJFightReplay.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJAllianceWorldFightReplayResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 录像
        /// </summary>
		public LJFightReplay FightReplay { get; set; }
	}
}
