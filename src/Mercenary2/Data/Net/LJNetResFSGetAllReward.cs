using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the fsget all reward reply to the Friends data as a change result.
    /// </summary>
    public class LJNetResFSGetAllReward : LJFriendGetAwardMoreResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJFriendGetAwardMoreResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtFriends.OPGetAllRewardRes op = new LJDtFriends.OPGetAllRewardRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtFriends, op));
        }
    }
}
