using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the char resource grab end result reply to the ResourceFight data as a change result.
    /// </summary>
    public class LJNetResCharResourceGrabEndResult : LJCharResourceGrabEndResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharResourceGrabEndResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtResourceFight.OPCharResourceGrabEndRes op = new LJDtResourceFight.OPCharResourceGrabEndRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtResourceFight, op));
        }
    }
}
