using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the char resource rob result reply to the ResourceFight data as a query result.
    /// </summary>
    public class LJNetResCharResourceRobResult : LJCharResourceRobResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharResourceRobResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtResourceFight.OPCharResourceRobRes op = new LJDtResourceFight.OPCharResourceRobRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtResourceFight, op));
        }
    }
}
