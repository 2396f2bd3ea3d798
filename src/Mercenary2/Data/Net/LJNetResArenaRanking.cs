using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the arena ranking reply to the Arena data as a query result.
    /// </summary>
    public class LJNetResArenaRanking : LJArenaTopInfosResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJArenaTopInfosResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtArena.OPArenaRankingResult op = new LJDtArena.OPArenaRankingResult();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtArena, op));
        }
    }
}
