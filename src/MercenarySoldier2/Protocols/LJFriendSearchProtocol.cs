/*
 * A search request. SearchId is a string, so the id is sent as text and is not parsed here.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 搜索好友
    /// 
    /// </summary>
    public class LJFriendSearchProtocol : LJClientSendProtocolBase
    {

        public LJFriendSearchProtocol()
        {

        }

        /// <summary>
        /// 搜索的ID
        /// </summary>
        public string SearchId { get; set; }

    }

}
