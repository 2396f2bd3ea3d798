using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the alliance hand over reply to the Alliance data as a change result.
    /// </summary>
    public class LJNetResAllianceHandOver : LJAllianceHandOverResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceHandOverResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAlliance.OPAllianceHandOverRes op = new LJDtAlliance.OPAllianceHandOverRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAlliance, op));
        }
    }
}
