/*
 * Request built on LJClientConnectProtocol; ProtocolCode is always LJConnect, and ToMessage
 * returns the same instance as LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqConnect : LJClientConnectProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJConnect; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
