/*
 * The counterpart of the add-blacklist message, with the same single string CharId naming the
 * player to remove.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 移除聊天黑名单
    /// </summary>
    public class LJChatRemoveBlacklistProtocol : LJClientSendProtocolBase
    {

        public LJChatRemoveBlacklistProtocol()
        {

        }

        /// <summary>
        /// 玩家id
        /// </summary>
        public string CharId { get; set; }

    }
}
