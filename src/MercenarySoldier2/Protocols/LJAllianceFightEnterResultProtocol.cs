/*
 * Server result for entering an alliance fight, carrying only a FirstTime timestamp.
 */
using System;

namespace Cymevel.MercenarySoldier2.Protocols {
	public class LJAllianceFightEnterResultProtocol  : LJClientReicveProtocolBase
    {
        public DateTime FirstTime { get; set; }
    }
}
