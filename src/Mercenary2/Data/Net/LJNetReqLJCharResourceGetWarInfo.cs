/*
 * Request object built on LJCharResourceGetWarInfoProtocol; its ProtocolCode is always
 * LJCharResourceGetWarInfoCmd, and ToMessage returns the same instance, typed as
 * LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqLJCharResourceGetWarInfo : LJCharResourceGetWarInfoProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharResourceGetWarInfoCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
