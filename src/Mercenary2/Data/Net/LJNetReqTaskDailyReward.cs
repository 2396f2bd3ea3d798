/*
 * Marks an LJGetDailyTaskAwardProtocol payload as an outgoing request under the
 * LJGetDailyTaskAwardCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqTaskDailyReward : LJGetDailyTaskAwardProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJGetDailyTaskAwardCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
