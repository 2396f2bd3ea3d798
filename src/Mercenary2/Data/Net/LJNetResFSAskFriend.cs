using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the fsask friend reply to the Friends data as a change result.
    /// </summary>
    public class LJNetResFSAskFriend : LJFriendRequestResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJFriendRequestResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtFriends.OPAskFriendRes op = new LJDtFriends.OPAskFriendRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtFriends, op));
        }
    }
}
