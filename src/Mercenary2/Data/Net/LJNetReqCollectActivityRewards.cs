/*
 * Request object built on LJOperatingActivityReceiveProtocol; its ProtocolCode is always
 * LJOperatingActivityReceiveCmd, and ToMessage returns the same instance, typed as
 * LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqCollectActivityRewards : LJOperatingActivityReceiveProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJOperatingActivityReceiveCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
