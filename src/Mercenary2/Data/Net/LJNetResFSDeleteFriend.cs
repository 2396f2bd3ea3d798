using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the fsdelete friend reply to the Friends data as a change result.
    /// </summary>
    public class LJNetResFSDeleteFriend : LJFriendDeleteResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJFriendDeleteResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtFriends.OPDeleteFriendRes op = new LJDtFriends.OPDeleteFriendRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtFriends, op));
        }
    }
}
