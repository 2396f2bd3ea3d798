using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the open alliance tuitu reply to the AllianceTuitu data as a change result.
    /// </summary>
    public class LJNetResOpenAllianceTuitu : LJAllianceWarOpenResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWarOpenResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAllianceTuitu.OPAllianceTuituOpenRes op = new LJDtAllianceTuitu.OPAllianceTuituOpenRes();
            op.res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAllianceTuitu, op));
        }
    }
}
