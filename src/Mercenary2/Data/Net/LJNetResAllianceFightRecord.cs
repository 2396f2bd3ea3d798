using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the alliance fight record reply to the AllianceTuitu data as a query result.
    /// </summary>
    public class LJNetResAllianceFightRecord : LJAllianceFightInfoResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceFightInfoResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAllianceTuitu.QPAllianceFightRecordRes op = new LJDtAllianceTuitu.QPAllianceFightRecordRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtAllianceTuitu, op));
        }
    }
}
