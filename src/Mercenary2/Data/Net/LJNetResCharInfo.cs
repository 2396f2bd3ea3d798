using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the char info reply to the Player data as a query result.
    /// </summary>
    public class LJNetResCharInfo : LJCharInfoResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharInfoResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPlayer.OPBaseRes op = new LJDtPlayer.OPBaseRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtPlayerMe, op));
        }
    }
}
