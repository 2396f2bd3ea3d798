using System;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Whether point PointId is held, and until when.
    /// </summary>
    public class LJCharResourceGrabCheckResultProtocol : LJClientReicveProtocolBase
    {
        public int PointId { get; set; }

        public bool IsOccupy { get; set; }

        public DateTime OccupyEndTime { get; set; }
    }
}
