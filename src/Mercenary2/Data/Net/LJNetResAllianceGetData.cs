using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the alliance get data reply to the Alliance data as a query result.
    /// </summary>
    public class LJNetResAllianceGetData : LJAllianceGetDataResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceGetDataResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAlliance.OPAllianceAfterRes op = new LJDtAlliance.OPAllianceAfterRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtAlliance, op));
        }
    }
}
