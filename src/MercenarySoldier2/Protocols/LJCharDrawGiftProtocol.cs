namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 解析礼包
    /// </summary>
    public class LJCharDrawGiftProtocol : LJClientSendProtocolBase
    {

        /// <summary>
        /// DrawGiftType says how GiftCode is handled.
        /// </summary>
        public LJCharDrawGiftProtocol()
        {

        }
        
        /// <summary>
        /// 礼包Code
        /// </summary>
        public string GiftCode { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public LJDrawGiftType DrawGiftType { get; set; }

    }
}
