using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Resource points of one page of the map.
    /// </summary>
    public class LJCharResourceInfoResultProtocol : LJClientReicveProtocolBase
    {
        public int Page { get; set; }

        public int PointCount { get; set; }

        public int AlreadyAbandonNum { get; set; }

        public List<LJResourceInfo> ResourceInfos { get; set; }

        public Dictionary<string, LJResourceInfo> ResourceMsgs { get; set; }
    }
}
