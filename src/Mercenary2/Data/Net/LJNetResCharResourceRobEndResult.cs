using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the char resource rob end result reply to the ResourceFight data as a change result.
    /// </summary>
    public class LJNetResCharResourceRobEndResult : LJCharResourceRobEndResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharResourceRobEndResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtResourceFight.OPCharResourceRobEndRes op = new LJDtResourceFight.OPCharResourceRobEndRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtResourceFight, op));
        }
    }
}
