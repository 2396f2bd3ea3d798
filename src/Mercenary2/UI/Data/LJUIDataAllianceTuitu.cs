using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Data.ProtectedData;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Logic;
using Cymevel.MercenarySoldier2.Protocols;
using System;
using System.Collections.Generic;


namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// One dropped item, described by its config tab.
    /// </summary>
    public class DropInfo
    {
        /// <summary>
        /// 道具的信息
        /// </summary>
        public LJDtConfigTab Tab { get; set; }
    }

    public class TuituUIData
    {
        public int BossIcon { get; set; }
        public string Name { get; set; }
    }

    public class AllianceTuituInfo
    {
        /// <summary>
        /// 联盟信息
        /// </summary>
        public LJAllianceWarInfo AllianceInfo { get; set; }
        
        /// <summary>
        /// 挑战次数
        /// </summary>
        public int ChallengeTimes { get; set; }
        
        /// <summary>
        /// 最大挑战次数
        /// </summary>
        public int MaxChallTimes { get; set; }
        
        /// <summary>
        /// 当前战斗
        /// </summary>
        public AllianceTuituCurrentState CurFightInfo { get; set; }
        
        /// <summary>
        /// 是否已开启
        /// </summary>
        public bool IsOpen { get; set; }
        
        /// <summary>
        /// 是否可开启
        /// </summary>
        public bool CanOpen { get; set; }
        
        /// <summary>
        /// 总进度
        /// </summary>
        public float TotalProcess { get; set; }
        
        /// <summary>
        /// 掉落
        /// </summary>
        public List<DropInfo> Drops { get; set; }

        /// <summary>
        /// 掉落  领取后
        /// </summary>
        public List<DropInfo> DropItems { get; set; }
        
        /// <summary>
        /// 要求关卡
        /// </summary>
        public int RewardPass7 { get; set; }
        
        /// <summary>
        /// UI 显示
        /// </summary>
        public TuituUIData TuituUI { get; set; }
        
        /// <summary>
        /// 开启时间
        /// </summary>
        public DateTime OpenTime { get; set; }
        
        /// <summary>
        /// 开启关卡花费
        /// </summary>
        public int OpenCost { get; set; }

        /// <summary>
        /// 重置关卡花费
        /// </summary>
        public int ResetCost { get; set; }

        /// <summary>
        /// 当前关卡完成进度
        /// </summary>
        public float CurMissionProgress { get; set; }

        /// <summary>
        /// 当前关卡总血量
        /// </summary>
        public long CurMissionTotalHp { get; set; }

        /// <summary>
        /// 当前关卡的id
        /// </summary>
        public int CurMissionId { get; set; }

        /// <summary>
        /// 当前关卡波数
        /// </summary>
        public int CurRound { get; set; }

        /// <summary>
        /// 是否通过
        /// </summary>
        public bool IsPass { get; set; }

        /// <summary>
        /// 下一关id
        /// </summary>
        public int NextMap { get; set; }
        /// <summary>
        /// 上一关id
        /// </summary>
        public int PreMap { get; set; }

    }

    /// <summary>
    /// Live fight state on a stage; CurPlayerInfo being null means nobody is fighting.
    /// </summary>
    public class AllianceTuituCurrentState
    {
        /// <summary>
        /// 数据
        /// </summary>
        public LJCurPlayerInfo CurPlayerInfo { get; set; }
        /// <summary>
        /// 目前谁进度值
        /// </summary>
        public Int16 CurFrag { get; set; }
        /// <summary>
        /// 当前战斗中的英雄，index 0~4，英雄头像最后会添加一个高亮的标志
        /// </summary>
        public List<LJFighterInfo> CurFighters { get; set; }
        /// <summary>
        /// 是否有人战斗
        /// </summary>
        public bool IsSomeoneFighting
        {
            get
            {
                return CurPlayerInfo != null;
            }
        }
    }

    public class AllianceTuituPlayerInfo
    {
        /// <summary>
        /// 下次分配时间
        /// </summary>
        public DateTime NextAssignTime { get; set; }
        /// <summary>
        /// 当前已报领的物品编号
        /// </summary>
        public int GoodsId { get; set; }
        /// <summary>
        /// 报领物品时选择的排名
        /// </summary>
        public int ApplyRanking { get; set; }
    }

    public class AllianceTuituOtherPlayer
    {
        /// <summary>
        /// 战力信息
        /// </summary>
        public List<LJFighterInfoBase> FighterInfos { get; set; }
        /// <summary>
        /// 分配记录信息
        /// </summary>
        public List<LJGoodsAssignRecord> GoodsAssignRecord { get; set; }
        /// <summary>
        /// 伤害流排行
        /// </summary>
        public List<LJFighterDamageInfo> FighterDamageInfos { get; set; }

    }

    /// <summary>
    /// Shared state for the alliance campaign screens, held in a lazily created singleton.
    /// </summary>
    public class LJUIDataAllianceTuituData : LJUIData
    {
        private static LJUIDataAllianceTuituData handler = null;
        public static LJUIDataAllianceTuituData Instance
        {
            get
            {
                // A disposed instance is dropped and rebuilt on the next access, so references
                // kept from before disposal go stale.
                if (handler != null && handler.IsDispose == true)
                    handler = null;

                if (handler == null)
                    handler = new LJUIDataAllianceTuituData();
                return handler;
            }
        }

        /// <summary>
        /// 联盟推图的原始数据
        /// </summary>
        public LJPDtAllianceTuitu TuituPdt { get; set; }

        /// <summary>
        /// 联盟的原始数据
        /// </summary>
        public LJPDtAlliance AlliancePdt { get; set; }

        public LJUIData.UICallBack FreshAllianceTuituPanel;

        /// <summary>
        /// 最外面的数据
        /// </summary>
        public Dictionary<Int32, AllianceTuituInfo> AllianceTuituInfos { get; set; }
        /// <summary>
        /// 个人数据
        /// </summary>
        public AllianceTuituPlayerInfo PlayerInfo { get; set; }
        /// <summary>
        /// 其他数据
        /// </summary>
        public AllianceTuituOtherPlayer OtherInfo { get; set; }

        /// <summary>
        /// 当前选择的打深海的章节，可以被切换
        /// </summary>
        public int SelChapterId { get; set; }
        /// <summary>
        /// 是否为联盟长
        /// </summary>
        public bool IsCaptain { get; set; }

        /// <summary>
        /// 怪的战斗开始前的hp
        /// </summary>
        public long PreMonFightHp { get; set; }
        /// <summary>
        /// 怪的战斗后，怪的hp
        /// </summary>
        public long PostMonFightHp { get; set; }
        /// <summary>
        /// 这场战斗打了几回合
        /// </summary>
        public byte BattleEndRound { get; set; }

        /// <summary>
        /// 当前关卡的剩余总生命值
        /// </summary>
        public long CurMissionLeftHp { get; set; }
        /// <summary>
        /// 当场记录的总伤害
        /// </summary>
        public long TotalDamage { get; set; }
        /// <summary>
        /// 这场战斗结算后获得的钱
        /// </summary>
        public long GetMoney { get; set; }
        /// <summary>
        /// 副本宝箱中的物品
        /// </summary>
        public List<Int32> DropBox { get; set; }
        /// <summary>
        /// 玩家获得的掉落物品
        /// </summary>
        public List<DropInfo> CurBattleDrops_player { get; set; }
        /// <summary>
        /// 联盟获得的掉落物品
        /// </summary>
        public List<DropInfo> CurBattleDrops_alliance { get; set; }
        /// <summary>
        /// 职业获得的掉落物品
        /// </summary>
        public List<DropInfo> CurMissionDrops { get; set; }

        /// <summary>
        /// 要查看的已经领取的物品的信息
        /// </summary>
        public LJDtConfigTab SelShowRewardGoodTab { get; set; }
        /// <summary>
        /// 要查看的已经领取的物品的数量
        /// </summary>
        public Int32 SelShowRewardGoodCount { get; set; }
        /// <summary>
        /// 要查看的已经领取的物品的领取者的排名
        /// </summary>
        public Int32 SelShowRewardGoodRank { get; set; }
        /// <summary>
        /// 要查看的已经领取的物品的领取者的名字
        /// </summary>
        public String SelShowRewardGoodAssignUser { get; set; }

        /// <summary>
        /// 用于arrow进图后的倒计时
        /// </summary>
        public DateTime? EnterTime { get; set; }

        /// <summary>
        /// 目前查看的战斗记录的index
        /// </summary>
        public Int32 CheckRecordIndex { get; set; }

        /// <summary>
        /// 是否是联盟推图
        /// </summary>
        public bool IsAllianceTuituFight { get; set; }


        /// <summary>
        /// Asks the own alliance (AlliancePdt), its campaign (TuituPdt, afresh each time) and the
        /// chapter table, fills AllianceTuituInfos from them and LJMapManager's map and mission
        /// tables (asked when the city loaded), then calls done.
        /// </summary>
        public void Query(Action done)
        {
            LJDtAllianceTuituCfg chapterCfg = null;
            TuituPdt = null;
            bool allianceAnswered = false;
            DataQueryHandler answered = data =>
            {
                if (data is LJDtAllianceTuituCfg) chapterCfg = (LJDtAllianceTuituCfg)data;
                else if (data is LJPDtAllianceTuitu) TuituPdt = (LJPDtAllianceTuitu)data;
                else if (data is LJPDtAlliance) { AlliancePdt = (LJPDtAlliance)data; allianceAnswered = true; }
                if (chapterCfg != null && TuituPdt != null && allianceAnswered)
                {
                    Fill(chapterCfg);
                    done();
                }
            };
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgAllianceTuitu, answered, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAlliance, answered, new LJDtAlliance.QPAllianceAfter()));
            LJDtAllianceTuitu.QPAllianceTuitu query = new LJDtAllianceTuitu.QPAllianceTuitu();
            query.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceTuitu, answered, query));
        }

        /// <summary>
        /// One info a chapter of the table, in chapter order: the server's war info for it (none
        /// while it is not open), the attempts used, the mission reached and how far (waves beaten
        /// of the mission's waves). A chapter can be opened once the one before it is passed.
        /// </summary>
        private void Fill(LJDtAllianceTuituCfg chapterCfg)
        {
            AllianceTuituInfos = new Dictionary<int, AllianceTuituInfo>();
            List<int> ids = new List<int>(chapterCfg.GetTabKeys());
            ids.Sort();
            for (int i = 0; i < ids.Count; i++)
            {
                LJDtAllianceTuituTab tab = (LJDtAllianceTuituTab)chapterCfg.GetTab(ids[i]);
                LJDtMapTab map = LJMapManager.Instance.GetMapTab(tab.Id);
                LJAllianceWarInfo war = TuituPdt.AllianceWarInfos == null ? null : TuituPdt.AllianceWarInfos.Find(w => w.ChapterId == tab.Id);
                AllianceTuituInfo info = new AllianceTuituInfo();
                info.AllianceInfo = war;
                info.IsOpen = war != null;
                info.IsPass = war != null && war.IsPass;
                info.CanOpen = war == null && (i == 0 || (AllianceTuituInfos[ids[i - 1]].IsPass));
                int used;
                info.ChallengeTimes = TuituPdt.ChallengeTimes != null && TuituPdt.ChallengeTimes.TryGetValue(tab.Id, out used) ? used : 0;
                info.MaxChallTimes = tab.ChallengeTimes;
                info.OpenCost = tab.OpenCost;
                info.ResetCost = tab.ResetCost;
                info.RewardPass7 = tab.RewardPass7;
                info.TuituUI = new TuituUIData { BossIcon = tab.BossIcon, Name = map != null ? map.MapName : string.Empty };
                info.PreMap = i > 0 ? ids[i - 1] : tab.Id;
                info.NextMap = i + 1 < ids.Count ? ids[i + 1] : tab.Id;
                if (war != null && map != null && map.MissionId.Count > 0)
                {
                    info.OpenTime = war.OpenTime;
                    info.CurMissionId = war.CurMissionId;
                    info.CurRound = war.CurFrag;
                    LJDtMissionTab mission = LJMapManager.Instance.GetMissionTab(war.CurMissionId);
                    info.CurMissionProgress = war.IsPass ? 1 : mission != null && mission.MonsterGroupID.Count > 0 ? (float)war.CurFrag / mission.MonsterGroupID.Count : 0;
                    int place = Math.Max(0, map.MissionId.IndexOf(war.CurMissionId));
                    info.TotalProcess = war.IsPass ? 1 : (place + info.CurMissionProgress) / map.MissionId.Count;
                }
                AllianceTuituInfos[tab.Id] = info;
            }
            if (!AllianceTuituInfos.ContainsKey(SelChapterId) && ids.Count > 0)
            {
                SelChapterId = ids[0];
            }
        }

        /// <summary>
        /// 得到下一章节Id
        /// </summary>
        public int NextChapterId
        {
            // Falls back to the current chapter when there is no info or no entry for it, so
            // GoNextMap then leaves SelChapterId as it is.
            get 
            {
                int result = SelChapterId;

                if(AllianceTuituInfos != null)
                {
                    AllianceTuituInfo tuituInfo = null;
                    if (AllianceTuituInfos.TryGetValue(result, out tuituInfo))
                        result = tuituInfo.NextMap;
                }

                return result;
            }
        }

        /// <summary>
        /// 得到上一章节Id
        /// </summary>
        public int PreChapterId
        {
            // Same fallback as NextChapterId, applied to the previous map.
            get
            {
                int result = SelChapterId;

                if (AllianceTuituInfos != null)
                {
                    AllianceTuituInfo tuituInfo = null;
                    if (AllianceTuituInfos.TryGetValue(result, out tuituInfo))
                        result = tuituInfo.PreMap;
                }

                return result;
            }
        }

        /// <summary>
        /// 前往下一关
        /// </summary>
        public void GoNextMap()
        {
            SelChapterId = NextChapterId;
        }

        /// <summary>
        /// 前往上一关
        /// </summary>
        public void GoPreMap()
        {
            SelChapterId = PreChapterId;
        }
    }
}
