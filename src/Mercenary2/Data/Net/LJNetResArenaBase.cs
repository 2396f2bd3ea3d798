using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the arena base reply to the Arena data as a query result.
    /// </summary>
    public class LJNetResArenaBase : LJArenaCharInfoResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJArenaCharInfoResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtArena.OPArenaBaseResult op = new LJDtArena.OPArenaBaseResult();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtArena, op));
        }
    }
}
