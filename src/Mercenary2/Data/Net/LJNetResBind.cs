using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the bind reply to the Login data as a change result.
    /// </summary>
    public class LJNetResBind : LJCharBindResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharBindResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtLogin.OPBindAccountRes op = new LJDtLogin.OPBindAccountRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtLogin, op));
        }
    }
}
