/*
 * Marks an LJCharLabyrinthFlashProtocol payload as an outgoing request under the
 * LJCharLabyrinthFlashCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqMazeFlash : LJCharLabyrinthFlashProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharLabyrinthFlashCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
