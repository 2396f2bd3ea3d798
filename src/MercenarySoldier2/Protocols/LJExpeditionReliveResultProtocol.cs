/*
 * Revive result for an expedition fighter: whether the revived one is a mercenary, and that
 * fighter's current state.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJExpeditionReliveResultProtocol : LJClientReicveProtocolBase
    {
            /// <summary>
        /// 是否佣兵
        /// </summary>
        public bool IsLansquenet { get; set; }

        /// <summary>
        /// 武将信息
        /// </summary>
        public LJFighterInfo HeroInfo { get; set; }
    }
}
