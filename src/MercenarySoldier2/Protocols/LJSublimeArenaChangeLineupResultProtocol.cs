/*
 * Sublime arena lineup change result, returning three int defender lists, Defenders0 through
 * Defenders2.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJSublimeArenaChangeLineupResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 防守方信息
        /// </summary>
        public List<int> Defenders0 { get; set; }
        public List<int> Defenders1 { get; set; }
        public List<int> Defenders2 { get; set; }
    }
}
