/*
 * Adds a player to the chat blacklist. The player id is a string, the same as in the
 * remove-blacklist message.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 添加聊天黑名单
    /// </summary>
    public class LJChatAddBlacklistProtocol : LJClientSendProtocolBase
    {

        public LJChatAddBlacklistProtocol()
        {

        }

        /// <summary>
        /// 玩家id
        /// </summary>
        public string CharId { get; set; }

    }
}
