using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Rounds of a peak arena challenge.
    /// </summary>
    public class LJSublimeArenaChallengeResultProtocol : LJClientReicveProtocolBase
    {
        public List<LJSublimeWarResult> WarResults { get; set; }
    }
}
