/*
 * Wraps the expedition relive-result protocol as a network response; its ProcessMessage does
 * nothing, so receiving it sends no message to the data layer.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResExpeditionReborn : LJExpeditionReliveResultProtocol, LJINetResponse
    {
        public LJNetResExpeditionReborn()
        {

        }

        #region LJINetResponse 成员

        public MercenarySoldier2.Protocols.LJProtocolCode ProtocolCode
        {
            get { return Cymevel.MercenarySoldier2.Protocols.LJProtocolCode.LJExpeditionInfoResultCmd; }
        }

        #endregion

        public void ProcessMessage()
        {

        }
    }
}
