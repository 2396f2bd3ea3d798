/*
 * Defines the request and response messages for the alliance Tuitu feature and the client-side
 * state they feed. Most queries derive from LJDtQueryParam, and most operations and responses
 * derive from LJDtOperationParam. The fight-end query instead extends LJDtPVEFight.QPEnd and adds
 * a round number. Responses mostly wrap one network result object in a res property. The outer
 * class keeps progress, damage, drops, lineup, fight input and goods-assignment state, and several
 * of its setters are protected, so only this class or a subclass can assign them.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.MercenarySoldier2.Protocols;


namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Nests each Tuitu message type and then lists the state members; it declares no methods.
    /// </summary>
    public class LJDtAllianceTuitu : LJData
    {
        #region 公会推图数据封装类
        /// <summary>
        /// 查询公共推图数据
        /// </summary>
        public class QPAllianceTuitu : LJDtQueryParam
        {
        }
        /// <summary>
        /// 查询公共推图数据 返回值
        /// </summary>
        public class QPAllianceTuituRes : LJDtOperationParam
        {
            /// <summary>
            /// Like most responses here, wraps one network result in a lowercase res property,
            /// which stays null unless assigned.
            /// </summary>
            public LJNetResAllianceTuitu res { get; set; }
        }
        /// <summary>
        /// 查询公共推图当前关卡玩家信息
        /// </summary>
        public class OPAllianceTuituCurFightPlayer : LJDtOperationParam
        {
            /// <summary>
            /// Chapter selector; this type derives from LJDtOperationParam rather than
            /// LJDtQueryParam.
            /// </summary>
            public int ChapterId { get; set; }
        }
        /// <summary>
        /// 查询公共推图当前关卡玩家 返回值
        /// </summary>
        public class OPAllianceTuituCurFightPlayerRes : LJDtOperationParam
        {
            public LJNetResAllianceTuituCurFightPlayer res { get; set; }
        }
        /// <summary>
        /// 查询公共推图玩家输出损伤
        /// </summary>
        public class QPAllianceTuituDamage : LJDtQueryParam
        {
            public int ChapterId { get; set; }
        }
        /// <summary>
        /// 查询公共推图玩家输出损伤 返回值
        /// </summary>
        public class QPAllianceTuituDamageRes : LJDtOperationParam
        {
            public LJNetResAllianceTuituDamage res { get; set; }
        }
        /// <summary>
        /// 查询公共推图关卡输出损伤
        /// </summary>
        /// 
        public class QPAllianceWarDamage : LJDtQueryParam
        {
            /// <summary>
            /// MissonId is spelled as it stands, unlike MissionId on the fight-begin and
            /// fight-record queries, so code that builds this query must use this spelling.
            /// </summary>
            public int ChapterId { get; set; }
            public int MissonId { get; set; }
        }
        /// <summary>
        /// 查询公共推图关卡输出损伤 返回值
        /// </summary>
        public class QPAllianceWarDamageRes : LJDtOperationParam
        {
            public LJAllianceWarDamage res { get; set; }
        }
        /// <summary>
        /// 查询掉落物品队列
        /// </summary>
        public class QPAllianceTuituGoodInfo : LJDtQueryParam
        {
        }
        /// <summary>
        /// 查询掉落物品队列 返回值
        /// </summary>
        public class QPAllianceTuituGoodInfoRes : LJDtOperationParam
        {
            public LJNetResAllianceTuituGoodInfo res { get; set; }
        }
        /// <summary>
        /// 查询掉落物品的申请队列
        /// </summary>
        public class QPAllianceTuituApplyGoodQueue : LJDtQueryParam
        {
            /// <summary>
            /// Goods ID whose applicant queue is returned.
            /// </summary>
            public int GoodsId { get; set; }
        }
        /// <summary>
        /// 查询掉落物品的申请队列 返回值
        /// </summary>
        public class QPAllianceTuituApplyGoodQueueRes : LJDtOperationParam
        {
            public LJNetResAllianceTuituApplyGoodQueue res { get; set; }
        }
        /// <summary>
        /// 申请物品
        /// </summary>
        public class OPAllianceTuituApplyGood : LJDtOperationParam
        {
            /// <summary>
            /// An application names both the chapter and the goods; the matching
            /// QPAllianceTuituApplyGoodRes adds no fields, so only base-class data comes back.
            /// </summary>
            public int ChapterId { get; set; }
            public int GoodId { get; set; }
        }
        /// <summary>
        /// 申请物品
        /// </summary>
        public class QPAllianceTuituApplyGoodRes : LJDtOperationParam
        {
        }
        /// <summary>
        /// 分配物品
        /// </summary>
        public class OPAllianceTuituAssignGood : LJDtOperationParam
        {
            /// <summary>
            /// CharId is an int here, while the alliance battle messages use string CharId values.
            /// </summary>
            public int CharId { get; set; }
            public int GoodId { get; set; }
        }
        /// <summary>
        /// 分配物品 返回值
        /// </summary>
        public class OPAllianceTuituAssignGoodRes : LJDtOperationParam
        {
            public LJNetResAllianceTuituAssignGood res { get; set; }
        }
        /// <summary>
        /// 分配物品记录
        /// </summary>
        public class QPAllianceTuituAssignRecord : LJDtQueryParam
        {
        }
        /// <summary>
        /// 分配物品记录 返回值
        /// </summary>
        public class QPAllianceTuituAssignRecordRes : LJDtOperationParam
        {
            public LJNetResAllianceTuituAssignRecord res { get; set; }
        }
        /// <summary>
        /// 开宝
        /// </summary>
        public class OPAllianceTuituReset : LJDtOperationParam
        {
            public int ChapterId { get; set; }
        }
        /// <summary>
        /// 开宝 返回值
        /// </summary>
        public class OPAllianceTuituResetRes : LJDtOperationParam
        {
            public LJNetResAllianceTuituReset res { get; set; }
        }
        /// <summary>
        /// 开宝广播
        /// </summary>
        public class OPAllianceTuituResetResNotice : LJDtOperationParam
        {
            /// <summary>
            /// Unlike the other responses, the reset notice has no res wrapper; it carries the
            /// changed war info and a Contribution count directly.
            /// </summary>
            public LJAllianceWarInfo ChangeWarInfo { get; set; }
            public int Contribution { get; set; }
        }


        /// <summary>
        /// 进入副本
        /// </summary>
        public class OPAllianceTuituEnter : LJDtOperationParam
        {
            /// <summary>
            /// 章节id
            /// </summary>
            public int ChapterId { get; set; }
        }

        /// <summary>
        /// 进入副本
        /// </summary>
        public class OPAllianceTuituEnterRes : LJDtOperationParam
        {
            /// <summary>
            /// 首次进入时间
            /// </summary>
            public DateTime FirstEnterTime { get; set; }
        }

        /// <summary>
        /// 开始战斗
        /// </summary>
        public class QPAllianceTuituFightBegin : LJDtQueryParam
        {
            /// <summary>
            /// MapId and MissionId pair with the outer CurMapId and CurReqMissionId properties;
            /// LineupHeroIds and Friends have the types of LineupHeros and LineupFriends, so those
            /// lists can be passed in.
            /// </summary>
            public int MapId { get; set; }
            public int MissionId { get; set; }
            /// <summary>
            /// Public fields rather than properties, unlike MapId and Friends; the two prop IDs are
            /// 0 when left unset.
            /// </summary>
            public List<int> LineupHeroIds;//阵容，静态id
            public int Props1Id;//战斗免费道具id
            public int Props2Id;//战斗消耗道具id
            public List<LJPveFriend> Friends { get; set; }//带上的帮手
        }

        /// <summary>
        /// 开始战斗
        /// </summary>
        public class QPAllianceTuituFightBeginRes : LJDtOperationParam
        {
            public LJNetResAllianceTuituFightBegin res { get; set; }
        }

        /// <summary>
        /// 战斗结束
        /// </summary>
        public class QPAllianceTuituFightEnd : LJDtPVEFight.QPEnd
        {
            /// <summary>
            /// Adds the round number to everything LJDtPVEFight.QPEnd already carries.
            /// </summary>
            public int CurRound { get; set; }
        }

        /// <summary>
        /// 战斗结束
        /// </summary>
        public class QPAllianceTuituFightEndRes : LJDtOperationParam
        {
            public LJNetResAllianceTuituFightEnd res { get; set; }
        }

        /// <summary>
        /// 开启更多功能
        /// </summary>
        public class OPAllianceTuituOpen : LJDtOperationParam
        {
            public int ChapterId { get; set; }
        }

        /// <summary>
        /// 开启更多功能返回
        /// </summary>
        public class OPAllianceTuituOpenRes : LJDtOperationParam
        {
            public LJNetResOpenAllianceTuitu res { get; set; }
        }


        /// <summary>
        /// 请求公会战斗战报
        /// </summary>
        public class QPAllianceFightRecord : LJDtQueryParam
        {
            /// <summary>
            /// Chapter, mission and a Ranking position together select which fight record to fetch.
            /// </summary>
            public int ChapterId { get; set; }
            public int MissionId { get; set; }
            public int Ranking { get; set; }
        }


        /// <summary>
        /// Response for QPAllianceFightRecord; its property is named Res with a capital R, unlike
        /// the other Tuitu responses.
        /// </summary>
        public class QPAllianceFightRecordRes : LJDtOperationParam
        {
            public LJNetResAllianceFightRecord Res { get; set; }
        }


        #endregion
        #region
        /// <summary>
        /// 推图总进度
        /// </summary>
        public short CurFrag { get; set; }
        /// <summary>
        /// 伤害值
        /// </summary>
        public long Damage { get; set; }
        /// <summary>
        /// 获得金币
        /// </summary>
        public long GetMoney { get; set; }

        /// <summary>
        /// 随机种子
        /// </summary>
        public int RandomSeed { get; protected set; }

        /// <summary>
        /// 掉落物品
        /// </summary>
        public List<List<LJFightDropItem>> FightItems { get; protected set; }

        /// <summary>
        /// 玩家掉落物品
        /// </summary>
        public List<LJFightDropItem> PlayerDropItemList { get; set; }
        /// <summary>
        /// 公会掉落物品
        /// </summary>
        public List<LJFightDropItem> GuildDropItemList { get; set; }
        /// <summary>
        /// 当前请求的任务ID
        /// </summary>
        public int CurReqMissionId { get; protected set; }

        /// <summary>
        /// Map ID of the current request; like CurReqMissionId, it can be set only from this class
        /// or a subclass.
        /// </summary>
        public int CurMapId { get; protected set; }
        /// <summary>
        /// 玩家掉落物品字典
        /// </summary>
        public Dictionary<int, List<LJFightDropItem>> PlayerDropItems;
        /// <summary>
        /// 公会掉落物品字典
        /// </summary>
        public Dictionary<int, List<LJFightDropItem>> GuildDropItems;
        /// <summary>
        /// 出战阵容
        /// </summary>
        public List<int> LineupHeros = new List<int>();
        /// <summary>
        /// 出战帮手
        /// </summary>
        public List<LJPveFriend> LineupFriends = new List<LJPveFriend>();
        /// <summary>
        /// 挑战者
        /// </summary>
        public string Challenger { get; set; }
        /// <summary>
        /// 应战者
        /// </summary>
        public string Accepter { get; set; }
        /// <summary>
        /// These properties and the ones below have no initializer, so they start null, unlike
        /// LineupHeros and LineupFriends.
        /// </summary>
        public LJCurPlayerInfo CurPlayerInfo { get; set; }
        public List<LJFighterInfo> CurFighters { get; set; }
        /// <summary>
        /// Same element type as OPAllianceTuituResetResNotice.ChangeWarInfo, so a notice's entry
        /// fits this list.
        /// </summary>
        public List<LJAllianceWarInfo> AllianceWarInfos { get; set; }
        /// <summary>
        /// 挑战次数
        /// </summary>
        public Dictionary<int, int> ChallengeTimes { get; set; }
        /// <summary>
        /// 战斗结果
        /// </summary>
        public LJWarResult WarResult { get; protected set; }

        /// <summary>
        /// 奖励的星级
        /// </summary>
        public byte StarCount { get; protected set; }

        /// <summary>
        /// 发射的技能
        /// </summary>
        public LJFighteEndBase FightRecordInfo { get; set; }

        /// <summary>
        /// 发射技能数据
        /// </summary>
        public List<List<LJFireSkillInput>> FireSkillInfo { get; set; }

        /// <summary>
        /// 自动战斗数据
        /// </summary>
        public List<List<ushort>> AutoBattleInfo { get; set; }

        /// <summary>
        /// 点击道具的数据
        /// </summary>
        public List<Dictionary<ushort, int>> ClickItemInput { get; set; }

        /// <summary>
        /// 一个回合中使用过的道具，防止重复使用道具
        /// </summary>
        public List<int> FightUseItems { get; set; }

        /// <summary>
        /// 奖词下次挑战时间
        /// </summary>
        public DateTime NextAssignTime { get; set; }
        /// <summary>
        /// 下次系统奖词时间
        /// </summary>
        public DateTime NextAutoAssignTime { get; set; }
        /// <summary>
        /// 首次进入
        /// </summary>
        public DateTime FirstEnterTime { get; set; }
        /// <summary>
        /// 伤害信息数据
        /// </summary>
        public List<LJFighterDamageInfo> FighterDamageInfos { get; set; }

        /// <summary>
        /// Fighter info entries kept alongside the FighterDamageInfos list; no link between the two
        /// lists is enforced.
        /// </summary>
        public List<LJFighterInfoBase> FighterInfos { get; set; }

        public List<LJGoodsAssignRecord> GoodsAssignRecord { get; set; }

        /// <summary>
        /// ApplyNum maps a string key to an int; ApplyRank and GoodsId are single ints with no link
        /// to it enforced.
        /// </summary>
        public Dictionary<string, int> ApplyNum { get; set; }

        public int ApplyRank { get; set; }

        public int GoodsId { get; set; }

        /// <summary>
        /// List of goods info entries; GoodsId is not checked against it.
        /// </summary>
        public List<LJAllianceWarGoodsInfo> GoodsInfo { get; set; }


#endregion
    }
}
