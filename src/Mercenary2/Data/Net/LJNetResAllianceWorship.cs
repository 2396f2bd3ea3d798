using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Tells the Alliance data that the worship went through (a change result).
    /// </summary>
    public class LJNetResAllianceWorship : LJAllianceWorshipResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorshipResultCmd; }
        }

        public void ProcessMessage()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAlliance, new LJDtAlliance.OPAllianceWorshipRes()));
        }
    }
}
