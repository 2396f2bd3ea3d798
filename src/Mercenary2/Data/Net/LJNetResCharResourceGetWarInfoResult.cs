using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the char resource get war info result reply to the ResourceFight data as a change result.
    /// </summary>
    public class LJNetResCharResourceGetWarInfoResult : LJCharResourceGetWarInfoResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharResourceGetWarInfoResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtResourceFight.OPCharResourceGetWarInfoRes op = new LJDtResourceFight.OPCharResourceGetWarInfoRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtResourceFight, op));
        }
    }
}
