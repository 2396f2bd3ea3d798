/*
 * Removes one friend, identified by the string FriendId; the message has no other fields of its
 * own.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 删除好友
    /// 
    /// </summary>
    public class LJFriendDeleteProtocol : LJClientSendProtocolBase
    {

        public LJFriendDeleteProtocol()
        {

        }

        /// <summary>
        /// 好友Id
        /// </summary>
        public string FriendId { get; set; }

    }
}
