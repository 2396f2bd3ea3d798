/*
 * Holds the client-side state and the request and reply parameter types for robbing materials from
 * other players. Nested QP classes carry what a caller asks for, and OP classes carry server
 * replies, operations and notices. The LJPDtPlunder subclass turns each one into a network request
 * or writes the reply into the fields here. A rob reply fills PlunderMyInfo with both sides'
 * names, icons, parsed players and hero lists. RobableInfos, GoodsInfos, RobRecodes,
 * FightEndResult, IsRobSuccess and MaterialChipId are overwritten by whichever reply arrives last.
 */
using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// 掠夺信息
    /// </summary>
    public class LJPlunderPlayerInfo
    {
        /// <summary>
        /// Row data for one player in a plunder list. Every field keeps its default (zero or null)
        /// until a caller assigns it.
        /// </summary>
        public int Rank;
        public int WinTimes;
        public int Icon;
        public string Alliance;
        public LJVipRankEnum VipRank;
        /// <summary>
        /// Parsed player record for this row, which may be null.
        /// </summary>
        public LJParsePlayer HeroInfo;
    }

    /// <summary>
    /// Both sides of the current rob fight. PartPlunder.SetQueryResultImp rewrites every member in
    /// place on each rob reply, so a reader holding this object sees the newest fight.
    /// </summary>
    public class LJPlunderInfo
    {
        public LJParsePlayer DefendHeroInfo;
        public LJParsePlayer ChallengerHeroInfo;
        /// <summary>
        /// These lists start empty. Each rob reply clears them and then replaces them with the
        /// result of ConvertRecordHero, which can be null, so readers must check for null.
        /// </summary>
        public List<LJDtHero> DefendHeros = new List<LJDtHero>();
        public List<LJDtHero> ChallengerHeros = new List<LJDtHero>();
        public string ChallengerName { get; set; }
        public string DefenderName { get; set; }
        public int ChallengerIcon { get; set; }
        public int DefenderIcon { get; set; }
    }

    /// <summary>
    /// Plain pair of a challenger id and a speed value, with no behaviour attached.
    /// </summary>
    public class LJPlunderRecordInfo
    {
        public int ChalengerId;
        public int RandomSpeed;
    }
    /// <summary>
    /// 专属装备数据层
    /// </summary>
    /// <seealso cref="Cymevel.Mercenary2.Data.LJData" />
    public class LJDtPlunder : LJData
    {
        #region QP

        /// <summary>
        /// 抢夺
        /// </summary>
        public class QPExclusiveRob : LJDtQueryParam
        {
            /// <summary>
            /// PartPlunder.QueryImp copies only Index, IsAutoWar, MaterialChipId and
            /// FightPrepareBase into the network request, so CharId and CharRank stay on the
            /// client.
            /// </summary>
            public string CharId;

            public int CharRank;

            /// <summary>
            /// Copied unchanged into the rob request's Index.
            /// </summary>
            public int Index { get; set; }

            public int MaterialChipId { get; set; }
            // 是否自动战斗
            public bool IsAutoWar { get; set; }

            /// <summary>
            /// Passed through to the request as the same reference, without being checked.
            /// </summary>
            public LJFightPrepareBase FightPrepareBase { get; set; }
        }

        /// <summary>
        /// 抢夺返回
        /// </summary>
        public class OPExclusiveRobRes : LJDtOperationParam
        {
            /// <summary>
            /// The rob handler reads names, icons, both fighters, RandomSpeed, goods, the fight-end
            /// result, IsAutoWar and DefendEndTime from this reply.
            /// </summary>
            public LJExclusiveRobResultProtocol Res { get; set; }
        }


        /// <summary>
        /// 战斗完毕
        /// </summary>
        public class OPExclusiveRobFightEnd : LJDtOperationParam
        {
            // Integer : 序号，从 0 开始
            public int Index { get; set; }

            /// <summary>
            /// Forwarded as-is into the fight-end network request, together with Index.
            /// </summary>
            public LJFighteEndBase FighteEndBase { get; set; }
        }

        /// <summary>
        /// 战斗完毕返回
        /// </summary>
        public class OPExclusiveRobFightEndRes : LJDtOperationParam
        {
            /// <summary>
            /// Only GoodsInfos and IsRobSuccess are read from this reply, and they overwrite the
            /// data layer's fields.
            /// </summary>
            public LJExclusiveRobFightEndResultProtocol Res { get; set; }
        }

        //------------------------------------------------------------------------------------
        // 通知

        /// <summary>
        /// 战斗完毕通知
        /// </summary>
        public class OPExclusiveRobFightEndNotice : LJDtOperationParam
        {
            /// <summary>
            /// The notice raised after a fight-end reply is created without setting this list, so
            /// listeners read LJDtPlunder.GoodsInfos, which is filled just before the notice is
            /// raised.
            /// </summary>
            public List<LJGoodsInfo> GoodsInfos { get; set; }     // GoodsInfo(Array) : 道具数组
        }



        // 数据层
        //------------------------------

        private LJPlunderInfo _arenaMyInfo = new LJPlunderInfo();
        /// <summary>
        /// Returned by PlunderMyPlayerInfo and never replaced, so callers always share this one
        /// instance.
        /// </summary>
        private LJPlunderPlayerInfo _arenaMyPlayerInfo = new LJPlunderPlayerInfo();
        private List<LJPlunderPlayerInfo> _arenaDefenders = new List<LJPlunderPlayerInfo>();

        /// <summary>
        /// Returns the same LJPlunderInfo instance for the object's whole life. Rob replies change
        /// its members instead of swapping the object.
        /// </summary>
        public LJPlunderInfo PlunderMyInfo
        {
            get { return _arenaMyInfo; }
        }

        public LJPlunderPlayerInfo PlunderMyPlayerInfo
        {
            get { return _arenaMyPlayerInfo; }
        }

        /// <summary>
        /// The live list is returned, so changes a caller makes show up for every other reader.
        /// </summary>
        public List<LJPlunderPlayerInfo> PlunderDefenders
        {
            get { return _arenaDefenders; }
        }

        /// <summary>
        /// Written by both the rob reply and the fight-end reply, and the later one wins.
        /// </summary>
        public bool IsRobSuccess { get; set; }

        /// <summary>
        /// Set from the refresh reply's MaterialChipId.
        /// </summary>
        public int MaterialChipId { get; set; }

        #endregion


        // 客户端扩充协议
        //-------------------------

        #region QP

        /// <summary>
        /// 抢夺 刷新
        /// </summary>
        public class QPExclusiveRefresh : LJDtQueryParam
        {
            /// <summary>
            /// Sent to the server as the request's MaterialChipId.
            /// </summary>
            public int MaterialId;
        }

        /// <summary>
        /// 抢夺 刷新 返回
        /// </summary>
        public class OPExclusiveRefreshRes : LJDtOperationParam
        {
            /// <summary>
            /// Supplies MaterialChipId and RobableInfos, which overwrite the matching data-layer
            /// properties.
            /// </summary>
            public LJExclusiveRefreshResultProtocol Res { get; set; }
        }


        /// <summary>
        /// 获取抢夺记录
        /// </summary>
        public class QPExclusiveGetRobRecode : LJDtQueryParam
        {
        }

        /// <summary>
        /// 获取抢夺记录 返回
        /// </summary>
        public class OPExclusiveGetRobRecodeRes : LJDtOperationParam
        {
            /// <summary>
            /// Only RobRecodes is read from this reply.
            /// </summary>
            public LJExclusiveGetRobRecodeResultProtocol Res { get; set; }
        }


        ///------------------------------------------------------------------------------------
        // 通知

        /// <summary>
        /// 抢夺记录通知
        /// </summary>
        public class OPExclusiveGetRobRecodeNotice : LJDtOperationParam
        {
            /// <summary>
            /// The record part does nothing when handed this notice type.
            /// </summary>
            public List<LJRobRecodeInfo> RobRecodes { get; set; }     // LJRobRecodeInfo(Array) : 抢夺记录数组
        }

        #endregion

        #region QP

        /// <summary>
        /// 基本信息
        /// </summary>
        public class QPExclusiveBase : LJDtQueryParam
        {
        }

        /// <summary>
        /// 基本信息 返回
        /// </summary>
        public class OPExclusiveBaseRes : LJDtOperationParam
        {
        }

        #endregion

        #region QP

        /// <summary>
        /// 使用体力道具
        /// </summary>
        public class OPExclusiveUseStaminaItem : LJDtOperationParam
        {
            /// <summary>
            /// Copied into the stamina-item request. The reply leaves the local state unchanged.
            /// </summary>
            public int UseNum { get; set; }     //Integer : 使用数量
        }

        /// <summary>
        /// Replaced wholesale by each refresh reply, and null before the first reply arrives.
        /// </summary>
        public List<LJRobableInfo> RobableInfos { get; set; }
        public List<LJGoodsInfo> GoodsInfos { get; set; }
        public List<LJRobRecodeInfo> RobRecodes { get; set; }
        /// <summary>
        /// Set only by the rob reply and left unchanged by the fight-end reply.
        /// </summary>
        public LJFightEndResultBaseProtocol FightEndResult { get; set; }
        #endregion
    }
}
