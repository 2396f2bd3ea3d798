using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the char resource abandon result reply to the ResourceFight data as a change result.
    /// </summary>
    public class LJNetResCharResourceAbandonResult : LJCharResourceAbandonResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharResourceAbandonResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtResourceFight.OPCharResourceAbandonRes op = new LJDtResourceFight.OPCharResourceAbandonRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtResourceFight, op));
        }
    }
}
