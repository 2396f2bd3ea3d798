/*
 * Marks an LJExclusiveGetMaterialDetailsProtocol payload as an outgoing request under the
 * LJExclusiveGetMaterialDetailsCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqLJExclusiveGetMaterialDetails : LJExclusiveGetMaterialDetailsProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJExclusiveGetMaterialDetailsCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
