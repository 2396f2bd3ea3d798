using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the char resource grab result reply to the ResourceFight data as a query result.
    /// </summary>
    public class LJNetResCharResourceGrabResult : LJCharResourceGrabResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharResourceGrabResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtResourceFight.OPCharResourceGrabRes op = new LJDtResourceFight.OPCharResourceGrabRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtResourceFight, op));
        }
    }
}
