using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the arena fight reply to the Arena data as a query result.
    /// </summary>
    public class LJNetResArenaFight : LJArenaChallengeResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJArenaChallengeResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtArena.OPArenaFightResult op = new LJDtArena.OPArenaFightResult();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtArena, op));
        }
    }
}
