using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Targets that hold chip MaterialChipId.
    /// </summary>
    public class LJExclusiveRefreshResultProtocol : LJClientReicveProtocolBase
    {
        public int MaterialChipId { get; set; }

        public List<LJRobableInfo> RobableInfos { get; set; }
    }
}
