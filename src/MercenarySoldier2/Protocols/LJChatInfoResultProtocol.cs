/*
 * Chat state for a character: blocked players as ChatCharInfo records, how many world messages
 * were used, and the world channel cooldown as a DateTime.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJChatInfoResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 累积屏蔽列表
        /// </summary>
        public List<ChatCharInfo> BlackList { get; set; }

        /// <summary>
        /// 世界聊天条数
        /// </summary>
        public int WorldUsedTimes { get; set; }

        /// <summary>
        /// 世界聊天冷却剩余时间
        /// </summary>
        public System.DateTime WorldCoolDownTime { get; set; }
    }
}
