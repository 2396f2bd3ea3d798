/*
 * Request object built on LJCharResourceBuyGrabNumProtocol; its ProtocolCode is always
 * LJCharResourceBuyGrabNumCmd, and ToMessage returns the same instance, typed as
 * LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqLJCharResourceBuyGrabNum : LJCharResourceBuyGrabNumProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharResourceBuyGrabNumCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
