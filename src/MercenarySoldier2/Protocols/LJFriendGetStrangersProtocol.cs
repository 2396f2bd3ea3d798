/*
 * A request with no fields for recommended strangers; no count or filter is sent.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 获取推荐陌生人
    /// </summary>
    public class LJFriendGetStrangersProtocol : LJClientSendProtocolBase
    {

        public LJFriendGetStrangersProtocol()
        {

        }

    }
}
