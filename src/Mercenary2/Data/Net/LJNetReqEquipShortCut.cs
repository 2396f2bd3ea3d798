/*
 * Request built on LJHeroAutoPutOnEquProtocol; its ProtocolCode is always LJHeroAutoPutOnEquCmd,
 * and ToMessage returns the same instance, typed as LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqEquipShortCut : LJHeroAutoPutOnEquProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJHeroAutoPutOnEquCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
