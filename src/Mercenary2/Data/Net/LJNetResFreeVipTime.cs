/*
 * Wraps the free auto-fight result protocol as a network response reporting
 * LJCharFreeAutoFightResultCmd. ProcessMessage is empty, so nothing is passed to the data layer.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResFreeVipTime : LJCharFreeAutoFightResultProtocol, LJINetResponse
    {
        public LJNetResFreeVipTime()
        {

        }

        #region LJINetResponse 成员

        public MercenarySoldier2.Protocols.LJProtocolCode ProtocolCode
        {
            get { return Cymevel.MercenarySoldier2.Protocols.LJProtocolCode.LJCharFreeAutoFightResultCmd; }
        }

        #endregion

        public void ProcessMessage()
        {

        }
    }
}
