using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the arena record reply to the Arena data as a query result.
    /// </summary>
    public class LJNetResArenaRecord : LJArenaRecordInfosResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJArenaRecordInfosResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtArena.OPArenaRecordResult op = new LJDtArena.OPArenaRecordResult();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtArena, op));
        }
    }
}
