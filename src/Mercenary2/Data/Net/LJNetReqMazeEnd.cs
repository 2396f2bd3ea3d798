/*
 * Marks an LJCharLabyrinthWarEndProtocol payload as an outgoing request under the
 * LJCharLabyrinthWarEndCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqMazeEnd : LJCharLabyrinthWarEndProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharLabyrinthWarEndCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
