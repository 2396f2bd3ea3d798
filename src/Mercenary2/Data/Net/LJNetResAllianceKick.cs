using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the alliance kick reply to the Alliance data as a change result.
    /// </summary>
    public class LJNetResAllianceKick : LJAllianceKickResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceKickResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAlliance.OPAllianceKickRes op = new LJDtAlliance.OPAllianceKickRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAlliance, op));
        }
    }
}
