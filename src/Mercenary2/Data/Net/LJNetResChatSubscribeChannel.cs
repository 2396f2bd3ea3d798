using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the chat subscribe channel reply to the PlayerMe data as a change result.
    /// </summary>
    public class LJNetResChatSubscribeChannel : LJChatSubscribeChannelResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJChatSubscribeChannelResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPlayerMe.OPSubscribeChannelRes op = new LJDtPlayerMe.OPSubscribeChannelRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, op));
        }
    }
}
