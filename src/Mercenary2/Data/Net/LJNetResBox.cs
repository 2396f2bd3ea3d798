using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the box reply to the PlayerMe data as a query result.
    /// </summary>
    public class LJNetResBox : LJCharBoxInfosResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharBoxInfosResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPlayerMe.QPBoxInfoRes op = new LJDtPlayerMe.QPBoxInfoRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtPlayerMe, op));
        }
    }
}
