/*
 * Client-sent query holding the client's time as a long value.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJServerTimeQueryProtocol : LJClientSendProtocolBase
    {
        /// <summary>
        /// 客户端时间
        /// </summary>
        public long ClientTime { get; set; }
    }
}
