namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 远征复活
    /// </summary>
    public class LJExpeditionReliveProtocol : LJClientSendProtocolBase
    {

        /// <summary>
        /// IsLansquenet is the revive-type flag, with HeroId naming the mercenary to revive.
        /// </summary>
        public LJExpeditionReliveProtocol()
        {

        }

        /// <summary>
        /// 复活类型
        /// </summary>
        public bool IsLansquenet { get; set; }

        /// <summary>
        /// 复活雇佣兵Id
        /// </summary>
        public int HeroId { get; set; }

    }
}
