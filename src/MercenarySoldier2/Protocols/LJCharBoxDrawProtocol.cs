namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 抽取宝箱物品
    /// </summary>
    public class LJCharBoxDrawProtocol : LJClientSendProtocolBase
    {

        /// <summary>
        /// Times is a short, so values above 32767 cannot be sent.
        /// </summary>
        public LJCharBoxDrawProtocol()
        {

        }

        /// <summary>
        /// 宝箱类型
        /// </summary>
        public LJBoxTypeEnum BoxType { get; set; }

        /// <summary>
        /// 抽取次数
        /// </summary>
        public short Times { get; set; }
    }
}
