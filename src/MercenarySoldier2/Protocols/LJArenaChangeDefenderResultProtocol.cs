/*
 * Arena defender change result, returning the new list of defenders.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols {
	public class LJArenaChangeDefenderResultProtocol  : LJClientReicveProtocolBase
    {
        public List<LJArenaCharInfo> Defenders { get; set; }
    }
}
