using System;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Peak arena cooldown after a reset.
    /// </summary>
    public class LJSublimeArenaResetResultProtocol : LJClientReicveProtocolBase
    {
        public DateTime CoolDownTime { get; set; }
    }
}
