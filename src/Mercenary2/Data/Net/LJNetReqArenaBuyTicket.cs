/*
 * Request built on LJEmptyProtocol; its ProtocolCode is always LJArenaBuyTicketCmd, and ToMessage
 * returns the same instance, typed as LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqArenaBuyTicket : LJEmptyProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJArenaBuyTicketCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
