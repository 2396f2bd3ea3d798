using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the char resource open defend result reply to the ResourceFight data as a change result.
    /// </summary>
    public class LJNetResCharResourceOpenDefendResult : LJCharResourceOpenDefendResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharResourceOpenDefendResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtResourceFight.OPCharResourceOpenDefendRes op = new LJDtResourceFight.OPCharResourceOpenDefendRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtResourceFight, op));
        }
    }
}
