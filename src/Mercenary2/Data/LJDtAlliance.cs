/*
 * Holds the client's alliance state: the player's alliance record with its member list, a list of
 * alliance summaries, and counters such as contribution, level and honour. Protected methods edit
 * the member list in place by character id, either removing a member or changing a job, and the
 * removal also pushes the list to the rank UI singleton. Public getters find the local player's
 * job using LJPlayerSetting's character id, and compare member and presbyter counts with limits
 * read from the alliance master table. Nested classes carry request fields and network results for
 * alliance operations. Battle holders, a hero state aggregator and a donation item record follow.
 */
using System.Collections.Generic;

using Cymevel.MercenarySoldier2.Protocols;

using System;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Data.Net;
using UnityEngine;




namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Every method that reads the member list first checks _allianceData and its CharAlliacneInfos
    /// for null and does nothing, or returns a default, when either is missing.
    /// </summary>
    public class LJDtAlliance : LJData
    {
        /// <summary>
        /// Null until assigned outside the code shown here; AllianceData hands out this same
        /// object, so callers share it with the methods below.
        /// </summary>
        protected  LJAllianceData      _allianceData      = null;      // 军团数据

        /// <summary>
        /// The reference never changes, and GetAllianceInfos returns this same list, so callers see
        /// and can change its contents directly.
        /// </summary>
        protected readonly List<LJAllianceInfo> _allianceInfos = new List<LJAllianceInfo>();    // 军团列表

        public LJDtAlliance()
        {
   
        } 
        /// <summary>
        /// Nullable, so "no time recorded" can be held as null rather than as a default date.
        /// </summary>
        public DateTime? LastExitTime { get; set; }  //从城池中撤离的时间

        public int Contribution { get; set; }  //军团声望

        public int PlayerContribution { get; set; }  //个人军团声望

        public int Level { get; set; }  // 等级

        public int AllinanceHonour { get; set; }  //军团荣誉值

        public int cancelDotateTime { get; set; } //请求军团捐赠剩余次数

        public bool IsAllianceWorldClose { get; set; }   //军团战是否关闭

        
        #region 改变方法


        /// <summary>
        /// Removes only the first non-null member whose CharId matches. Breaking right after
        /// RemoveAt matters, because later entries shift down one index. The rank UI gets the list
        /// even when nobody matched, but not when an early return fires on null data.
        /// </summary>
        protected void KickPlayer(string charId)
        {
            if (_allianceData == null)
            {
                return;
            }
            if (_allianceData.CharAlliacneInfos == null)
            {
                return;
            }
            for (int i = 0; i < _allianceData.CharAlliacneInfos.Count; i++)
            {
                LJCharAlliacneInfo info = _allianceData.CharAlliacneInfos[i];
                if (info != null)
                {
                    if (info.CharId == charId)
                    {
                        _allianceData.CharAlliacneInfos.RemoveAt(i);
                        break;
                    }
                }
            }

            LJUIDataAllianceCharRank.Instance.SetCharOriginAllianceInfos(_allianceData.CharAlliacneInfos);
        }

        /// <summary>
        /// Makes one pass with no break: the matching member becomes Chairman, and any other member
        /// who was Chairman becomes Leaguer. Example: A is Chairman and B is Leaguer; HandOver("B")
        /// leaves A as Leaguer and B as Chairman. If no CharId matches, the old chairman is still
        /// demoted and nobody holds Chairman.
        /// </summary>
        protected void HandOver(string charId)
        {
            if (_allianceData == null)
            {
                return;
            }
            if (_allianceData.CharAlliacneInfos == null)
            {
                return;
            }
            for (int i = 0; i < _allianceData.CharAlliacneInfos.Count; i++)
            {
                LJCharAlliacneInfo info = _allianceData.CharAlliacneInfos[i];
                if (info != null)
                {
                    if (info.CharId == charId)
                    {
                        info.JobType = LJAllianceJobType.Chairman;
                    }
                    else if (info.JobType == LJAllianceJobType.Chairman)
                    {
                        info.JobType = LJAllianceJobType.Leaguer;
                    }
                }
            }
        } 

        /// <summary>
        /// Promotes the first matching member. This method does not check the presbyter limit; that
        /// count comes from CheckPresbyterIsFull.
        /// </summary>
        protected void SetPresbyter(string charId)
        {
            if (_allianceData == null)
            {
                return;
            }
            if (_allianceData.CharAlliacneInfos == null)
            {
                return;
            }
            for (int i = 0; i < _allianceData.CharAlliacneInfos.Count; i++)
            {
                LJCharAlliacneInfo info = _allianceData.CharAlliacneInfos[i];
                if (info != null)
                {
                    if (info.CharId == charId)
                    {
                        info.JobType = LJAllianceJobType.Presbyter;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the first matching member to Leaguer whatever job they held before, so it does not
        /// test that the member was a presbyter.
        /// </summary>
        protected void UnsetPresbyter(string charId)
        {
            if (_allianceData == null)
            {
                return;
            }
            if (_allianceData.CharAlliacneInfos == null)
            {
                return;
            }
            for (int i = 0; i < _allianceData.CharAlliacneInfos.Count; i++)
            {
                LJCharAlliacneInfo info = _allianceData.CharAlliacneInfos[i];
                if (info != null)
                {
                    if (info.CharId == charId)
                    {
                        info.JobType = LJAllianceJobType.Leaguer;
                        break;
                    }
                }
            }
        }

        #endregion



        ////////////////////////////////////////////////////对外方法////////////////////////////////////////////////////////////////////

        #region 获取方法


        public List<LJAllianceInfo> GetAllianceInfos()
        {
            // Returns the live list, not a copy.
            return _allianceInfos;
        }

        public LJAllianceData AllianceData
        {
            get { return _allianceData; }
        }

        /// <summary>
        /// Scans the members in order and returns the job of the first entry whose CharId equals
        /// the local player's id. It returns None when data is missing or the player is not in the
        /// list.
        /// </summary>
        public LJAllianceJobType GetMyVocation()
        {
            if (_allianceData == null)
            {
                return LJAllianceJobType.None;
            }
            if (_allianceData.CharAlliacneInfos == null)
            {
                return LJAllianceJobType.None;
            }
            for (int i = 0; i < _allianceData.CharAlliacneInfos.Count; i++)
            {
                LJCharAlliacneInfo info = _allianceData.CharAlliacneInfos[i];
                if (info != null)
                {
                    if (info.CharId == LJPlayerSetting.Instance.GetCharId())
                    {
                        return info.JobType;
                    }
                }
            }

            return LJAllianceJobType.None;
        }



        /// <summary>
        /// 军团成员是否已经满了
        /// </summary>
        public bool CheckMemberIsFull()
        {
            // Missing data counts as full, so a caller that checks this before adding a member is
            // refused rather than let through.
            if (_allianceData == null)
            {
                return true;
            }

            if (_allianceData.CharAlliacneInfos == null)
            {
                return true;
            }

            // Example: MaxNumber 30 with 30 entries gives true, and with 29 gives false. Null
            // entries still count toward Count here.
            int num = LJUIUtils.Instance.GetAllianceMasterTab().MaxNumber;

            if (_allianceData.CharAlliacneInfos.Count >= num)
            {
                return true; 
            }

            return false;
        }

        /// <summary>
        /// Counts only non-null members whose job is Presbyter and compares that count with
        /// PresbyterNum from the master table. Example: PresbyterNum 2 with two presbyters gives
        /// true. Missing data gives true.
        /// </summary>
        public bool CheckPresbyterIsFull()
        {
            if (_allianceData == null)
            {
                return true;
            }

            if (_allianceData.CharAlliacneInfos == null)
            {
                return true;
            }

            int totalNum = LJUIUtils.Instance.GetAllianceMasterTab().PresbyterNum;

            int presbyterNum = 0;
            for (int i = 0; i < _allianceData.CharAlliacneInfos.Count; i++)
            {
                LJCharAlliacneInfo info = _allianceData.CharAlliacneInfos[i];
                if (info != null)
                {
                    if (info.JobType == LJAllianceJobType.Presbyter)
                    {
                        presbyterNum ++;
                    }
                }
            }

            if (presbyterNum >= totalNum)
            {
                return true;
            }

            return false;
        }

        #endregion
        #region 请求数据类


        /// <summary>
        /// Operations are paired as a parameter class and a result class ending in Res; a class
        /// with an empty body adds no fields to its base.
        /// </summary>
        public class QPAllianceBefor : LJDtQueryParam
        {

        }

        public class OPAllianceBeforRes : LJDtOperationParam
        {
            /// <summary>
            /// Holds the network response for the alliance list request that goes with
            /// QPAllianceBefor.
            /// </summary>
            public LJNetResAllianceGetInfos Res;
        }

        /// <summary>
        /// 加入军团
        /// </summary>
        public class OPAllianceJoin : LJDtOperationParam
        {
            public int AllianceId;
     
        }

        public class OPAllianceJoinRes : LJDtOperationParam
        {
            public LJNetResAllianceJoin Res;
        }
		
		/// <summary>
        /// 创建军团
        /// </summary>
        public class OPAllianceCreate : LJDtOperationParam
        {
            public string Name;
            public int LogoId;
            public int Language;
        }

        public class OPAllianceCreateRes : LJDtOperationParam
        {
        }

        /// <summary>
        /// 通过id查找军团
        /// </summary>
        public class OPAllianceSearch : LJDtOperationParam
        {
            public int AllianceId;
        }

        public class OPAllianceSearchRes : LJDtOperationParam
        {
            public LJNetResAllianceSearch Res;
        }

        /// <summary>
        /// 军团数据
        /// </summary>
        public class QPAllianceAfter : LJDtQueryParam
        {

        }


        public class OPAllianceAfterRes : LJDtOperationParam
        {
            public LJNetResAllianceGetData Res;
        }

        /// <summary>
        /// 请求列表
        /// </summary>
        public class OPAllianceGetRequestList : LJDtOperationParam
        {

        }

        public class OPAllianceGetRequestListRes : LJDtOperationParam
        {
            public LJNetResAllianceGetRequestList Res;
        }

        /// <summary>
        /// 军团升级
        /// </summary>
        public class OPAllianceLevelUp : LJDtOperationParam
        {

        }

        /// <summary>
        /// Carries the new level and honour values as plain ints instead of wrapping a network
        /// response object as most other Res classes do.
        /// </summary>
        public class OPAllianceLevelUpRes : LJDtOperationParam
        {
            public int level;
            public int allianceHounour;
        }

        public class OPAllianceProcessJoin : LJDtOperationParam
        {
            public string RequestId;
            public LJRequestType RequestType;
        }

        public class OPAllianceProcessJoinRes : LJDtOperationParam
        {
            public LJNetResAllianceProcessJoin Res;
        }


        /// <summary>
        /// 军团设置
        /// </summary>
        public class OPAllianceSetting : LJDtOperationParam
        {
            public int LogoId { get; set; }
            public LJAllianceSettingType SettingType { get; set; }
            public int MinLevelLimit { get; set; }
            public int Lanaguage { get; set; }
        }

        public class OPAllianceSettingRes : LJDtOperationParam
        {
            public LJNetResAllianceSetting Res;
        }

        /// <summary>
        /// 设置公告
        /// </summary>
        public class OPAllianceSetNotice : LJDtOperationParam
        {
            public string NewManifesto { get; set; }
        }

        public class OPAllianceSetNoticeRes : LJDtOperationParam
        {
            public LJNetResAllianceSetNotice Res;
        }

        /// <summary>
        /// 解散军团
        /// </summary>
        public class OPAllianceDisband : LJDtOperationParam
        {

        }

        public class OPAllianceDisbandRes : LJDtOperationParam
        {

        }

        /// <summary>
        /// 退出军团
        /// </summary>
        public class OPAllianceQuit : LJDtOperationParam
        {

        }

        public class OPAllianceQuitRes : LJDtOperationParam
        {
           
        }

        /// <summary>
        /// 踢出成员
        /// </summary>
        public class OPAllianceKick : LJDtOperationParam
        {
            public string KickCharId { get; set; }
        }

        public class OPAllianceKickRes : LJDtOperationParam
        {
            public LJNetResAllianceKick Res;
        }

        /// <summary>
        /// 禅让
        /// </summary>
        public class OPAllianceHandOver : LJDtOperationParam
        {
            public string NewChairmanId { get; set; }
        }

        public class OPAllianceHandOverRes : LJDtOperationParam
        {
            public LJNetResAllianceHandOver Res;
        }

        /// <summary>
        /// 膜拜
        /// </summary>
        public class OPAllianceWorship : LJDtOperationParam
        {
      
        }

        public class OPAllianceWorshipRes : LJDtOperationParam
        {

        }

        /// <summary>
        /// 领取膜拜奖励
        /// </summary>
        public class OPAllianceWorshipReward : LJDtOperationParam
        {

        }

        public class OPAllianceWorshipRewardRes : LJDtOperationParam
        {
    
        }

        public class OPAlliancePresbyter : LJDtOperationParam
        {
            public string PresbyterId { get; set; }
            public LJPresbyterOptType OptType { get; set; }
        }

        public class OPAlliancePresbyterRes : LJDtOperationParam
        {
            public LJNetResAlliancePresbyter Res;
        }

        #endregion
    }

    /// <summary>
    /// A plain holder for one battle between a challenger and a defender. Each side has two hero
    /// lists and one operation message, and the lists and the dictionary start empty instead of
    /// null.
    /// </summary>
    public class LJAllianceBattleInfo
    {
        public LJPlayerInfo DefendHeroInfo;
        public LJPlayerInfo ChallengerHeroInfo;
        public string ChallengerId { get; set; }
        public string DefenderId { get; set; }
        public string ChallengerName { get; set; }
        public string DefenderName { get; set; }
        public int ChallengerIcon { get; set; }
        public int DefenderIcon { get; set; }
        public bool ChallengerVip { get; set; }
        public bool DefenderVip { get; set; }
        public LJFighteEndBase OperateMsg1 { get; set; } //挑战者操作
        public LJFighteEndBase OperateMsg2 { get; set; } //防守者操作
        public List<LJDtHero> DefendHeros1 = new List<LJDtHero>();
        public List<LJDtHero> DefendHeros2 = new List<LJDtHero>();
        public List<LJDtHero> ChallengerHeros1 = new List<LJDtHero>();
        public List<LJDtHero> ChallengerHeros2 = new List<LJDtHero>();
        /// <summary>
        /// Keyed by string with int values and created empty; nothing in this class fills it.
        /// </summary>
        public Dictionary<string,int> DenfendItems = new Dictionary<string,int>();
    }

    /// <summary>
    /// Builds totals for the battle screen: hero states keyed by CharId, the sum of their fight
    /// times, and a running star count. Call Clear before building the next set.
    /// </summary>
    public class BattleMainUIInfo
    {
        public int totalStar;
        public int totalBattleTime;
        public Dictionary<string,LJPlayerStateInfo> heroStateInfo = new Dictionary<string, LJPlayerStateInfo>();


        /// <summary>
        /// Dictionary.Add throws on a CharId that is already present. Because it runs first, a
        /// failed add leaves totalBattleTime unchanged. Example: adding heroes with FightTimes 3
        /// and 5 gives totalBattleTime 8.
        /// </summary>
        public void AddHeroInfo(LJPlayerStateInfo info)
        {
            heroStateInfo.Add(info.CharId,info);
            totalBattleTime += info.FightTimes;
        }

        /// <summary>
        /// Adds with no check for repeats, so passing the same star value twice counts it twice.
        /// </summary>
        public void AddHeroStar(int star)
        {
            totalStar += star;
        }

        /// <summary>
        /// Changes the stored state objects in place, so any other code holding the same instances
        /// also sees IsFighting as false. The collection itself is not changed, so enumerating it
        /// here does not throw.
        /// </summary>
        public void DisableFightState()
        {
            foreach(var info in heroStateInfo)
            {
                info.Value.IsFighting = false;
            }
        }

        /// <summary>
        /// Resets all three values together; without this, totals from an earlier battle would
        /// carry into the next one.
        /// </summary>
        public void Clear()
        {
            heroStateInfo.Clear();
            totalBattleTime = 0;
            totalStar = 0;
        }
    }

    /// <summary>
    /// 捐赠物品的具体信息
    /// </summary>
    public class DotateItemInfo
    {
        public int ItemId { get; set; }
 
        public string Pos { get; set; }

        /// <summary>
        /// Created with a new instance, so item is non-null unless it is replaced later.
        /// </summary>
        public  LJDonateItem item = new LJDonateItem();
    }
}
