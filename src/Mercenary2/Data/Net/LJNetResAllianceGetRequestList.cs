using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the alliance get request list reply to the Alliance data as a change result.
    /// </summary>
    public class LJNetResAllianceGetRequestList : LJAllicanceGetRequestListResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllicanceGetRequestListResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAlliance.OPAllianceGetRequestListRes op = new LJDtAlliance.OPAllianceGetRequestListRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAlliance, op));
        }
    }
}
