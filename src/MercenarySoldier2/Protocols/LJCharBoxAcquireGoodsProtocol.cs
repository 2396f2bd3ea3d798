/*
 * A request to claim box goods. Its only field is a short Index, which defaults to zero.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 点击领取宝箱物品
    /// 序号
    /// </summary>
    public class LJCharBoxAcquireGoodsProtocol : LJClientSendProtocolBase
    {

        public LJCharBoxAcquireGoodsProtocol()
        {

        }

        public short Index { get; set; }

    }
}
