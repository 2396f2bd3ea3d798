using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the alliance tuitu assign record reply to the AllianceTuitu data as a query result.
    /// </summary>
    public class LJNetResAllianceTuituAssignRecord : LJAllianceWarAssignRecordResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWarAssignRecordResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAllianceTuitu.QPAllianceTuituAssignRecordRes op = new LJDtAllianceTuitu.QPAllianceTuituAssignRecordRes();
            op.res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtAllianceTuitu, op));
        }
    }
}
