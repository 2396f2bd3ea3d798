/*
 * Request object built on LJCharResourceAddDefendItemProtocol; its ProtocolCode is always
 * LJCharResourceAddDefendItemCmd, and ToMessage returns the very same instance, typed as
 * LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqLJCharResourceAddDefendItem : LJCharResourceAddDefendItemProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharResourceAddDefendItemCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
