using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the arena change enemy reply to the Arena data as a change result.
    /// </summary>
    public class LJNetResArenaChangeEnemy : LJArenaChangeDefenderResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJArenaChangeDefenderResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtArena.OPArenaChangeEnemyResult op = new LJDtArena.OPArenaChangeEnemyResult();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtArena, op));
        }
    }
}
