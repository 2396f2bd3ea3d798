using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Resource fight records.
    /// </summary>
    public class LJCharResourceWarRecodeResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// Key: the record id.
        /// </summary>
        public Dictionary<string, LJResourceRecodeInfo> RecodeInfos { get; set; }
    }
}
