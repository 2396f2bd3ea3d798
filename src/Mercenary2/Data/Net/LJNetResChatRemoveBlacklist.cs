using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Tells the PlayerMe data that a player was taken off the blacklist (a change result).
    /// </summary>
    public class LJNetResChatRemoveBlacklist : LJChatRemoveBlacklistResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJChatRemoveBlacklistResultCmd; }
        }

        public void ProcessMessage()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, new LJDtPlayerMe.OPRemoveBlackListRes()));
        }
    }
}
