/*
 * Handles the friend-system responses: claiming and giving friendship points, answering friend
 * requests, loading the friend, recommendation, request and reward lists, and searching for a
 * player to add. Each class extends its generated protocol type and returns its own command code.
 * In ProcessMessage it hands the whole response to an LJDtFriends result object through Res, then
 * posts that object with LJGame.Instance.SendMessage to the LJDtFriends data. The four list loads
 * go out as query results; the claims, gifts, request answers and the search go out as change
 * results.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    ///领取友情点
    public class LJNetResFSGetOneReward : LJFriendGetAwardResultProtocol, LJINetResponse
    {
        public LJNetResFSGetOneReward()
        {

        }

        /// <summary>
        /// Command code that matches this handler to the claim response; each of the ten classes in
        /// this file returns a different one.
        /// </summary>
        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJFriendGetAwardResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            // The claim result is wrapped in OPGetOneRewardRes and, like every action in this
            // file, posted as a change result.
            LJDtFriends.OPGetOneRewardRes result = new LJDtFriends.OPGetOneRewardRes();
            result.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtFriends, result));
        }
    }

    ///赠送友情点
    public class LJNetResFSGivePresent : LJFriendPresentXdlResultProtocol, LJINetResponse
    {
        public LJNetResFSGivePresent()
        {

        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJFriendPresentXdlResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            // A single gift is wrapped in OPGivePresentRes; the bulk gift below uses a separate
            // result type.
            LJDtFriends.OPGivePresentRes result = new LJDtFriends.OPGivePresentRes();
            result.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtFriends, result));
        }
    }

    ///一键赠送友情点
    public class LJNetResFSGivePresentAll: LJFriendAllPresentXdlResultProtocol, LJINetResponse
    {
        public LJNetResFSGivePresentAll()
        {

        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJFriendAllPresentXdlResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            // The bulk gift has its own result type, OPGiveAllPresentRes, separate from the
            // single-gift OPGivePresentRes, though both carry the full response.
            LJDtFriends.OPGiveAllPresentRes result = new LJDtFriends.OPGiveAllPresentRes();
            result.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtFriends, result));
        }
    }

    ///一键处理所有好友请求
    public class LJNetResFSOperateAllRequests : LJFriendAllRequestOptResultProtocol, LJINetResponse
    {
        public LJNetResFSOperateAllRequests()
        {

        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJFriendAllRequestOptResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            // The bulk answer to all pending requests is wrapped in OPOperateAllRequestsRes and
            // posted as a change result.
            LJDtFriends.OPOperateAllRequestsRes result = new LJDtFriends.OPOperateAllRequestsRes();
            result.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtFriends, result));
        }
    }

    ///处理一条好友请求(ispass为0表示拒绝,1为接受)
    public class LJNetResFSOperateOneRequests : LJFriendRequestOperateResultProtocol, LJINetResponse
    {
        public LJNetResFSOperateOneRequests()
        {

        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJFriendRequestOperateResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            // The handler does not read the outcome of the answer itself; the data layer receives
            // the whole response through Res in OPOperateOneRequestsRes.
            LJDtFriends.OPOperateOneRequestsRes result = new LJDtFriends.OPOperateOneRequestsRes();
            result.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtFriends, result));
        }
    }

    ///查询友情点页面的好友信息
    public class LJNetResFSQueryFriends : LJFriendGetCharInfosResultProtocol, LJINetResponse
    {
        public LJNetResFSQueryFriends()
        {
        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJFriendGetCharInfosResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            // The friend list is wrapped in OPFriendsRes and posted as a query result, not a
            // change result.
            LJDtFriends.OPFriendsRes result = new LJDtFriends.OPFriendsRes();
            result.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtFriends, result));
        }
    }

    ///查询友情点页面的推荐人信息
    public class LJNetResFSQueryRecommends : LJFriendGetStrangersResultProtocol, LJINetResponse
    {
        public LJNetResFSQueryRecommends()
        {
        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJFriendGetStrangersResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            // Recommended players arrive on the strangers protocol type,
            // LJFriendGetStrangersResultProtocol, and are wrapped in OPRecommendsRes as a query
            // result.
            LJDtFriends.OPRecommendsRes result = new LJDtFriends.OPRecommendsRes();
            result.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtFriends, result));
        }
    }

    ///查询友情点页面的请求验证信息
    public class LJNetResFSQueryRequests : LJFriendGetRequestInfosResultProtocol, LJINetResponse
    {
        public LJNetResFSQueryRequests()
        {
        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJFriendGetRequestInfosResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            // The pending request list is wrapped in OPRequestsRes and posted as a query result.
            LJDtFriends.OPRequestsRes result = new LJDtFriends.OPRequestsRes();
            result.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtFriends, result));
        }
    }

    ///查询友情点页面的奖励信息
    public class LJNetResFSQueryRewards : LJFriendGetAwardInfosResultProtocol, LJINetResponse
    {
        public LJNetResFSQueryRewards()
        {
        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJFriendGetAwardInfosResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            // The reward list is wrapped in OPRewardsRes and posted as a query result; claiming
            // one of those rewards comes back through the change handler at the top of this file.
            LJDtFriends.OPRewardsRes result = new LJDtFriends.OPRewardsRes();
            result.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtFriends, result));
        }
    }

    ///查询要添加的好友
    public class LJNetResFSSearchFriend: LJFriendSearchResultProtocol, LJINetResponse
    {
        public LJNetResFSSearchFriend()
        {
        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJFriendSearchResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            // Although it looks a player up, the search is posted as a change result wrapped in
            // OPSearchFriendRes, unlike the four list loads above.
            LJDtFriends.OPSearchFriendRes result = new LJDtFriends.OPSearchFriendRes();
            result.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtFriends, result));
            
        }
        
    }
}
