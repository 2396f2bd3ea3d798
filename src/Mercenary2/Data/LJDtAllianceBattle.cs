/*
 * Bundles the request and response message types for the alliance battle feature, together with
 * the client-side state those responses fill in. Queries (prefix QP or Qp) derive from
 * LJDtQueryParam. Operations and every response here derive from LJDtOperationParam. Most request
 * types pair by name with a Res type that carries the server's answer. The outer class keeps
 * long-lived state such as team lineups, enrollment, fight records, donation, shop and technology
 * data. Its logic only counts filled team slots and filters fightRecord by attacker or defender
 * ID.
 */
using System;
using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data.Net;
using UnityEngine;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Nests every message type of the feature inside the data class, so callers name them as
    /// LJDtAllianceBattle.QPAllianceBattleInfo and so on; the public fields further down hold the
    /// client-side copy of battle state.
    /// </summary>
    public class LJDtAllianceBattle : LJData
    {
        #region 公会战战斗数据封装类
        /// <summary>
        /// 查询公会信息
        /// </summary>
        public class QPAllianceBattleInfo : LJDtQueryParam
        {

        }
        /// <summary>
        /// 查询公会信息返回值
        /// </summary>
        public class QPAllianceBattleInfoRes : LJDtOperationParam
        {
            /// <summary>
            /// Public field of a reference type holding the whole info result as one protocol
            /// object; it stays null unless the response handler assigns it.
            /// </summary>
            public LJNetAllianceBattleInfoResult Res;
        }
        /// <summary>
        /// 查询报名信息
        /// </summary>
        public class QPAllianceBattleEnrollInfo : LJDtQueryParam
        {

        }
        /// <summary>
        /// 查询报名信息返回值
        /// </summary>
        public class QPAllianceBattleEnrollInfoRes : LJDtOperationParam
        {
            /// <summary>
            /// Same dictionary type as the outer EnrollInfo field, so a received map can be
            /// assigned to it directly; each string key maps to one enrollment state.
            /// </summary>
            public Dictionary<string, LJAllianceWorldEnrollStateTypeEnum> EnrollInfo { get; set; }
        }
        /// <summary>
        /// 报名
        /// </summary>
        public class OPAllianceBattleJoin : LJDtOperationParam
        {

        }
        /// <summary>
        /// 报名返回
        /// </summary>
        public class OPAllianceBattleJoinRes : LJDtOperationParam
        {
            /// <summary>
            /// Count returned after enrolling; as an int field it reads 0 if the response never set
            /// it.
            /// </summary>
            public int RequestNum;
        }/// <summary>
         /// 宣战
         /// </summary>
        public class OPAllianceBattleDeclare : LJDtOperationParam
        {
            /// <summary>
            /// The only input of a declare-war request; the type accepts any int and no range is
            /// enforced here.
            /// </summary>
            public int Num;
        }
        /// <summary>
        /// 宣战返回
        /// </summary>
        public class OPAllianceBattleDeclareRes : LJDtOperationParam
        {
            public LJNetResAllianceBattleDeclareResult Res;
        }
        /// <summary>
        /// 报名 玩家请求活动状态
        /// </summary>
        public class OPAllianceBattleChangeJoinState : LJDtOperationParam
        {
            /// <summary>
            /// Names the character whose enrollment state is requested; the response echoes a
            /// CharId back.
            /// </summary>
            public string CharId { get; set; }
        }
        /// <summary>
        /// 产看报名卡状态返回
        /// </summary>
        public class OPAllianceBattleChangeJoinStateRes : LJDtOperationParam
        {
            /// <summary>
            /// Echoes which character the returned state belongs to, so the reply can be matched to
            /// its request.
            /// </summary>
            public string CharId { get; set; }
            /// <summary>
            /// EnrollState uses the same enum as the values of EnrollInfo, so it can be written
            /// into that dictionary under CharId; EnrollNum is a separate count returned alongside
            /// it.
            /// </summary>
            public LJAllianceWorldEnrollStateTypeEnum EnrollState { get; set; }
            public int EnrollNum { get; set; }
        }
        /// <summary>
        /// 调整阵容
        /// </summary>
        public class OPAllianceBattleChangeLineup : LJDtOperationParam
        {

        }
        /// <summary>
        /// 调整阵容
        /// </summary>
        public class OPAllianceBattleChangLineupRes : LJDtOperationParam
        {
            /// <summary>
            /// Both lineups come back as plain strings, one per team, while the outer class stores
            /// teams as the integer lists DefendTeam0 and DefendTeam1; this type does no conversion
            /// between the two.
            /// </summary>
            public string lineHeroWarInfos1;
            public string lineHeroWarInfos2;
        }
        /// <summary>
        /// 捐赠道具
        /// </summary>
        public class OPAllianceBattleDonateItem : LJDtOperationParam
        {
            /// <summary>
            /// The donation slot can be described twice, through the CharId, Pos and ItemId
            /// properties and again through the item field; the two are set independently and
            /// nothing here keeps them in step.
            /// </summary>
            public string CharId { get; set; }
            public int Pos { get; set; }
            public int ItemId { get; set; }

            public LJDonateItem item;
        }
        /// <summary>
        /// 捐赠道具返回数据
        /// </summary>
        public class OPAllianceBattleDonateItemRes : LJDtOperationParam
        {

        }
        /// <summary>
        /// 查询战斗信息
        /// </summary>
        public class QPAllianceBattleFightPrepare : LJDtQueryParam
        {
            /// <summary>
            /// Lowercase public field, separate from the outer class's own charId field of the same
            /// name and type.
            /// </summary>
            public string charId;
        }

        /// <summary>
        /// Response to the fight-prepare query, holding the prepare result as one protocol object.
        /// </summary>
        public class QPAllianceBattleFightPrepareRes : LJDtOperationParam
        {
            public LJAllianceWorldFightPrepareResultProtocol Res;
        }
        /// <summary>
        /// 战斗结束
        /// </summary>
        public class QPAllianceBattleFightEnd : LJDtQueryParam
        {
            /// <summary>
            /// Auto-property of the same LJFighteEndBase type that
            /// LJDtAllianceTuitu.FightRecordInfo uses.
            /// </summary>
            public LJFighteEndBase FighteEndBase
            {
                get;
                set;
            }
        }
        /// <summary>
        /// 战斗结束
        /// </summary>
        public class QPAllianceBattleFightEndRes : LJDtOperationParam
        {
            /// <summary>
            /// Result of reporting the end of a fight, returned as a single protocol object.
            /// </summary>
            public LJAllianceWorldFighteEndResultProtocol Res;
        }
        /// <summary>
        /// 查看玩家对应状态信息
        /// </summary>
        public class QPAllianceBattlePlayerStateInfo : LJDtQueryParam
        {

        }
        /// <summary>
        /// 查看玩家对应状态信息返回值
        /// </summary>
        public class QPAllianceBattlePlayerStateInfoRes : LJDtOperationParam
        {
            /// <summary>
            /// Own-side and enemy-side states arrive as two lists of the same element type,
            /// mirroring the own/enemy split of the outer class's paired fields.
            /// </summary>
            public List<LJPlayerStateInfo> StateInfo { get; set; }
            public List<LJPlayerStateInfo> EnemyStateInfo { get; set; }
        }
        /// <summary>
        /// 查看玩家对应记录
        /// </summary>
        public class QPAllianceBattlePlayerRecord : LJDtQueryParam
        {
            /// <summary>
            /// Selects whose records to fetch; results come back as LJFightRecord items, the
            /// element type of fightRecord that GetAttackRecord and GetDefendRecord filter.
            /// </summary>
            public string CharId { get; set; }
        }

        /// <summary>
        /// Query keyed by a single record ID; unlike most queries here it has no matching Res
        /// class.
        /// </summary>
        public class QpAllianceRecordInfo : LJDtQueryParam
        {
            public string recordId;
        }

        /// <summary>
        /// 查看玩家对应记录返回值
        /// </summary>
        public class QPAllianceBattlePlayerRecordRes : LJDtOperationParam
        {
            public List<LJFightRecord> FightRecords { get; set; }
        }
        /// <summary>
        /// 查看公会对应记录
        /// </summary>
        public class QPAllianceBattleAllianceRecord : LJDtQueryParam
        {

        }
        /// <summary>
        /// 查看玩家对应记录返回值
        /// </summary>
        public class QPAllianceBattleAllianceRecordRes : LJDtOperationParam
        {
            /// <summary>
            /// Same list type as worldRecord and OPAllianceCurRecordRes.WorldRecords, so the
            /// results of both requests can fill that one field.
            /// </summary>
            public List<LJAllianceWorldRecord> WorldRecords { get; set; }
        }
        /// <summary>
        /// 请求最新记录
        /// </summary>
        public class OPAllianceCurRecord : LJDtOperationParam
        {

        }
        /// <summary>
        /// 请求最新记录返回值
        /// </summary>
        public class OPAllianceCurRecordRes : LJDtOperationParam
        {
            public List<LJAllianceWorldRecord> WorldRecords { get; set; }
        }
        /// <summary>
        /// 战斗回放
        /// </summary>
        public class OPAllianceBattleFightReplay : LJDtOperationParam
        {
            /// <summary>
            /// String ID naming the fight to replay; the whole replay comes back in one
            /// LJFightReplay object.
            /// </summary>
            public string Id { get; set; }
        }
        /// <summary>
        /// 战斗回放返回
        /// </summary>
        public class OPAllianceBattleFightReplayRes : LJDtOperationParam
        {
            public LJFightReplay FightReplay { get; set; }
        }
        /// <summary>
        /// 查询公会祭坛捐献信息
        /// </summary>
        public class QPAllianceBattleDonationInfo : LJDtQueryParam
        {

        }
        /// <summary>
        /// 查询公会祭坛捐献信息返回值
        /// </summary>
        public class QPAllianceBattleDonationInfoRes : LJDtOperationParam
        {
            /// <summary>
            /// 公会祭坛 冷却时间
            /// </summary>
            public DateTime CoolDownTime { get; set; }
            /// <summary>
            /// 公会祭坛 能不能由该玩家刷新
            /// </summary>
            public bool IsLimmit { get; set; }
            /// <summary>
            /// 是否可以 用该玩家的战魂池 捐献中上等魂石
            /// </summary>
            public LJDonationItemTypeEnum IsMoreDonation { get; set; }
            /// <summary>
            /// 是否可以 用该玩家的战魂池 捐献上等魂石
            /// </summary>
            public LJDonationItemTypeEnum IsMostDonation { get; set; }
            /// <summary>
            /// 中上等魂石 数据字典ID
            /// </summary>
            public int MoreStoneId { get; set; }
            /// <summary>
            /// 上等魂石 数据字典ID
            /// </summary>
            public int MostStoneId { get; set; }
        }
        /// <summary>
        /// 捐献
        /// </summary>
        public class OPAllianceBattleDonate : LJDtOperationParam
        {
            /// <summary>
            /// Chooses the kind of donation. Items holds one count per item ID because it is a
            /// dictionary, so {101: 3} asks for three of item 101 in a single entry.
            /// </summary>
            public LJDonationTypeEnum DonationType { get; set; }
            /// <summary>
            /// key:物品id     value:物品数量
            /// </summary>
            public Dictionary<int, int> Items { get; set; }
        }
        /// <summary>
        /// 捐献返回
        /// </summary>
        public class OPAllianceBattleDonateRes : LJDtOperationParam
        {
            /// <summary>
            /// 公会祭坛 冷却时间
            /// </summary>
            public DateTime CoolDownTime { get; set; }
            /// <summary>
            /// 公会祭坛 能不能由该玩家刷新
            /// </summary>
            public bool IsLimmit { get; set; }
            /// <summary>
            /// 是否可以 用该玩家的战魂池 捐献中上等魂石
            /// </summary>
            public LJDonationItemTypeEnum IsMoreDonation { get; set; }
            /// <summary>
            /// 是否可以 用该玩家的战魂池 捐献上等魂石
            /// </summary>
            public LJDonationItemTypeEnum IsMostDonation { get; set; }
            /// <summary>
            /// 中上等魂石 数据字典ID
            /// </summary>
            public int MoreStoneId { get; set; }
            /// <summary>
            /// 上等魂石 数据字典ID
            /// </summary>
            public int MostStoneId { get; set; }
            /// <summary>
            /// 捐献理事会功勋
            /// </summary>
            public int Honour { get; set; }
        }
        /// <summary>
        /// 清除捐赠公会祭坛的CD时间
        /// </summary>
        public class OPAllianceBattleClearDonateCD : LJDtOperationParam
        {

        }
        /// <summary>
        /// 清除捐赠公会祭坛的CD时间返回值
        /// </summary>
        public class OPAllianceBattleClearDonateCDRes : LJDtOperationParam
        {
            /// <summary>
            /// 公会祭坛 能不能由该玩家捐献
            /// </summary>
            public bool IsLimmit { get; set; }
            /// <summary>
            /// 公会祭坛 冷却时间
            /// </summary>
            public DateTime CoolDownTime { get; set; }
        }

        /// <summary>
        /// 查询公会商店
        /// </summary>
        public class QPAllianceBattleShop : LJDtQueryParam
        {

        }
        /// <summary>
        /// 查询公会商店返回值
        /// </summary>
        public class QPAllianceBattleShopRes : LJDtOperationParam
        {
            /// <summary>
            /// Both maps are keyed by string and have the same types as ShopUnLockItems and
            /// PlayerShopItems, so they can replace the outer copies directly.
            /// </summary>
            public Dictionary<string, LJWorldItemInfo> Items { get; set; }

            public Dictionary<string, int> PlayerItems { get; set; }
        }
        /// <summary>
        /// 查询公会商店物品数量
        /// </summary>
        public class QPAllianceBattleNum : LJDtQueryParam
        {

        }
        /// <summary>
        /// 查询公会商店物品数量返回值
        /// </summary>
        public class OPAllianceBattleNumRes : LJDtOperationParam
        {
            /// <summary>
            /// Returns only the PlayerItems map, the same shape as PlayerShopItems, without the
            /// shop item definitions.
            /// </summary>
            public Dictionary<string, int> PlayerItems { get; set; }
        }
        /// <summary>
        /// 公会商店购买
        /// </summary>
        public class OPAllianceBattleShopBuy : LJDtOperationParam
        {
            /// <summary>
            /// 是否是公会商店物品购买
            /// </summary>
            public bool IsAllianceShop { get; set; }
            /// <summary>
            /// 物品Id
            /// </summary>
            public string ItemId { get; set; }
            /// <summary>
            /// 购买数量
            /// </summary>
            public int ItemNum { get; set; }
        }
        /// <summary>
        /// 公会商店购买返回
        /// </summary>
        public class OPAllianceBattleShopBuyRes : LJDtOperationParam
        {
            /// <summary>
            /// Lowercase property with the same dictionary shape as PlayerShopItems; Honour has the
            /// int type of the outer honour property.
            /// </summary>
            public Dictionary<string, int> items { get; set; }
            public int Honour { get; set; }
        }
         /// <summary>
        /// 查询科技树
        /// </summary>
        public class QPAllianceBattleTechnologyInfo : LJDtQueryParam
        {

        }
        /// <summary>
        /// 查询科技树 返回数据
        /// </summary>
        public class OPAllianceBattleTechnologyInfoRes : LJDtOperationParam
        {
            /// <summary>
            /// Same dictionary type as the outer allianceBattleTechnologyInfo field.
            /// </summary>
            public Dictionary<string, LJTechnologyInfo> TechnologyInfos { get; set; }
        }
        /// <summary>
        /// 科技树 添加振功
        /// </summary>
        public class OPAllianceBattleTechnologyAddExp : LJDtOperationParam
        {
            /// <summary>
            /// 科技数据Id
            /// </summary>
            public string Id { get; set; }
            /// <summary>
            /// 消耗物品字典  key id  value num
            /// </summary>
            public Dictionary<int, int> ItemInfos { get; set; }
        }
        /// <summary>
        /// 科技树 添加振功 返回数据
        /// </summary>
        public class OPAllianceBattleTechnologyAddExpRes : LJDtOperationParam
        {
            /// <summary>
            /// 科技数据Id
            /// </summary>
            public string Id { get; set; }
            /// <summary>
            /// 当前星级
            /// </summary>
            public int Stars { get; set; }
            /// <summary>
            /// 当前 经验数
            /// </summary>
            public int Exp { get; set; }
        }
        /// <summary>
        /// 请求战斗结算信息
        /// </summary>
        public class QpAllianceFightResult : LJDtQueryParam
        {
        }

        /// <summary>
        /// Response holding the fight settlement; its Res field has the same type as the outer
        /// AllianceFightResult field.
        /// </summary>
        public class OpAllianceFightResultRes : LJDtOperationParam
        {
            public LJAllianceWorldFightInfoResultProtocol Res;
        }


        #endregion

        #region 公会关卡包含信息
        /// <summary>
        /// Holder for altar donation state. IsLimmit, MoreStoneId and MostStoneId share names and
        /// types with the donation responses. The two LJDonationItemTypeEnum flags are named
        /// IsStrongerDonate and IsGreatestDonate here instead of IsMoreDonation and IsMostDonation.
        /// AllianceHonour corresponds by type to the responses' Honour.
        /// </summary>
        public class DonateInfo
        {
            /// <summary>
            /// Sets nothing, so DonateCD starts as DateTime.MinValue, IsLimmit as false, both enums
            /// as their zero value and both IDs as 0.
            /// </summary>
            public DonateInfo(){}

            /// <summary>
            /// 祭坛 冷却时间
            /// </summary>
            public DateTime DonateCD { get; set; }

            /// <summary>
            /// 是否可以 用该玩家的战魂池 捐赠中等上品石  0 不可以  1 可以  2 不知道
            /// </summary>
            public LJDonationItemTypeEnum IsStrongerDonate { get; set; }
            /// <summary>
            /// 是否可以 用该玩家的战魂池 捐赠上等上品石  0 不可以  1 可以  2 不知道
            /// </summary>
            public LJDonationItemTypeEnum IsGreatestDonate { get; set; }

            /// <summary>
            /// 祭坛 能不能由该玩家刷新 true 可以刷
            /// </summary>
            public bool IsLimmit { get; set; }
            /// <summary>
            /// 中等上品石 数据字典 ID
            /// </summary>
            public int MoreStoneId { get; set; }
            /// <summary>
            /// 上等上品石 数据字典 ID
            /// </summary>
            public int MostStoneId { get; set; }

            /// <summary>
            /// 公会的功勋 捐赠时 值变
            /// </summary>
            public int AllianceHonour { get; set; }
        }
        /// <summary>
        /// 界面的信息
        /// </summary>
        public BattleMainUIInfo playerMainInfo = new BattleMainUIInfo();
        /// <summary>
        /// 敌人界面的信息
        /// </summary>
        public BattleMainUIInfo enemyMainInfo = new BattleMainUIInfo();
        /// <summary>
        /// 前端查到的玩家ID
        /// </summary>
        public string charId;
        /// <summary>
        /// 是否是看战报
        /// </summary>
        public bool isPlayerFightRecord;
        /// <summary>
        /// 战斗结算信息
        /// </summary>
        public LJAllianceWorldFightInfoResultProtocol AllianceFightResult;
        /// <summary>
        /// 战斗状态
        /// </summary>
        public LJAllianceWorldStateTypeEnum BattleState { get; set; }
        /// <summary>
        /// 报名信息
        /// </summary>
        public LJAllianceWorldInfoEnroll Enroll { get; set; }
        /// <summary>
        /// 匹配信息
        /// </summary>
        public LJAllianceWorldInfoMatch Match { get; set; }
        /// <summary>
        /// 战斗信息
        /// </summary>
        public LJAllianceWorldInfoFight Fight { get; set; }
        /// <summary>
        /// 报名信息字典
        /// </summary>
        public Dictionary<string, LJAllianceWorldEnrollStateTypeEnum> EnrollInfo = new Dictionary<string, LJAllianceWorldEnrollStateTypeEnum>();
        /// <summary>
        /// 我方防守队伍1
        /// </summary>
        public List<int> DefendTeam0 = new List<int>();
        /// <summary>
        /// 我方防守队伍2
        /// </summary>
        public List<int> DefendTeam1 = new List<int>();
        /// <summary>
        /// 敌方防守队伍1
        /// </summary>
        public List<int> ChallgnerTeam1 = new List<int>();
        /// <summary>
        /// 敌方防守队伍2
        /// </summary>
        public List<int> ChallgnerTeam2 = new List<int>();
        /// <summary>
        /// 玩家公会战阵容 key
        /// </summary>
        public Dictionary<string, LJPlayerInfo> PlayerHeroInfo = new Dictionary<string, LJPlayerInfo>();
        /// <summary>
        /// 敌方公会玩家战斗信息
        /// </summary>
        public Dictionary<string, LJPlayerInfo> EnemyPlayerPlayerHeroInfo = new Dictionary<string, LJPlayerInfo>();
        /// <summary>
        /// 精彩战报信息
        /// </summary>
        public List<LJFightRecord> fightRecord = new List<LJFightRecord>();
        /// <summary>
        /// 公会战报信息
        /// </summary>
        public List<LJFightRecord> allianceFightRecord = new List<LJFightRecord>();
        /// <summary>
        /// 战斗 结算信息
        /// </summary>
        public LJWarResult WarResult { get; set; }
        /// <summary>
        /// 战斗结算星数
        /// </summary>
        public int winStar { get; set; }
        /// <summary>
        /// 战士一波信息回放
        /// </summary>
        public List<LJAllianceWorldRecord> worldRecord = new List<LJAllianceWorldRecord>();

        /// <summary>
        /// The field named donateItem holds a DotateItemInfo, while the field named DonateItemInfo
        /// holds the nested DonateInfo; both are created eagerly, so neither is null after
        /// construction.
        /// </summary>
        public DotateItemInfo donateItem = new DotateItemInfo();
        public DonateInfo DonateItemInfo = new DonateInfo();

        /// <summary>
        /// 公会的功勋
        /// </summary>
        public int honour { get; set; }
        /// <summary>
        /// 公会商店物品  unlock
        /// </summary>
        public Dictionary<string, LJWorldItemInfo> ShopUnLockItems = new Dictionary<string, LJWorldItemInfo>();
        /// <summary>
        /// 公会商店用户 物品计时
        /// </summary>
        public Dictionary<string, int> PlayerShopItems = new Dictionary<string, int>();

        /// <summary>
        /// Technology entries keyed by string ID; the type matches
        /// OPAllianceBattleTechnologyInfoRes.TechnologyInfos.
        /// </summary>
        public Dictionary<string, LJTechnologyInfo> allianceBattleTechnologyInfo = new Dictionary<string, LJTechnologyInfo>();
        protected void UnLockShopItem(string id, LJItemInfo info)
        {
        }
        /// <summary>
        /// Counts positive entries in one own-side defend team. indx is 1-based, so 1 reads
        /// DefendTeam0 and 2 reads DefendTeam1. For example, DefendTeam0 = [15, 0, 22, -1] with
        /// indx 1 gives 2.
        /// </summary>
        public int GetTeamMemberNum(int indx)
        {
            if (indx == 1 && DefendTeam0 != null)
            {
                int attackCount = 0;
                for (int i = 0; i < DefendTeam0.Count; i++)
                {
                    // Only positive values count as members; 0 and negatives are treated as empty
                    // slots.
                    if (DefendTeam0[i] > 0)
                    {
                        attackCount++;
                    }

                }
                return attackCount;
            }
            else if (indx == 2 && DefendTeam1 != null)
            {
                int attackCount = 0;
                for (int i = 0; i < DefendTeam1.Count; i++)
                {
                    if (DefendTeam1[i] > 0)
                    {
                        attackCount++;
                    }

                }
                return attackCount;
            }
            // Any other indx, or a null list for the chosen team, yields 0, the same result as a
            // team with no members.
            return 0;

        }
        /// <summary>
        /// Same counting as GetTeamMemberNum for the enemy side, but here the index matches the
        /// field names: 1 reads ChallgnerTeam1 and 2 reads ChallgnerTeam2. For example,
        /// ChallgnerTeam2 = [0, 0, 9] with indx 2 gives 1.
        /// </summary>
        public int GetTeamMemberNumChallger(int indx)
        {
            if (indx == 1 && ChallgnerTeam1 != null)
            {
                int attackCount = 0;
                for (int i = 0; i < ChallgnerTeam1.Count; i++)
                {
                    if (ChallgnerTeam1[i] > 0)
                    {
                        attackCount++;
                    }

                }
                return attackCount;
            }
            else if (indx == 2 && ChallgnerTeam2 != null)
            {
                int attackCount = 0;
                for (int i = 0; i < ChallgnerTeam2.Count; i++)
                {
                    if (ChallgnerTeam2[i] > 0)
                    {
                        attackCount++;
                    }

                }
                return attackCount;
            }
            // Other indices, or a null list for the chosen team, return 0.
            return 0;

        }
        /// <summary>
        /// Builds a new list of the fightRecord entries whose CharId equals attackId, in stored
        /// order; allianceFightRecord is not searched. Changing the returned list leaves
        /// fightRecord alone, though the entries themselves are shared.
        /// </summary>
        public List<LJFightRecord> GetAttackRecord(string attackId)
        {
            List<LJFightRecord> list = new List<LJFightRecord>();
            foreach (LJFightRecord temp in fightRecord)
            {
                // string.Equals compares ordinally and case-sensitively, so IDs that differ only
                // in case do not match.
                if (temp.CharId.Equals(attackId))
                {
                    list.Add(temp);
                }
            }
            return list;
        }
        /// <summary>
        /// Works like GetAttackRecord but matches DefenderId instead of CharId.
        /// </summary>
        public List<LJFightRecord> GetDefendRecord(string defendId)
        {
            List<LJFightRecord> list = new List<LJFightRecord>();
            // A null or empty fightRecord skips the loop and yields an empty list rather than
            // null.
            if (fightRecord != null && fightRecord.Count != 0)
            {
                foreach (LJFightRecord temp in fightRecord)
                {
                    if (temp.DefenderId.Equals(defendId))
                    {
                        list.Add(temp);
                    }
                }
            }

            return list;
        }

        #endregion
    }
}
