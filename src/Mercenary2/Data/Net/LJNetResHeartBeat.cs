/*
 * Empty-bodied protocol that answers the heartbeat code. ProcessMessage has no body, so a
 * heartbeat reply changes no data and sends no message.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResHeartBeat : LJEmptyProtocol, LJINetResponse
    {

        public LJNetResHeartBeat()
        {

        }

        #region LJINetResponse 成员

        public MercenarySoldier2.Protocols.LJProtocolCode ProtocolCode
        {
            get { return Cymevel.MercenarySoldier2.Protocols.LJProtocolCode.LJHeartPackeage; }
        }

        #endregion

        public void ProcessMessage()
        {

        }
    }
}
