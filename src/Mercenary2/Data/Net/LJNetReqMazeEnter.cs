/*
 * Marks an LJCharLabyrinthEnterProtocol payload as an outgoing request under the
 * LJCharLabyrinthEnterCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqMazeEnter : LJCharLabyrinthEnterProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharLabyrinthEnterCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
