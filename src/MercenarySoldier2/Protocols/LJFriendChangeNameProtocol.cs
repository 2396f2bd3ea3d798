/*
 * Sets a name for a friend. FriendId picks the friend and Name holds the new name; both are
 * strings.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 为好友改名
    /// 
    /// </summary>
    public class LJFriendChangeNameProtocol : LJClientSendProtocolBase
    {

        public LJFriendChangeNameProtocol()
        {

        }

        public string FriendId { get; set; }

        public string Name { get; set; }

    }
}
