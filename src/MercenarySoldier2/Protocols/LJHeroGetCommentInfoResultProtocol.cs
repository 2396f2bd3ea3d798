using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Comments on a hero.
    /// </summary>
    public class LJHeroGetCommentInfoResultProtocol : LJClientReicveProtocolBase
    {
        public List<LJHeroComment> Content { get; set; }
    }
}
