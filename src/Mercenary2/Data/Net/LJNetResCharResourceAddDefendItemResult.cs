using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the char resource add defend item result reply to the ResourceFight data as a change result.
    /// </summary>
    public class LJNetResCharResourceAddDefendItemResult : LJCharResourceAddDefendItemResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharResourceAddDefendItemResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtResourceFight.OPCharResourceAddDefendItemRes op = new LJDtResourceFight.OPCharResourceAddDefendItemRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtResourceFight, op));
        }
    }
}
