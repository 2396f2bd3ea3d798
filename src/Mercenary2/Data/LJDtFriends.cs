/*
 * Caches the friends, recommended strangers, friendship-point rewards and friend requests,
 * together with the parameter classes used to ask for them and to carry the server's answers. QP
 * classes are empty query types, OP classes carry a request's arguments, and each ...Res class
 * wraps the matching network response in its Res field. After an answer, the protected helpers at
 * the end patch the cached lists so they match the server without another query. Each helper does
 * nothing while its list is still null.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Friends data: friend list, recommended strangers, friendship-point rewards and friend
    /// requests, each filled by its own part in LJPDtFriends.
    /// </summary>
    public class LJDtFriends : LJData
    {
        /// <summary>
        /// None of these lists has an initializer, so each starts as null. The helpers below check
        /// for that before touching a list.
        /// </summary>
        public List<LJCharFriendInfo> Friends { get; set; }
        public List<LJStrangersInfo> Recommends { get; set; }
        public int RemainRewardNum { get; set; }
        public List<LJFriendAwardInfo> Rewards { get; set; }
        public List<LJFriendRequestInfo> Requests { get; set; }

        #region Friends
        public class QPFriends : LJDtQueryParam
        {
        }

        public class OPFriendsRes : LJDtOperationParam
        {
            public LJNetResFSQueryFriends Res;
        }

        public class OPGivePresent : LJDtOperationParam
        {
            public string CharId;
        }

        public class OPGivePresentRes : LJDtOperationParam
        {
            public LJNetResFSGivePresent Res;
        }

        public class OPGiveAllPresent : LJDtOperationParam
        {
        }

        public class OPGiveAllPresentRes : LJDtOperationParam
        {
            public LJNetResFSGivePresentAll Res;
        }

        public class OPDeleteFriend : LJDtOperationParam
        {
            public string CharId;
        }

        public class OPDeleteFriendRes : LJDtOperationParam
        {
            public LJNetResFSDeleteFriend Res;
        }

        public class OPChangeFriendName : LJDtOperationParam
        {
            public string CharId;
            public string Name;
        }

        public class OPChangeFriendNameRes : LJDtOperationParam
        {
            public LJNetResFSChangeFriendName Res;
        }

        /// <summary>
        /// Unlike the other OP classes in this type, this one has no matching ...Res class.
        /// </summary>
        public class OPPrivateChat : LJDtOperationParam
        {
            public string CharId;
            public string CharName;
            public string Msg;
        }
        #endregion

        #region Recommends
        public class QPRecommends : LJDtQueryParam
        {
        }

        public class OPRecommendsRes : LJDtOperationParam
        {
            public LJNetResFSQueryRecommends Res;
        }

        public class OPSearchFriend : LJDtOperationParam
        {
            public string SearchId;
        }

        public class OPSearchFriendRes : LJDtOperationParam
        {
            public LJNetResFSSearchFriend Res;
        }

        public class OPAskFriend : LJDtOperationParam
        {
            public string CharId;
            public string Message;
        }

        public class OPAskFriendRes : LJDtOperationParam
        {
            public LJNetResFSAskFriend Res;
        }
        #endregion

        #region Rewards
        public class QPRewards : LJDtQueryParam
        {
        }

        public class OPRewardsRes : LJDtOperationParam
        {
            public LJNetResFSQueryRewards Res;
        }

        /// <summary>
        /// A reward is matched by sender and money type together. Entries from the same CharId with
        /// another money type stay in the list.
        /// </summary>
        public class OPGetOneReward : LJDtOperationParam
        {
            public string CharId;
            public LJMoneyTypeEnum MoneyType;
        }

        public class OPGetOneRewardRes : LJDtOperationParam
        {
            public LJNetResFSGetOneReward Res;
        }

        public class OPGetAllReward : LJDtOperationParam
        {
        }

        public class OPGetAllRewardRes : LJDtOperationParam
        {
            public LJNetResFSGetAllReward Res;
        }
        #endregion

        #region Requests
        public class QPRequests : LJDtQueryParam
        {
        }

        public class OPRequestsRes : LJDtOperationParam
        {
            public LJNetResFSQueryRequests Res;
        }

        public class OPOperateOneRequests : LJDtOperationParam
        {
            public string CharId;
            public LJFriendRequestOpt RequestOpt;
        }

        public class OPOperateOneRequestsRes : LJDtOperationParam
        {
            public LJNetResFSOperateOneRequests Res;
        }

        public class OPOperateAllRequests : LJDtOperationParam
        {
            public LJFriendRequestOpt RequestOpt;
        }

        public class OPOperateAllRequestsRes : LJDtOperationParam
        {
            /// <summary>
            /// Res holds the server's answer. ProcessCount is a separate field and is not read out
            /// of Res by any code here.
            /// </summary>
            public LJNetResFSOperateAllRequests Res;
            /// <summary>
            /// Number of requests the server handled, set when the result is applied.
            /// </summary>
            public int ProcessCount;
        }
        #endregion

        /// <summary>
        /// Marks the friend as given a present today.
        /// </summary>
        protected void ProcessFriendGive(string charId)
        {
            if (Friends == null)
            {
                return;
            }
            // The loop stops at the first entry with this CharId, so a later duplicate keeps its
            // old IsSend. String == compares by value, so a null charId matches only entries whose
            // CharId is null.
            for (int i = 0; i < Friends.Count; i++)
            {
                if (Friends[i].CharId == charId)
                {
                    Friends[i].IsSend = true;
                    break;
                }
            }
        }

        protected void ProcessFriendDelete(string charId)
        {
            if (Friends == null)
            {
                return;
            }
            // Unlike the give and rename helpers, RemoveAll drops every entry with this CharId,
            // not only the first.
            Friends.RemoveAll(x => x.CharId == charId);
        }

        protected void ProcessFriendChangeName(string charId, string name)
        {
            if (Friends == null)
            {
                return;
            }
            // The name changes only on the first matching entry; a duplicate CharId later in the
            // list keeps its old Name.
            for (int i = 0; i < Friends.Count; i++)
            {
                if (Friends[i].CharId == charId)
                {
                    Friends[i].Name = name;
                    break;
                }
            }
        }

        protected void RemoveReward(string charId, LJMoneyTypeEnum moneyType)
        {
            if (Rewards == null)
            {
                return;
            }
            // Example: with entries (A, m1) and (A, m2), RemoveReward("A", m2) leaves only (A,
            // m1).
            for (int i = 0; i < Rewards.Count; i++)
            {
                if (Rewards[i].CharId == charId && Rewards[i].MoneyType == moneyType)
                {
                    // RemoveAt is followed straight by break, so the loop never reads past the
                    // shifted indexes and at most one entry is removed.
                    Rewards.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// A handled request leaves the request list; an accepted one is asked for again with the
        /// next friends query.
        /// </summary>
        protected void ProcessRequest(string charId, LJFriendRequestOpt opt)
        {
            if (Requests == null)
            {
                return;
            }
            // Every request entry with this CharId is removed, not only the first.
            Requests.RemoveAll(x => x.CharId == charId);
        }
    }
}
