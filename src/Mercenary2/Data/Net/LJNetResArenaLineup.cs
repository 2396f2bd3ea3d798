using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the arena lineup reply to the Arena data as a change result.
    /// </summary>
    public class LJNetResArenaLineup : LJArenaChangeLineupResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJArenaChangeLineupResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtArena.OPArenaLineupResult op = new LJDtArena.OPArenaLineupResult();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtArena, op));
        }
    }
}
