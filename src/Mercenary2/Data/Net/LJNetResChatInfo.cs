using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the chat info reply to the PlayerMe data as a query result.
    /// </summary>
    public class LJNetResChatInfo : LJCharChatInfoResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharChatInfoResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPlayerMe.OPChatInfoRes op = new LJDtPlayerMe.OPChatInfoRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtPlayerMe, op));
        }
    }
}
