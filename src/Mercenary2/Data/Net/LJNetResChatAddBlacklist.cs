using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Tells the PlayerMe data that a player was put on the blacklist (a change result).
    /// </summary>
    public class LJNetResChatAddBlacklist : LJChatAddBlacklistResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJChatAddBlacklistResultCmd; }
        }

        public void ProcessMessage()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, new LJDtPlayerMe.OPAddBlackListRes()));
        }
    }
}
