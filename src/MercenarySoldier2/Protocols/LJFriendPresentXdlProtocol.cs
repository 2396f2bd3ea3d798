/*
 * A gift request naming the receiving friend by string id. No amount field is sent.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 赠送自由币
    /// 
    /// </summary>
    public class LJFriendPresentXdlProtocol : LJClientSendProtocolBase
    {

        public LJFriendPresentXdlProtocol()
        {

        }

        public string FriendId { get; set; }

    }
}
