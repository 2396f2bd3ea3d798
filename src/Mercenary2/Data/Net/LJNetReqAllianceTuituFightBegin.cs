/*
 * Request object built on LJAllianceFightPrepareProtocol; its ProtocolCode is always
 * LJAllianceFightPrepareCmd, and ToMessage returns the same instance, typed as
 * LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqAllianceTuituFightBegin : LJAllianceFightPrepareProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceFightPrepareCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
