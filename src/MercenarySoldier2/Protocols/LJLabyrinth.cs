using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 获取迷宫数据
    /// </summary>
    public class LJGetCharLabyrinthInfoResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 当前副本配置id
        /// </summary>
        public int ConfigId { get; set; }

        /// <summary>
        /// 当前所在的点位置
        /// </summary>
        public int CurrentPointId { get; set; }

        /// <summary>
        /// 已经通过的点列表
        /// </summary>
        public List<int> AlreadyPassPoints { get; set; }

        /// <summary>
        /// 迷宫内容数据，已找到的箱子
        /// </summary>
        public int AlreadyFoundBoxNum { get; set; }

        /// <summary>
        /// 迷宫内容数据，已找到的怪物
        /// </summary>
        public int AlreadyFoundMonsterNum { get; set; }

        /// <summary>
        /// 剩余免费步数
        /// </summary>
        public int RemainFreeStepNum { set; get; }

        /// <summary>
        /// 今天可扫荡次数
        /// </summary>
        public int DiamandStepTotal { set; get; }
        
        /// <summary>
        /// 当天已经重置次数
        /// </summary>
        public int TodayBuyNum { get; set; }

        /// <summary>
        /// 已经重置次数
        /// </summary>
        public int TodayResetNum { get; set; }

        /// <summary>
        /// 怪物，传送
        /// </summary>
        public List<int> Heres { set; get; }

        /// <summary>
        /// 已经通过的地图列表
        /// </summary>
        public List<int> AlreadyPassMaps { get; set; }
    }

    /// <summary>
    /// Reply listing friend heroes that can join a fight.
    /// </summary>
    public class LJFriendFightInfoResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// Friend heroes on offer; may be empty when no friend can help.
        /// </summary>
        public List<LJPveFriendHeroInfo> FriendHeroInfo { get; set; }
    }


    /// <summary>
    /// 迷宫进入
    /// </summary>
    public class LJCharLabyrinthEnterResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 副本id
        /// </summary>
        public int ConfigId { get; set; }

        /// <summary>
        /// 进入的位置
        /// </summary>
        public int PointId { get; set; }
        
        /// <summary>
        /// 好友英雄信息
        /// </summary>
        public string FriendHeroInfo { get; set; }

        /// <summary>
        /// 自己英雄信息
        /// </summary>
        public string HeroInfos { get; set; }
    }

    /// <summary>
    /// 离开迷宫，扫荡过的都会清空
    /// </summary>
    public class LJCharLabyrinthExitResultProtocol : LJClientReicveProtocolBase
    {
    }

    /// <summary>
    /// 购买步数
    /// </summary>
    public class LJCharLabyrinthBuyStepResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 今天可扫荡钻石总次数
        /// </summary>
        public int DiamandStepTotal { set; get; }

        /// <summary>
        /// 今天已扫荡钻石购买次数
        /// </summary>
        public int TodayBuyNum { get; set; }

    }

    /// <summary>
    /// 清除当前点战斗和npc
    /// </summary>
    public class LJCharLabyrinthRemoveResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 剩余免费步数
        /// </summary>
        public int RemainFreeStepNum { set; get; }

        /// <summary>
        /// 今天可扫荡次数
        /// </summary>
        public int DiamandStepTotal { set; get; }

        /// <summary>
        /// 获取的东西
        /// </summary>
        public List<LJGoodsInfo> GoodsInfos { set; get; }

        /// <summary>
        /// 因为扫荡之后没有发生战斗，但是们的确又好好的行走了，所以让他强制返回的。
        /// </summary>
        public LJFightePrepareResultProtocol FightePrepareResult { set; get; }

        
    }

    /// <summary>
    /// 战斗正常结束
    /// </summary>
    public class LJCharLabyrinthWarEndResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 战斗信息
        /// </summary>
        public LJFightEndResultBaseProtocol FightEndResult { set; get; }
    }

    /// <summary>
    /// 重置副本
    /// </summary>
    public class LJCharLabyrinthResetResultProtocol : LJClientReicveProtocolBase
    {
        public int ConfigId { get; set; }

        /// <summary>
        /// 已经重置次数
        /// </summary>
        public int TodayResetNum { get; set; }
    }

    /// <summary>
    /// 过关小宝箱
    /// </summary>
    public class LJCharLabyrinthGetPassAwardResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 奖励的物品，只有物品，不会出现金币
        /// </summary>
        public List<LJGoodsInfo> GoodsInfos { get; set; }
    }

    /// <summary>
    /// 闪现
    /// </summary>
    public class LJCharLabyrinthFlashResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 闪现的目标
        /// </summary>
        public int CurrentPoint { get; set; }
    }

    /// <summary>
    /// 扫荡
    /// </summary>
    public class LJCharLabyrinthSweepResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 获取物品的地图id
        /// </summary>
        public int MapId { get; set; }

        /// <summary>
        /// 获取物品的数据信息
        /// </summary>
        public List<LJSweepResult> GoodsInfos { get; set; }

        /// <summary>
        /// 已经经过的点信息
        /// </summary>
        public List<LJGoodsInfo> PassInfos { get; set; }
    }
}
