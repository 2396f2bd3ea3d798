/*
 * Request object built on LJCharResourceDelayExploreProtocol; its ProtocolCode is always
 * LJCharResourceDelayExploreCmd, and ToMessage returns the very same instance, typed as
 * LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqLJCharResourceDelayExplore : LJCharResourceDelayExploreProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharResourceDelayExploreCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
