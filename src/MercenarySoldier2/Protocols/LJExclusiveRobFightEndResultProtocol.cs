using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// End of a plunder fight: whether the chip was taken and what was gained.
    /// </summary>
    public class LJExclusiveRobFightEndResultProtocol : LJClientReicveProtocolBase
    {
        public bool IsRobSuccess { get; set; }

        public List<LJGoodsInfo> GoodsInfos { get; set; }
    }
}
