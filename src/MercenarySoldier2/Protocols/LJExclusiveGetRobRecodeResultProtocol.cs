using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Plunder records of the character.
    /// </summary>
    public class LJExclusiveGetRobRecodeResultProtocol : LJClientReicveProtocolBase
    {
        public List<LJRobRecodeInfo> RobRecodes { get; set; }
    }
}
