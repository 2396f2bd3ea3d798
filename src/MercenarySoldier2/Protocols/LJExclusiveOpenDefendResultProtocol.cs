using System;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Plunder protection is on until DefendEndTime.
    /// </summary>
    public class LJExclusiveOpenDefendResultProtocol : LJClientReicveProtocolBase
    {
        public DateTime DefendEndTime { get; set; }
    }
}
