using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// The local notice that a link to a server is up. It answers the login data's connect query.
    /// </summary>
    public class LJNetResConnect : LJEmptyResultProtocol, LJINetResponse
    {
        public LJNetResConnect()
        {
            ConnectState = ConnectStateEnum.Connected;
        }

        public ConnectStateEnum ConnectState { get; protected set; }

        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJConnectResult; }
        }

        public virtual void ProcessMessage()
        {
            LJDtLogin.OPConnectStateRes op = new LJDtLogin.OPConnectStateRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtLogin, op));
        }
    }
}
