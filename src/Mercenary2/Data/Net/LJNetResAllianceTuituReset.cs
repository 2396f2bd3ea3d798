using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the alliance tuitu reset reply to the AllianceTuitu data as a change result.
    /// </summary>
    public class LJNetResAllianceTuituReset : LJAllianceWarResetResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWarResetResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAllianceTuitu.OPAllianceTuituResetRes op = new LJDtAllianceTuitu.OPAllianceTuituResetRes();
            op.res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAllianceTuitu, op));
        }
    }
}
