using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the chat send message notify reply to the PlayerMe data as a change result.
    /// </summary>
    public class LJNetResChatSendMessageNotify : LJChatSendMessageNotifyProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJChatSendMessageNotifyCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPlayerMe.OPChatSendMessageNotify op = new LJDtPlayerMe.OPChatSendMessageNotify();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, op));
        }
    }
}
