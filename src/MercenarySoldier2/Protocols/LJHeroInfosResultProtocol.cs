using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// All heroes of the character.
    /// </summary>
    public class LJHeroInfosResultProtocol : LJClientReicveProtocolBase
    {
        public List<LJHeroInfo> HeroInfos { get; set; }
    }
}
