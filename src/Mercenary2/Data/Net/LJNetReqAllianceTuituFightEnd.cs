/*
 * Request object built on LJAllianceFightEndProtocol; its ProtocolCode is always
 * LJAllianceFightEndCmd, and ToMessage returns the same instance, typed as
 * LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqAllianceTuituFightEnd : LJAllianceFightEndProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceFightEndCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
