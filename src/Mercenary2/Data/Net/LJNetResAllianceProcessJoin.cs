using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the alliance process join reply to the Alliance data as a change result.
    /// </summary>
    public class LJNetResAllianceProcessJoin : LJAllianceRequestOperateResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceRequestOperateResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAlliance.OPAllianceProcessJoinRes op = new LJDtAlliance.OPAllianceProcessJoinRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAlliance, op));
        }
    }
}
