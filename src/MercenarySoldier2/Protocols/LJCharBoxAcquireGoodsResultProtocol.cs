/*
 * Reports, as a short, which item index of an opened box was taken.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJCharBoxAcquireGoodsResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 翻开宝箱的物品下标
        /// </summary>
        public short Index { get; set; }
    }
}
