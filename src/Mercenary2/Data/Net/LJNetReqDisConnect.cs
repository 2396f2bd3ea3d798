/*
 * Request built on LJEmptyProtocol; ProtocolCode is always LJDisconnect, and ToMessage returns the
 * same instance as LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqDisConnect : LJEmptyProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJDisconnect; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
