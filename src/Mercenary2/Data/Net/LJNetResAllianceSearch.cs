using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the alliance search reply to the Alliance data as a change result.
    /// </summary>
    public class LJNetResAllianceSearch : LJAllianceSearchResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceSearchResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAlliance.OPAllianceSearchRes op = new LJDtAlliance.OPAllianceSearchRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAlliance, op));
        }
    }
}
