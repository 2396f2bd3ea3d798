/*
 * Marks an LJPVEFightePrepareProtocol payload as an outgoing request under the
 * LJPVEFightePrepareCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqPVEFightPrepare : LJPVEFightePrepareProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJPVEFightePrepareCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
