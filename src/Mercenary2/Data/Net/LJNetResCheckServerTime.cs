using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the check server time reply to the Login data as a query result.
    /// </summary>
    public class LJNetResCheckServerTime : LJServerTimeQueryResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJServerTimeQueryResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtLogin.OPCheckServerTimeRes op = new LJDtLogin.OPCheckServerTimeRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtLogin, op));
        }
    }
}
