/*
 * Marks an LJPVEGetMapStarAwardProtocol payload as an outgoing request under the
 * LJPVEGetMapStarAwardCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqStarGiftGet : LJPVEGetMapStarAwardProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJPVEGetMapStarAwardCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
