using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Materials the character holds.
    /// </summary>
    public class LJExclusiveGetMaterialDetailsResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// Key: the material id as text.
        /// </summary>
        public Dictionary<string, LJMaterialDetail> MaterialDetails { get; set; }
    }
}
