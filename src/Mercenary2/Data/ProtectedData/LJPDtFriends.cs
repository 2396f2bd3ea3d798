/*
 * Keeps the player's friends data: the friend list, recommended strangers, pending rewards and
 * incoming friend requests. The constructor registers four Part objects in the parts map, pairing
 * each query or operation parameter type with the Part that handles it. Query and Change only turn
 * parameters into network requests through netMgr. When the server replies, the response
 * parameters come back through SetQueryResult and SetChangeResult, where the Parts update the
 * lists on this shared instance and notify the registered handlers. SetNetManager therefore has to
 * run before any Query or Change.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtFriends : LJDtFriends, LJIPDtNet, LJIProtectedData
    {
        /// <summary>
        /// Each request type and its matching response type map to the same Part instance, so the
        /// Part that sends a request also applies its reply. OPPrivateChat is the only operation
        /// registered without a response type.
        /// </summary>
        public LJPDtFriends()
        {
            // Friends part.
            Part partFriends = new PartFriends(this);
            this.parts[typeof(QPFriends)] = partFriends;
            this.parts[typeof(OPFriendsRes)] = partFriends;
            this.parts[typeof(OPGivePresent)] = partFriends;
            this.parts[typeof(OPGivePresentRes)] = partFriends;
            this.parts[typeof(OPGiveAllPresent)] = partFriends;
            this.parts[typeof(OPGiveAllPresentRes)] = partFriends;
            this.parts[typeof(OPDeleteFriend)] = partFriends;
            this.parts[typeof(OPDeleteFriendRes)] = partFriends;
            this.parts[typeof(OPChangeFriendName)] = partFriends;
            this.parts[typeof(OPChangeFriendNameRes)] = partFriends;
            this.parts[typeof(OPPrivateChat)] = partFriends;

            // Recommends part.
            Part partRecommends = new PartRecommends(this);
            this.parts[typeof(QPRecommends)] = partRecommends;
            this.parts[typeof(OPRecommendsRes)] = partRecommends;
            this.parts[typeof(OPSearchFriend)] = partRecommends;
            this.parts[typeof(OPSearchFriendRes)] = partRecommends;
            this.parts[typeof(OPAskFriend)] = partRecommends;
            this.parts[typeof(OPAskFriendRes)] = partRecommends;

            //Reward part
            Part partRewards = new PartRewards(this);
            this.parts[typeof(QPRewards)] = partRewards;
            this.parts[typeof(OPRewardsRes)] = partRewards;
            this.parts[typeof(OPGetOneReward)] = partRewards;
            this.parts[typeof(OPGetOneRewardRes)] = partRewards;
            this.parts[typeof(OPGetAllReward)] = partRewards;
            this.parts[typeof(OPGetAllRewardRes)] = partRewards;

            //Request part
            Part partRequests = new PartRequests(this);
            this.parts[typeof(QPRequests)] = partRequests;
            this.parts[typeof(OPRequestsRes)] = partRequests;
            this.parts[typeof(OPOperateOneRequests)] = partRequests;
            this.parts[typeof(OPOperateOneRequestsRes)] = partRequests;
            this.parts[typeof(OPOperateAllRequests)] = partRequests;
            this.parts[typeof(OPOperateAllRequestsRes)] = partRequests;
        }

        /// <summary>
        /// Must be called before Query or Change, because every Part's QueryImp and ChangeImp send
        /// through this field; a null netMgr throws NullReferenceException once a matching
        /// parameter arrives.
        /// </summary>
        public void SetNetManager(Net.LJNetManager netMgr)
        {
            this.netMgr = netMgr;
        }

        /// <summary>
        /// Nothing is returned here; the Parts only send requests, and the lists are filled when
        /// SetQueryResult later receives the server's response parameters.
        /// </summary>
        public void Query(List<LJDtQueryParam> queryParams, DataQueryHandler queryHandler)
        {
            this.QueryImp(queryParams, queryHandler);
        }

        /// <summary>
        /// Entry point for response parameters; each one is handled by the Part registered for its
        /// type.
        /// </summary>
        public void SetQueryResult(List<LJDtOperationParam> operationParams)
        {
            this.SetQueryResultImp(operationParams);
        }

        /// <summary>
        /// Sends requests only; local lists change when SetChangeResult gets the replies.
        /// </summary>
        public void Change(List<LJDtOperationParam> operationParams)
        {
            this.ChangeImp(operationParams);
        }

        public void SetChangeResult(List<LJDtOperationParam> operationParams)
        {
            this.SetChangeResultImp(operationParams);
        }

        /// <summary>
        /// Handlers registered here receive the operation lists that the Parts pass to
        /// OnSetChangeResult.
        /// </summary>
        public void AddChangeHandler(DataChangeHandler handler)
        {
            this.AddChangeHandlerImp(handler);
        }

        public void DelChangeHandler(DataChangeHandler handler)
        {
            this.DelChangeHandlerImp(handler);
        }

        /// <summary>
        /// Handles the friend list itself: loading it, giving presents, deleting, renaming and
        /// private chat.
        /// </summary>
        protected class PartFriends : Part
        {
            public PartFriends(LJData data)
                : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                // this.data is the LJPDtFriends given to the constructor, so the cast reaches
                // netMgr and the lists.
                LJPDtFriends lplt = (LJPDtFriends)this.data;
                // Any other query type reaching this Part is ignored without notifying anyone.
                if (param is QPFriends)
                {
                    LJNetReqFSQueryFriends req = new LJNetReqFSQueryFriends();
                    lplt.netMgr.SendRequest(req);
                }
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtFriends lplt = (LJPDtFriends)this.data;
                if (param is OPFriendsRes)
                {
                    OPFriendsRes opfr = (OPFriendsRes)param;
                    // Replaces the whole list with the server's; a null list becomes empty so
                    // later loops can skip null checks.
                    lplt.Friends = opfr.Res.CharFriendInfos;
                    if (lplt.Friends == null)
                    {
                        lplt.Friends = new List<LJCharFriendInfo>();
                    }

                    this.OnSetQueryResult();
                }
            }

            /// <summary>
            /// Each matching branch sends exactly one request and changes no local state; the local
            /// update waits for the matching response type.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJPDtFriends lplt = (LJPDtFriends)this.data;
                if (param is OPGivePresent)
                {
                    OPGivePresent opgp = (OPGivePresent)param;
                    LJNetReqFSGivePresent req = new LJNetReqFSGivePresent();
                    // The operation's CharId is sent as the FriendId of the request.
                    req.FriendId = opgp.CharId;
                    lplt.netMgr.SendRequest(req);
                }

                if (param is OPGiveAllPresent)
                {
                    LJNetReqFSGivePresentAll req = new LJNetReqFSGivePresentAll();
                    lplt.netMgr.SendRequest(req);
                }

                if (param is OPDeleteFriend)
                {
                    OPDeleteFriend opdf = (OPDeleteFriend)param;
                    LJNetReqFSDeleteFriend req = new LJNetReqFSDeleteFriend();
                    req.FriendId = opdf.CharId;
                    lplt.netMgr.SendRequest(req);
                }

                if (param is OPChangeFriendName)
                {
                    OPChangeFriendName opcfn = (OPChangeFriendName)param;
                    LJNetReqFSChangeFriendName req = new LJNetReqFSChangeFriendName();
                    req.FriendId = opcfn.CharId;
                    req.Name = opcfn.Name;
                    lplt.netMgr.SendRequest(req);
                }

                // Goes out as a chat request carrying the friend's id, name and text; no reply
                // type for it is mapped to this Part, so it never changes the friend lists.
                if (param is OPPrivateChat)
                {
                    OPPrivateChat opcfn = (OPPrivateChat)param;
                    LJNetReqChatSendMessage req = new LJNetReqChatSendMessage();
                    req.PrivacyCharId = opcfn.CharId;
                    req.PrivacyCharName = opcfn.CharName;
                    req.Content = opcfn.Msg;
                    lplt.netMgr.SendRequest(req);
                }
            }

            /// <summary>
            /// opList holds the parameter only when it is a known response, but OnSetChangeResult
            /// is always called, so an unrecognised parameter notifies with an empty list.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                List<LJDtOperationParam> opList = new List<LJDtOperationParam>();
                LJPDtFriends lplt = (LJPDtFriends)this.data;

                if (param is OPGivePresentRes)
                {
                    OPGivePresentRes opgpr = (OPGivePresentRes)param;
                    // Local state is updated from the FriendId echoed in the response, not from
                    // the original request.
                    lplt.ProcessFriendGive(opgpr.Res.FriendId);
                    opList.Add(param);
                }

                // Sets IsSend on every cached friend without reading the response; with 5 friends,
                // all 5 flags become true. If Friends is null, nothing is marked but handlers are
                // still notified.
                if (param is OPGiveAllPresentRes)
                {
                    if (lplt.Friends != null)
                    {
                        for (int i = 0; i < lplt.Friends.Count; i++)
                        {
                            lplt.Friends[i].IsSend = true;
                        }
                    }
                    opList.Add(param);
                }

                if (param is OPDeleteFriendRes)
                {
                    OPDeleteFriendRes opdfr = (OPDeleteFriendRes)param;
                    // Removal uses the id returned by the server.
                    lplt.ProcessFriendDelete(opdfr.Res.FriendId);
                    opList.Add(param);
                }

                if (param is OPChangeFriendNameRes)
                {
                    OPChangeFriendNameRes opcfnr = (OPChangeFriendNameRes)param;
                    // Both the id and the new name come from the response, so the cached entry
                    // matches what the server applied.
                    lplt.ProcessFriendChangeName(opcfnr.Res.FriendId, opcfnr.Res.Name);
                    opList.Add(param);
                }

                this.OnSetChangeResult(opList);
            }
        }

        /// <summary>
        /// Handles strangers offered as possible friends, searching by id, and sending friend
        /// requests to them.
        /// </summary>
        protected class PartRecommends : Part
        {
            public PartRecommends(LJData data)
                : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtFriends lplt = (LJPDtFriends)this.data;
                if (param is QPRecommends)
                {
                    LJNetReqFSQueryRecommends req = new LJNetReqFSQueryRecommends();
                    lplt.netMgr.SendRequest(req);
                }
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtFriends lplt = (LJPDtFriends)this.data;
                if (param is OPRecommendsRes)
                {
                    OPRecommendsRes opfa = (OPRecommendsRes)param;
                    // Null becomes an empty list, as with the friend list.
                    lplt.Recommends = opfa.Res.StrangersInfos;
                    if (lplt.Recommends == null)
                    {
                        lplt.Recommends = new List<LJStrangersInfo>();
                    }

                    this.OnSetQueryResult();
                }
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJPDtFriends lplt = (LJPDtFriends)this.data;
                if (param is OPSearchFriend)
                {
                    OPSearchFriend oppel = (OPSearchFriend)param;
                    LJNetReqFSSearchFriend req = new LJNetReqFSSearchFriend();
                    req.SearchId = oppel.SearchId;
                    lplt.netMgr.SendRequest(req);
                }

                if (param is OPAskFriend)
                {
                    OPAskFriend op = (OPAskFriend)param;
                    LJNetReqFSAskFriend req = new LJNetReqFSAskFriend();
                    req.RequestId = op.CharId;
                    req.Message = op.Message;
                    lplt.netMgr.SendRequest(req);
                }
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                List<LJDtOperationParam> opList = new List<LJDtOperationParam>();
                LJPDtFriends lplt = (LJPDtFriends)this.data;

                if (param is OPSearchFriendRes)
                {
                    OPSearchFriendRes opfa = (OPSearchFriendRes)param;
                    // Unlike the query result, a null StrangersInfos is stored as it is, so
                    // Recommends may be null afterwards; the OPAskFriendRes branch checks for
                    // that.
                    lplt.Recommends = opfa.Res.StrangersInfos;
                    opList.Add(param);
                }

                // Drops the first recommended stranger whose CharId equals the RequestId in the
                // response; break stops after one removal. With ids [7, 9, 7] and RequestId 7 the
                // list becomes [9, 7].
                if (param is OPAskFriendRes)
                {
                    OPAskFriendRes opfqpr = (OPAskFriendRes)param;
                    if (lplt.Recommends != null)
                    {
                        for (int i = 0; i < lplt.Recommends.Count; i++)
                        {
                            if (lplt.Recommends[i].CharId == opfqpr.Res.RequestId)
                            {
                                lplt.Recommends.RemoveAt(i);
                                break;
                            }
                        }
                    }
                    opList.Add(param);
                }

                this.OnSetChangeResult(opList);
            }
        }

        /// <summary>
        /// Handles rewards received from friends: loading them with the remaining count, and
        /// claiming one or all of them.
        /// </summary>
        protected class PartRewards : Part
        {
            public PartRewards(LJData data)
                : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtFriends lplt = (LJPDtFriends)this.data;
                if (param is QPRewards)
                {
                    LJNetReqFSQueryRewards req = new LJNetReqFSQueryRewards();
                    lplt.netMgr.SendRequest(req);
                }
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtFriends lplt = (LJPDtFriends)this.data;
                if (param is OPRewardsRes)
                {
                    OPRewardsRes op = (OPRewardsRes)param;
                    // The remaining reward count is taken from the response along with the list.
                    lplt.RemainRewardNum = op.Res.RemainAwardXdlNum;
                    lplt.Rewards = op.Res.AwardInfos;
                    // A null AwardInfos is replaced with an empty list. Requests is also made
                    // non-null here.
                    if (lplt.Rewards == null)
                    {
                        lplt.Rewards = new List<LJFriendAwardInfo>();
                    }

                    // This also lets the Refuse branch in PartRequests call Requests.Clear without
                    // a null check once rewards have been queried.
                    if (lplt.Requests == null)
                    {
                        lplt.Requests = new List<LJFriendRequestInfo>();
                    }

                    this.OnSetQueryResult();
                }
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJPDtFriends lplt = (LJPDtFriends)this.data;
                if (param is OPGetOneReward)
                {
                    // A single reward is identified by the friend's id plus its money type, and
                    // both go in the request.
                    OPGetOneReward opor = (OPGetOneReward)param;
                    LJNetReqFSGetOneReward req = new LJNetReqFSGetOneReward();
                    req.FriendId = opor.CharId;
                    req.MoneyType = opor.MoneyType;
                    lplt.netMgr.SendRequest(req);
                }

                if (param is OPGetAllReward)
                {
                    LJNetReqFSGetAllReward req = new LJNetReqFSGetAllReward();
                    lplt.netMgr.SendRequest(req);
                }
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                List<LJDtOperationParam> opList = new List<LJDtOperationParam>();
                LJPDtFriends lplt = (LJPDtFriends)this.data;

                if (param is OPGetOneRewardRes)
                {
                    // Removes the reward matched by friend id and money type, then runs the same
                    // ProcessFriendGive update used after giving a present.
                    OPGetOneRewardRes opgorr = (OPGetOneRewardRes)param;
                    lplt.RemoveReward(opgorr.Res.FriendId, opgorr.Res.MoneyType);
                    lplt.ProcessFriendGive(opgorr.Res.FriendId);
                    opList.Add(param);
                }

                // Only the awards the server lists in AlreadyAwards are applied, each with the
                // same two calls as a single claim; 3 listed awards mean 3 RemoveReward and 3
                // ProcessFriendGive calls. A null list changes nothing, but handlers are still
                // notified.
                if (param is OPGetAllRewardRes)
                {
                    OPGetAllRewardRes opgarr = (OPGetAllRewardRes)param;
                    if (opgarr.Res.AlreadyAwards != null)
                    {
                        for (int i = 0; i < opgarr.Res.AlreadyAwards.Count; i++)
                        {
                            LJFriendAwardInfo info = opgarr.Res.AlreadyAwards[i];
                            lplt.RemoveReward(info.CharId, info.MoneyType);
                            lplt.ProcessFriendGive(info.CharId);
                        }
                    }
                    opList.Add(param);
                }

                this.OnSetChangeResult(opList);
            }
        }

        /// <summary>
        /// Handles incoming friend requests: loading them and accepting or refusing one or all.
        /// </summary>
        protected class PartRequests : Part
        {
            public PartRequests(LJData data)
                : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtFriends lplt = (LJPDtFriends)this.data;
                if (param is QPRequests)
                {
                    LJNetReqFSQueryRequests req = new LJNetReqFSQueryRequests();
                    lplt.netMgr.SendRequest(req);
                }
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtFriends lplt = (LJPDtFriends)this.data;
                if (param is OPRequestsRes)
                {
                    OPRequestsRes op = (OPRequestsRes)param;
                    // Null becomes an empty list, so the Refuse branch below can clear it.
                    lplt.Requests = op.Res.RequestInfos;
                    if (lplt.Requests == null)
                    {
                        lplt.Requests = new List<LJFriendRequestInfo>();
                    }

                    this.OnSetQueryResult();
                }
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJPDtFriends lplt = (LJPDtFriends)this.data;
                if (param is OPOperateOneRequests)
                {
                    // RequestOpt is passed through unchanged, so the same request type serves both
                    // accepting and refusing.
                    OPOperateOneRequests opor = (OPOperateOneRequests)param;
                    LJNetReqFSOperateOneRequests req = new LJNetReqFSOperateOneRequests();
                    req.RequestId = opor.CharId;
                    req.RequestOpt = opor.RequestOpt;
                    lplt.netMgr.SendRequest(req);
                }

                if (param is OPOperateAllRequests)
                {
                    OPOperateAllRequests op = (OPOperateAllRequests)param;
                    LJNetReqFSOperateAllRequests req = new LJNetReqFSOperateAllRequests();
                    req.RequestOpt = op.RequestOpt;
                    lplt.netMgr.SendRequest(req);
                }
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                List<LJDtOperationParam> opList = new List<LJDtOperationParam>();
                LJPDtFriends lplt = (LJPDtFriends)this.data;

                if (param is OPOperateOneRequestsRes)
                {
                    OPOperateOneRequestsRes opor = (OPOperateOneRequestsRes)param;
                    // Uses the id and option echoed by the server.
                    lplt.ProcessRequest(opor.Res.RequestId, opor.Res.RequestOpt);
                    opList.Add(param);
                }

                // ProcessCount is written onto the response parameter before handlers get it, so
                // they can read how many requests the server handled. If AlreadyAccepteList is
                // null, ProcessCount stays as it was and no local state changes.
                if (param is OPOperateAllRequestsRes)
                {
                    OPOperateAllRequestsRes op = (OPOperateAllRequestsRes)param;
                    if (op.Res.AlreadyAccepteList != null)
                    {
                        op.ProcessCount = op.Res.AlreadyAccepteList.Count;
                        // For Accept, each listed id is processed like a single accept: with [4,
                        // 8], ProcessRequest(4, Accept) and then ProcessRequest(8, Accept).
                        if (op.Res.RequestOpt == LJFriendRequestOpt.Accept)
                        {
                            for (int i = 0; i < op.Res.AlreadyAccepteList.Count; i++)
                            {
                                lplt.ProcessRequest(op.Res.AlreadyAccepteList[i], op.Res.RequestOpt);
                            }
                        }
                        // For Refuse, the whole local list is cleared without looking at the ids;
                        // Requests must already be non-null, which a rewards or requests query
                        // result ensures.
                        if (op.Res.RequestOpt == LJFriendRequestOpt.Refuse)
                        {
                            lplt.Requests.Clear();
                        }
                    }
                    opList.Add(param);
                }

                this.OnSetChangeResult(opList);
            }
        }
    }
}
