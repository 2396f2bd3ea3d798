using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Chat state of the character: its blacklist and world channel use today.
    /// </summary>
    public class LJCharChatInfoResultProtocol : LJClientReicveProtocolBase
    {
        public List<ChatCharInfo> BlackList { get; set; }

        public int WorldUsedTimes { get; set; }
    }
}
