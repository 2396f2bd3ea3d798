/*
 * Request object built on LJAllianceWarResetProtocol; its ProtocolCode is always
 * LJAllianceWarResetCmd, and ToMessage returns the same instance, typed as
 * LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqAllianceTuituReset : LJAllianceWarResetProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWarResetCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
