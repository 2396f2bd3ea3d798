using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Tells the Alliance data that the worship reward was taken (a change result).
    /// </summary>
    public class LJNetResAllianceWorshipReward : LJAllianceGetWorshipAwardResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceGetWorshipAwardResultCmd; }
        }

        public void ProcessMessage()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAlliance, new LJDtAlliance.OPAllianceWorshipRewardRes()));
        }
    }
}
