using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// All maps the character has opened.
    /// </summary>
    public class LJMapInfosResultProtocol : LJClientReicveProtocolBase
    {
        public List<LJMapInfo> MapInfos { get; set; }
    }
}
