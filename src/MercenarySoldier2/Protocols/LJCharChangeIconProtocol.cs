/*
 * A request to change an icon, sending only a hero id as an int, which defaults to zero.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 切换TF的ICON
    /// </summary>
    public class LJCharChangeIconProtocol : LJClientSendProtocolBase
    {

        public LJCharChangeIconProtocol()
        {

        }

        /// <summary>
        /// 英雄id
        /// </summary>
        public int HeroId { get; set; }

    }
}
