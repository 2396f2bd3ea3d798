using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the fschange friend name reply to the Friends data as a change result.
    /// </summary>
    public class LJNetResFSChangeFriendName : LJFriendChangeNameResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJFriendChangeNameResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtFriends.OPChangeFriendNameRes op = new LJDtFriends.OPChangeFriendNameRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtFriends, op));
        }
    }
}
