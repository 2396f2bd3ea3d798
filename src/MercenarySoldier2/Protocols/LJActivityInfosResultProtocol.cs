/*
 * Carries a list of activity state records, one LJActivityInfo each, on
 * LJClientReicveProtocolBase.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJActivityInfosResultProtocol : LJClientReicveProtocolBase
    {
        public List<LJActivityInfo> ActivityInfos;
    }
}
