using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// The local notice that a link to a server went down. The login data passes it on to its
    /// change handlers.
    /// </summary>
    public class LJNetResDisConnect : LJNetResConnect
    {
        public LJNetResDisConnect()
        {
            ConnectState = ConnectStateEnum.DisConnected;
        }

        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJDisconnectResult; }
        }

        public override void ProcessMessage()
        {
            LJDtLogin.OPConnectStateRes op = new LJDtLogin.OPConnectStateRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtLogin, op));
        }
    }
}
