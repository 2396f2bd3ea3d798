using System;
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 行会信息
    /// </summary>
    public class LJAllianceInfo
    {
        /// <summary>
        /// 行会编号
        /// </summary>
        public int Id { set; get; }

        /// <summary>
        /// 行会名字
        /// </summary>
        public string Name { set; get; }

        /// <summary>
        /// 行会头像id
        /// </summary>
        public int LogoId { set; get; }

        /// <summary>
        /// 行会等级
        /// </summary>
        public int Level { set; get; }

        /// <summary>
        /// 现有人数
        /// </summary>
        public int Number { set; get; }

        /// <summary>
        /// 行会宣言
        /// </summary>
        public string Manifesto { set; get; }

        /// <summary>
        /// 加入需要等级
        /// </summary>
        public int JoinLevel { set; get; }

        /// <summary>
        /// 加入条件
        /// </summary>
        public LJAllianceSettingType AllianceType { set; get; }

        /// <summary>
        /// 所属地区的语言
        /// </summary>
        public int Language { set; get; }

        /// <summary>
        /// 成员总贡献
        /// </summary>
        public int DaysContributionSum { set; get; }
    }

    /// <summary>
    /// 加入行会信息
    /// </summary>
    public class LJAllianceData
    {
        /// <summary>
        /// 行会编号
        /// </summary>
        public int Alliance { set; get; }

        /// <summary>
        /// 行会名字
        /// </summary>
        public string Name { set; get; }

        /// <summary>
        /// 公告
        /// </summary>
        public string Notice { set; get; }

        /// <summary>
        /// 行会头像id
        /// </summary>
        public int LogoId { set; get; }

        /// <summary>
        /// 进入等级
        /// </summary>
        public int JoinLevel { set; get; }

        /// <summary>
        /// 加入条件
        /// </summary>
        public LJAllianceSettingType JoinType { set; get; }

        /// <summary>
        /// 行会等级
        /// </summary>
        public int Level { set; get; }

        /// <summary>
        /// 活跃值
        /// </summary>
        public int ActivityValue { set; get; }

        /// <summary>
        /// 今天剩余祭拜次数
        /// </summary>
        public int RemainWorshipNum { set; get; }

        /// <summary>
        /// 所属地区的语言
        /// </summary>
        public int Language { set; get; }

        /// <summary>
        /// 所有成员信息
        /// </summary>
        public List<LJCharAlliacneInfo> CharAlliacneInfos { set; get; }
    }

    /// <summary>
    /// One guild member as shown in the member list. The member's name is Name, and JobType gives
    /// their rank in the guild.
    /// </summary>
    public class LJCharAlliacneInfo
    {
        /// <summary>
        /// 成员Id
        /// </summary>
        public string CharId { set; get; }

        /// <summary>
        /// 头像
        /// </summary>
        public int LogoId { set; get; }

        /// <summary>
        /// 名字
        /// </summary>
        public string Name { set; get; }

        /// <summary>
        /// 等级
        /// </summary>
        public int Level { set; get; }

        /// <summary>
        /// VIP等级
        /// </summary>
        public LJVipRankEnum VipRank { set; get; }

        /// <summary>
        /// 行会职务
        /// </summary>
        public LJAllianceJobType JobType { set; get; }

        /// <summary>
        /// 加入时间
        /// </summary>
        public DateTime JoinTime { set; get; }

        /// <summary>
        /// 历史总贡献
        /// </summary>
        public int Contribution { set; get; }

        /// <summary>
        /// 本周贡献
        /// </summary>
        public int WeekContribution { set; get; }

        /// <summary>
        /// 战斗力
        /// </summary>
        public int FightValue { set; get; }

        /// <summary>
        /// 今天贡献
        /// </summary>
        public int DaysContribution { set; get; }

        /// <summary>
        /// 离开时间
        /// </summary>
        public int UnFightTimes { get; set; }

        /// <summary>
        /// 周荣誉
        /// </summary>
        public int WeekHonour { get; set; }
    }

    /// <summary>
    /// 查看行会申请信息
    /// </summary>
    public class LJRequestInfo
    {
        /// <summary>
        /// 头像
        /// </summary>
        public int LogoId { set; get; }

        /// <summary>
        /// 角色id
        /// </summary>
        public string CharId { set; get; }

        /// <summary>
        /// 名字
        /// </summary>
        public string Name { set; get; }

        /// <summary>
        /// 等级
        /// </summary>
        public int Level { set; get; }

        /// <summary>
        /// 战斗力
        /// </summary>
        public int FightValue { set; get; }

        /// <summary>
        /// VIP等级
        /// </summary>
        public LJVipRankEnum VipRank { set; get; }
    }

    /// <summary>
    /// 查看行会列表返回
    /// </summary>
    public class LJAllianceGetInfosResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// Guilds that can be joined.
        /// </summary>
        public List<LJAllianceInfo> AllianceInfos { set; get; }
       
        /// <summary>
        /// 最后一次退出时间
        /// </summary>
        public DateTime? LastExitTime { set; get; }
    }

    /// <summary>
    /// 获取行会数据返回
    /// </summary>
    public class LJAllianceGetDataResultProtocol : LJClientReicveProtocolBase
    {

        /// <summary>
        /// 行会信息
        /// </summary>
        public LJAllianceData AllianceData { set; get; }

        /// <summary>
        /// 行会当前能量
        /// </summary>
        public int Contribution { set; get; }

        /// <summary>
        /// 玩家能量贡献
        /// </summary>
        public int PlayerContribution { set; get; }

        /// <summary>
        /// 有多少次位面不同步
        /// </summary>
        public int CancelDonateTimes { get; set; }

        /// <summary>
        /// 个人行会总贡献
        /// </summary>
        public int Honour { set; get; }
        
        /// <summary>
        /// 挑战Pve的次数
        /// </summary>
        public int FightTimes { get; set; }
        
        /// <summary>
        /// 行会世界是否关闭了
        /// </summary>
        public bool IsAllianceWorldClose { get; set; }
    }

    /// <summary>
    /// 查看行会列表返回
    /// </summary>
    public class LJAllianceSearchResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// Single result of a guild search; can be absent when nothing matches.
        /// </summary>
        public LJAllianceInfo AllianceInfo { set; get; }
    }

    /// <summary>
    /// 查看申请列表返回
    /// </summary>
    public class LJAllicanceGetRequestListResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// Pending join requests for the guild.
        /// </summary>
        public List<LJRequestInfo> RequestInfos { set; get; }

    }

    /// <summary>
    /// 申请列表操作返回
    /// </summary>
    public class LJAllianceRequestOperateResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 请求id
        /// </summary>
        public string RequestId { set; get; }
        
        /// <summary>
        /// 操作类型
        /// </summary>
        public LJRequestType RequestType { set; get; }
    }

    /// <summary>
    /// 修改宣言返回
    /// </summary>
    public class LJAllianceManifestoReworkResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 新宣言
        /// </summary>
        public string NewManifesto { set; get; }
    }

    /// <summary>
    /// 行会设定返回
    /// </summary>
    public class LJAllianceSettingResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// logoId， 为0表示不修改
        /// </summary>
        public int LogoId { set; get; }

        /// <summary>
        /// 加入行会限制类型
        /// </summary>
        public LJAllianceSettingType SettingType { set; get; }

        /// <summary>
        /// 加入行会限制等级
        /// </summary>
        public int MinLevelLimit { set; get; }

        /// <summary>
        /// 所属地区的语言
        /// </summary>
        public int Language { set; get; }
    }

    /// <summary>
    /// 创建行会返回
    /// </summary>
    public class LJAllianceCreateResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 行会编号
        /// </summary>
        public int AllianceId;

        /// <summary>
        /// 行会的
        /// </summary>
        public string AllianceName;

    }

    /// <summary>
    /// 解散行会返回
    /// </summary>
    public class LJAllianceDisbandResultProtocol : LJClientReicveProtocolBase
    {

    }

    /// <summary>
    /// 行会加入返回
    /// </summary>
    public class LJAllianceJoinResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 行会编号
        /// </summary>
        public int AllianceId;

        /// <summary>
        /// 行会名字
        /// </summary>
        public string AllianceName;

        /// <summary>
        /// Join rule of the guild; this decides whether the player joined at once or only applied.
        /// </summary>
        public LJAllianceSettingType JoinType { set; get; }
    }

    /// <summary>
    /// 行会退出返回
    /// </summary>
    public class LJAllianceExitResultProtocol : LJClientReicveProtocolBase
    {

    }

    /// <summary>
    /// 踢出行会返回
    /// </summary>
    public class LJAllianceKickResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 角色id
        /// </summary>
        public string KickCharId { set; get; }
    }

    /// <summary>
    /// 行会交接返回
    /// </summary>
    public class LJAllianceHandOverResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 新团长id
        /// </summary>
        public string NewChairmanId { set; get; }
    }

    /// <summary>
    /// 行会长老任命，降级，升级，和转让 返回
    /// </summary>
    public class LJAlliancePresbyterOptResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 长老id
        /// </summary>
        public string PresbyterId { set; get; }

        /// <summary>
        /// 操作类型
        /// </summary>
        public LJPresbyterOptType OptType { set; get; }
    }

    /// <summary>
    /// 行会祭拜返回
    /// </summary>
    public class LJAllianceWorshipResultProtocol : LJClientReicveProtocolBase
    {

    }

    /// <summary>
    /// 行会祭拜领取返回
    /// </summary>
    public class LJAllianceGetWorshipAwardResultProtocol : LJClientReicveProtocolBase
    {
       
    }

    /// <summary>
    /// 行会占领信息
    /// </summary>
    public class LJAllianceWarInfo
    {
        /// <summary>
        /// 城池章回Id
        /// </summary>
        public int ChapterId { set; get; }

        /// <summary>
        /// 开启时间
        /// </summary>
        public DateTime OpenTime { set; get; }

        /// <summary>
        /// 当前关卡
        /// </summary>
        public int CurMissionId { set; get; }

        /// <summary>
        /// 当前血块
        /// </summary>
        public short CurFrag { set; get; }

        /// <summary>
        /// 当前血块的剩余血量
        /// </summary>
        public long CurFragRemainHp { set; get; }

        /// <summary>
        /// 是否已经通关
        /// </summary>
        public bool IsPass { get; set; }
    }

    /// <summary>
    /// 行会战玩家战斗信息
    /// </summary>
    public class LJFighterInfoBase
    {
        /// <summary>
        /// 角色编号
        /// </summary>
        public string CharId { set; get; }
        
        /// <summary>
        /// 角色名称
        /// </summary>
        public string CharName { set; get; }

        /// <summary>
        /// 角色等级
        /// </summary>
        public short CharLevel { set; get; }
        
        /// <summary>
        /// Vip等级
        /// </summary>
        public LJVipRankEnum VipRank { set; get; }

        /// <summary>
        /// 角色头像
        /// </summary>
        public int CharIconId { set; get; }

        /// <summary>
        /// 行会名称
        /// </summary>
        public string AllianceName { set; get; }
    }

    /// <summary>
    /// 战斗者排名信息
    /// </summary>
    public class LJFighterDamageInfo
    {
        /// <summary>
        /// 战斗玩家信息
        /// </summary>
        public LJFighterInfoBase FighterInfo { set; get; }

        /// <summary>
        /// 战斗时间
        /// </summary>
        public DateTime DamageTime { set; get; }

        /// <summary>
        /// 伤害值
        /// </summary>
        public int DamageValue { set; get; }

        /// <summary>
        /// 战斗英雄阵容
        /// </summary>
        public string LineupHeros { set; get; }
    }

    /// <summary>
    /// 获取当前进入行会战玩家
    /// </summary>
    public class LJCurPlayerInfo
    {
        /// <summary>
        /// 当前玩家信息
        /// </summary>
        public LJFighterInfoBase FighterInfo { set; get; }

        /// <summary>
        /// 当前玩家角色编号
        /// </summary>
        public string CharId
        {
            // Reads the id through FighterInfo, so FighterInfo must be set first or a
            // NullReferenceException follows.
            get
            {
                // Follows FighterInfo on every read, so it never gets out of step with it.
                return FighterInfo.CharId;
            }

            // Empty private setter: a write does nothing, and the value always comes from
            // FighterInfo.
            private set { }
        }

        /// <summary>
        /// 进入时间
        /// </summary>
        public DateTime EnterTime { set; get; }

        /// <summary>
        /// 是否正在战斗
        /// </summary>
        public bool IsFighting { set; get; }
    }

    /// <summary>
    /// 行会成员领取系列的物品记录信息
    /// </summary>
    public class LJGoodsAssignRecord
    {
        /// <summary>
        /// 领取的物品编号
        /// </summary>
        public int GoodsId { set; get; }

        /// <summary>
        /// 领取物品的角色名字
        /// </summary>
        public string CharName { set; get; }

        /// <summary>
        /// 系统分配的角色名字
        /// </summary>
        public string AssignerName { set; get; }

        /// <summary>
        /// 分配领取的时间
        /// </summary>
        public DateTime AssignTime { set; get; }
    }

    /// <summary>
    /// 行会战物品系列的总的仓库信息
    /// </summary>
    public class LJAllianceWarGoodsInfo
    {
        /// <summary>
        /// 物品Id
        /// </summary>
        public int ItemId {set;get;}

        /// <summary>
        /// 剩余数量
        /// </summary>
        public int RemainNum {set;get;}
    }

    /// <summary>
    /// 返回行会占领相关信息
    /// </summary>
    public class LJAllianceWarInfosResultProtocol :LJClientReicveProtocolBase
    {
        /// <summary>
        /// 行会占领信息
        /// </summary>
        public List<LJAllianceWarInfo> AllianceWarInfos { set; get; }

        /// <summary>
        /// Key=章回编号，Value进入次数
        /// </summary>
        public Dictionary<string,int> ChallengeTimes { set; get; } 

        /// <summary>
        /// 下次分配时间
        /// </summary>
        public DateTime NextAssignTime{set;get;}

        /// <summary>
        /// 下次自动分配时间
        /// </summary>
        public DateTime NextAutoAssignTime { set; get; }

    }

    /// <summary>
    /// 返回行会战当前战斗成员相关信息
    /// </summary>
    public class LJAllianceWarCurFighterInfoResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 章回编号
        /// </summary>
        public int ChapterId { set; get; }

        /// <summary>
        /// 当前玩家信息
        /// </summary>
        public LJCurPlayerInfo CurPlayerInfo { set; get; }

        /// <summary>
        /// 接受者
        /// </summary>
        public string Accepter {set;get;}
    }

    /// <summary>
    /// 返回行会战伤害信息排名
    /// </summary>
    public class LJAllianceWarDamageRankingResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 章回编号
        /// </summary>
        public int ChapterId { set; get; }

        /// <summary>
        /// 伤害排名列表信息
        /// </summary>
        public List<LJFighterDamageInfo> FighterDamageInfos { set; get; }
    }

    /// <summary>
    /// 返回行会关卡伤害列表信息
    /// </summary>
    public class LJAllianceWarDamageListResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 章回编号
        /// </summary>
        public int ChapterId { set; get; }

        /// <summary>
        /// 关卡编号
        /// </summary>
        public int MissionId { set; get; }

        /// <summary>
        /// 伤害列表信息
        /// </summary>
        public List<LJFighterDamageInfo> FighterDamageInfos { set; get; }
    }

    /// <summary>
    /// 返回行会物品系列信息
    /// </summary>
    public class LJAllianceWarGoodsInfoResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 物品列表信息
        /// </summary>
        public List<LJAllianceWarGoodsInfo> GoodsInfos { set; get; }

        /// <summary>
        /// 各物品系列已经申请的数量集合：Key是行会战的章回Id，Value是申请次数
        /// </summary>
        public Dictionary<string,int> ApplyNum {set;get;}
        
        /// <summary>
        /// 分配物品的Id
        /// </summary>
        public int GoodsId {set;get;}

        /// <summary>
        /// 申请排名
        /// </summary>
        public int ApplyRanking { set; get; }
    }

    
}
