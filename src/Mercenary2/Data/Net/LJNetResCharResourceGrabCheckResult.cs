using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the char resource grab check result reply to the ResourceFight data as a change result.
    /// </summary>
    public class LJNetResCharResourceGrabCheckResult : LJCharResourceGrabCheckResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharResourceGrabCheckResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtResourceFight.OPCharResourceGrabCheckRes op = new LJDtResourceFight.OPCharResourceGrabCheckRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtResourceFight, op));
        }
    }
}
