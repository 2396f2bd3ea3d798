/*
 * A friend request carrying two strings, RequestId and Message, neither checked nor defaulted
 * here.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 发送好友请求
    /// 
    /// </summary>
    public class LJFriendRequestProtocol : LJClientSendProtocolBase
    {

        public LJFriendRequestProtocol()
        {

        }

        public string RequestId { get; set; }

        public string Message { get; set; }

    }
}
