using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the arena buy ticket reply to the Arena data as a change result.
    /// </summary>
    public class LJNetResArenaBuyTicket : LJArenaBuyTicketResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJArenaBuyTicketResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtArena.OPArenaBuyTicketResult op = new LJDtArena.OPArenaBuyTicketResult();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtArena, op));
        }
    }
}
