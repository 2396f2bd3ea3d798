/*
 * A request with no fields of its own; only its type identifies the activity-information request.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 获取活动信息
    /// </summary>
    public class LJActivityInfosProtocol : LJClientSendProtocolBase
    {
        public LJActivityInfosProtocol()
        {
        }
    }
}
