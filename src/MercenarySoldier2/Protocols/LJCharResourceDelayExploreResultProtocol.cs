using System;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Exploring of point PointId was extended.
    /// </summary>
    public class LJCharResourceDelayExploreResultProtocol : LJClientReicveProtocolBase
    {
        public int PointId { get; set; }

        public DateTime ExplorEndTime { get; set; }

        public DateTime DefendEndTime { get; set; }
    }
}
