using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the alliance set notice reply to the Alliance data as a change result.
    /// </summary>
    public class LJNetResAllianceSetNotice : LJAllianceManifestoReworkResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceManifestoReworkResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAlliance.OPAllianceSetNoticeRes op = new LJDtAlliance.OPAllianceSetNoticeRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAlliance, op));
        }
    }
}
