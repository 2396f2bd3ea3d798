/*
 * Pairs the fields of LJHeroContactActiveProtocol with LJHeroContactActiveCmd; ToMessage returns
 * this same instance rather than building a new message.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqActiveHeroContact : LJHeroContactActiveProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJHeroContactActiveCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
