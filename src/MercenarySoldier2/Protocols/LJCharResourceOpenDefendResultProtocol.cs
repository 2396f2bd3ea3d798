using System;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Protection of point PointId was turned on.
    /// </summary>
    public class LJCharResourceOpenDefendResultProtocol : LJClientReicveProtocolBase
    {
        public int PointId { get; set; }

        public DateTime ExplorEndTime { get; set; }

        public DateTime DefendEndTime { get; set; }
    }
}
