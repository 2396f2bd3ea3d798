/*
 * Holds one player's profile state on the client: identity, level and experience, currencies, VIP
 * and month-card data, stamina, heroes, per-type online operation records and operating
 * activities. Most properties have protected setters, so only this class or a subclass assigns
 * them, while a few have public setters. Heroes live in a protected dictionary and are read
 * through Heros and GetHero. UpdateActivityState combines read-ID lists kept in PlayerPrefs with
 * each activity's JSON content to set red-dot flags. The nested classes carry data for queries,
 * requests, results and before/after notices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Cymevel.Mercenary2.Data.ProtectedData;
using LogicBattleTool.Math;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.MercenarySoldier2;
using UnityEngine;
using JsonFx.Json;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Derives from LJData. Collections such as heros, OnlineOperateList and OperatingActivities
    /// can be null, and the methods here test for null before using them.
    /// </summary>
    public class LJDtPlayer : LJData
    {
        /// <summary>
        /// Hero objects keyed by ushort, stored as LJPDtHero and exposed as LJDtHero through Heros.
        /// While null, Heros returns an empty list and ResetAllHeroCurHpMp does nothing.
        /// </summary>
        protected Dictionary<ushort, LJPDtHero> heros;


        #region Property

        public string CharId { get; protected set; }

        public string Name { get; protected set; }

        public int HeadIconResId { get; protected set; }

        public UInt16 Level { get; protected set; }

        public uint Exp { get; protected set; }

        public uint LevelUpExp { get; protected set; }

        public UInt16 MaxHeroLevel { get; protected set; }

        public int AllianceId { get; protected set; }

        public string AllianceName { get; protected set; }

        public int Diamond { get; protected set; }

        public int Gold { get; protected set; }

        public int ResourceCoin { get; protected set; }

        public int RacePoint { get; protected set; }

        public int CurStrength { get; protected set; }

        public int DayContribution { get; protected set; }

        public int AllianceCoin { get; protected set; }

        public int MaxStrength { get; protected set; }

        public int DragonMoney { get; protected set; }

        /// <summary>
        /// 迷宫积分
        /// </summary>
        public int MazeMoney { get; protected set; }

        /// <summary>
        /// 荣誉积分
        /// </summary>
        public int Honour { get; protected set; }

        /// <summary>
        /// 巅荣副本积分
        /// </summary>
        public int PeakMoney { get; protected set; }

        public int ResourceFightMoney { get; protected set; }

        /// <summary>
        /// VIP等级
        /// </summary>
        public LJVipRankEnum VipLevel { get; protected set; }

        /// <summary>
        /// VIP经验
        /// </summary>
        public int VipExp { get; protected set; }

        /// <summary>
        /// 月卡置领取奖励时间
        /// </summary>
        public DateTime? RefreshTime { get; protected set; }

        /// <summary>
        /// 月卡剩余天数
        /// </summary>
        public int MonthCards { get; set; }

        /// <summary>
        /// 月卡重置领取时间
        /// </summary>
        public DateTime MonthCardsResetTime { get; set; }

        /// <summary>
        /// 更大月卡剩余天数
        /// </summary>
        public int MonthBigCards { get; set; }

        /// <summary>
        /// 体力值
        /// </summary>
        public int StaminaPoint { get; set; }

        /// <summary>
        /// 体力值上限
        /// </summary>
        public int StaminaPointMax { get; set; }

        /// <summary>
        /// 上次开始vip接引时间
        /// </summary>
        public DateTime? FreeVIPStartTime { get; set; }

        public int AwardVersion { get; set; }

        public DateTime DefendEndTime { get; set; }

        /// <summary>
        /// Holds at most one LJOperate per OptType as long as entries come only through
        /// UpdateOnlineOperate. Until it is assigned, updates are ignored and lookups return null.
        /// </summary>
        protected List<LJOperate> OnlineOperateList { get; set; }

        /// <summary>
        /// 服务器维护情况
        /// </summary>
        public LJMaintenanceTime maintenanceTime { get; set; }

        /// <summary>
        /// update state, whether a update is available
        /// </summary>
        public string UpdateFileState
        {
            get;
            set;
        }

        /// <summary>
        /// 今日已领视频奖励次数
        /// </summary>
        public int AlreadyVideoNum { get; set; }

        /// <summary>
        /// 运营活动列表
        /// </summary>
        public List<LJOperatingActivity> OperatingActivities { get; set; }

        /// <summary>
        /// 等级运营活动
        /// </summary>
        public LJOperatingActivity LevelOperatingActivity { get; set; }

        /// <summary>
        /// 等级运营活动 玩家可领取的奖励
        /// </summary>
        public List<LJGoodsInfo> LevelOperatingActivityReward { get; set; }

        /// <summary>
        /// Inserts or replaces by OptType, and the first entry with the same type is overwritten in
        /// place. For example, with entries of types A and B, passing a new B replaces index 1, and
        /// passing type C appends it at index 2. A null operate or an unset list leaves everything
        /// unchanged.
        /// </summary>
        protected void UpdateOnlineOperate(LJOperate operate)
        {
            if (OnlineOperateList == null || operate == null)
                return;
            for (int i = 0; i < OnlineOperateList.Count; i++)
            {
                if (OnlineOperateList[i].OptType == operate.OptType)
                {
                    OnlineOperateList[i] = operate;
                    return;
                }
            }
            OnlineOperateList.Add(operate);
        }

        /// <summary>
        /// Linear search that returns the first entry whose OptType matches, or null when the list
        /// is unset or nothing matches.
        /// </summary>
        public LJOperate GetOnlineOperate(LJOptTypeEnum optType)
        {
            if (OnlineOperateList == null)
                return null;
            for (int i = 0; i < OnlineOperateList.Count; i++)
            {
                if (OnlineOperateList[i].OptType == optType)
                {
                    return OnlineOperateList[i];
                }
            }
            return null;
        }

        #region LJDtPlayer.cs

        /// <summary>
        /// Recomputes ShowRedDot for every non-null activity and does nothing when
        /// OperatingActivities is null. Read activity IDs are stored in PlayerPrefs as longs joined
        /// by '|', under one key for preview activities and another for running ones. For example,
        /// "12|34|" yields 12 and 34, and the empty trailing piece is skipped.
        /// </summary>
        public void UpdateActivityState()
        {
            if (OperatingActivities != null)
            {
                List<long> readActivityIds = new List<long>();
                List<long> preReadActivityIds = new List<long>();
                //运营活动宣传红点
                if (PlayerPrefs.HasKey("PreActivityRead"))
                {
                    string activityreads = PlayerPrefs.GetString("PreActivityRead");
                    string[] activityreadarray = activityreads.Split('|');
                    // If any piece fails to parse, the exception is reported through LJCatchCrash
                    // together with the raw string. IDs parsed before the bad piece stay in the
                    // list and the rest are dropped, so "5|x|7" keeps only 5.
                    try
                    {
                        foreach (string activityread in activityreadarray)
                        {
                            if (!String.IsNullOrEmpty(activityread))
                            {
                                preReadActivityIds.Add(long.Parse(activityread));
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        LJCatchCrash.OnPostException("Error on read PreActivityRead Info", e.ToString() + "| org string " + activityreads, LogType.Exception);
                    }
                }

                //运营活动红点
                if (PlayerPrefs.HasKey("ActivityRead"))
                {
                    string activityreads = PlayerPrefs.GetString("ActivityRead");
                    string[] activityreadarray = activityreads.Split('|');
                    // Same parsing and failure handling as the preview list, here for running
                    // activities.
                    try
                    {
                        foreach (string activityread in activityreadarray)
                        {
                            if (!String.IsNullOrEmpty(activityread))
                            {
                                readActivityIds.Add(long.Parse(activityread));
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        LJCatchCrash.OnPostException("Error on read ActivityRead Info", e.ToString() + "| org string " + activityreads, LogType.Exception);
                    }
                }

                foreach (var activity in OperatingActivities)
                {
                    if (activity == null)
                        continue;

                    // Cleared first so a flag set by an earlier call does not survive when none of
                    // the later conditions applies.
                    activity.ShowRedDot = false;

                    // An activity that begins after the server time is a preview. Its dot depends
                    // only on whether its Id is in the preview read list, and its content is never
                    // parsed.
                    if (activity.BeginTime > LJTime.ServerTime)//预告活动
                    {
                        if (!preReadActivityIds.Contains(activity.Id))
                            activity.ShowRedDot = true;
                        else
                            activity.ShowRedDot = false;

                        continue;
                    }
                    else //运营活动
                    {
                        // A running activity not yet marked as read shows the dot regardless of
                        // its content. Only activities that are already read go on to the content
                        // check below.
                        if (!readActivityIds.Contains(activity.Id))
                        {
                            activity.ShowRedDot = true;
                            continue;
                        }
                    }

                    // Reaching this line means the activity is running, already read and currently
                    // has ShowRedDot false. Content is parsed as JSON into a type chosen by
                    // TypeEnum. Types not listed in the switch keep the dot off.
                    JsonReader reader = new JsonReader(activity.Content);
                    switch (activity.TypeEnum)
                    {
                        case LJOperatingActivityTypeEnum.Rechage:
                            {
                                var recharge = reader.Deserialize(typeof(LJOperatingActivityRecharge)) as LJOperatingActivityRecharge;
                                // A single State governs the whole activity: the value 3 turns the
                                // dot on and any other value leaves it off.
                                if (recharge.State == 3)
                                {
                                    activity.ShowRedDot = true;                                    
                                }
                                else
                                {
                                    activity.ShowRedDot = false;
                                }
                            }
                            break;
                        case LJOperatingActivityTypeEnum.Vip:
                        case LJOperatingActivityTypeEnum.Team:
                            {
                                // Vip and Team share one content layout.
                                var info = reader.Deserialize(typeof(LJOperatingActivitySingleList)) as LJOperatingActivitySingleList;
                                // The dot turns on if any item has State 3, and the break stops
                                // the scan at the first such item.
                                foreach (var item in info.Items)
                                {
                                    if (item.State == 3)
                                    {
                                       activity.ShowRedDot = true;
                                        break;
                                    }
                                }
                            }
                            break;
                        case LJOperatingActivityTypeEnum.Spend:
                            {
                                var info = reader.Deserialize(typeof(LJOperatingActivitySpends)) as LJOperatingActivitySpends;
                                // Same rule as the Vip/Team case, applied to the spend item list.
                                foreach (var item in info.Items)
                                {
                                    if (item.State == 3)
                                    {
                                        activity.ShowRedDot = true;
                                        break;
                                    }
                                }
                            }
                            break;
                        case LJOperatingActivityTypeEnum.HeroPower:
                            {
                                // Handled like Rechage, with one State for the whole activity.
                                var recharge = reader.Deserialize(typeof(LJHeroPower)) as LJHeroPower;
                                if (recharge.State == 3)
                                {
                                   activity.ShowRedDot = true;
                                }
                                else
                                {
                                    activity.ShowRedDot = false;                                    
                                }
                            }
                            break;
                        case LJOperatingActivityTypeEnum.SevenSign:
                            {
                                var info = reader.Deserialize(typeof(LJSevenSignInfos)) as LJSevenSignInfos;
                                // Same any-item-with-State-3 rule, applied to the seven sign
                                // entries.
                                foreach (var item in info.SevenSigns)
                                {
                                    if (item.State == 3)
                                    {
                                        activity.ShowRedDot = true;
                                        break;
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }

        #endregion


        #endregion

        #region func
        /// <summary>
        /// Builds a new list on every read by copying the dictionary values and upcasting them to
        /// LJDtHero. Adding or removing elements in the returned list therefore does not change
        /// heros, though the hero objects themselves are shared. The order is the dictionary's
        /// enumeration order, and a null dictionary gives an empty list.
        /// </summary>
        public List<LJDtHero> Heros
        {
            get
            {
                return heros == null ? new List<LJDtHero>() : heros.Values.ToList<LJPDtHero>().ConvertAll<LJDtHero>(x => x);
            }
        }

        /// <summary>
        /// Compares each hero's Id with heroId and returns the first match, or null if none
        /// matches. The ushort dictionary key is not used for the lookup.
        /// </summary>
        public LJDtHero GetHero(int heroId)
        {
            for (int i = 0; i < Heros.Count; i++)
            {
                if (Heros[i].Id == heroId)
                    return Heros[i];
            }
            return null;
        }

        /// <summary>
        /// Restores every hero to full health by casting HealthTotal to FightNumber, and sets Ep to
        /// 0. Returns at once when no heroes are loaded.
        /// </summary>
        public void ResetAllHeroCurHpMp()
        {
            if (heros == null)
                return;
            foreach (var kvp in heros)
            {
                kvp.Value.Hp = (FightNumber)kvp.Value.HealthTotal;
                kvp.Value.Ep = 0;
            }
        }

        #endregion

        #region Op&Qp
        //----------------> base
        public class QPBase : LJDtQueryParam
        {

        }
        public class OPBaseRes : LJDtOperationParam
        {
            /// <summary>
            /// Wraps the character info response.
            /// </summary>
            public LJNetResCharInfo Res { get; set; }
        }
        public class OpMoney : LJDtOperationParam
        {
            /// <summary>
            /// Maps a string key to an int amount for each changed currency.
            /// </summary>
            public Dictionary<string, int> ChangeMoney { get; set; }
        }

        //----------------> hero
        public class QPHero : LJDtQueryParam
        {

        }
        public class OPHeroRes : LJDtOperationParam
        {
            public LJNetResHeroInfo Res { get; set; }
        }
        public class OPHeroImproveStar : LJDtOperationParam
        {
            /// <summary>
            /// Request for a star upgrade of one hero, identified by a ushort id. The matching Res
            /// class below wraps the server response.
            /// </summary>
            public UInt16 HeroId { get; set; }
        }
        public class OPHeroImproveStarRes : LJDtOperationParam
        {
            public LJNetResHeroImproveStar Res { get; set; }
        }
        public class OPHeroImproveStarPiece : LJDtOperationParam
        {
            /// <summary>
            /// Same shape as OPHeroImproveStar, for the piece-based star upgrade.
            /// </summary>
            public UInt16 HeroId { get; set; }
        }
        public class OPHeroImproveStarPieceRes : LJDtOperationParam
        {
            public LJNetResHeroImproveStarPiece Res { get; set; }
        }

        public class OPHeroImproveQuality : LJDtOperationParam
        {
            /// <summary>
            /// Same shape as the star requests, for a quality upgrade.
            /// </summary>
            public UInt16 HeroId { get; set; }
        }
        public class OPHeroImproveQualityRes : LJDtOperationParam
        {
            public LJNetResHeroImproveQuality Res { get; set; }
        }
        public class OPHeroImproveStarNotice : LJDtOperationParam
        {
            /// <summary>
            /// Notices carry hero snapshots from before and after the change, so listeners can
            /// compare the two.
            /// </summary>
            public LJDtHero OldHero { get; set; }
            public LJDtHero NewHero { get; set; }
        }
        public class OPHeroImproveStarPieceNotice : LJDtOperationParam
        {
            public LJDtHero OldHero { get; set; }
            public LJDtHero NewHero { get; set; }
        }
        public class OPHeroImproveQualityNotice : LJDtOperationParam
        {
            public LJDtHero OldHero { get; set; }
            public LJDtHero NewHero { get; set; }
        }
        
        //----------------> info

        public class OPCharInfoChangeRes : LJDtOperationParam
        {
            /// <summary>
            /// Plain int, while the Level and Exp properties are UInt16 and uint, so assigning
            /// these values to the properties needs a conversion.
            /// </summary>
            public int Level { get; set; }
            public int Exp { get; set; }
        }
        public class OPAllianceInfoChangeRes : LJDtOperationParam
        {
            /// <summary>
            /// Carries only the new alliance id, with no name.
            /// </summary>
            public int AllianceId { get; set; }
        }
        public class OPCharRename : LJDtOperationParam
        {
            /// <summary>
            /// Requested new character name. OPCharRenameRes below wraps the server's reply.
            /// </summary>
            public String Name { get; set; }
        }
        public class OPCharRenameRes : LJDtOperationParam
        {
            public LJNetResCharRename Res { get; set; }
        }

        public class OPCharChangePhoto : LJDtOperationParam
        {
            /// <summary>
            /// Hero id for the new head photo. OPCharChangePhotoRes wraps the reply.
            /// </summary>
            public int HeroId { get; set; }
        }
        public class OPCharChangePhotoRes : LJDtOperationParam
        {
            public LJNetResCharChangePhoto Res { get; set; }
        }
        public class OPTeamLevelUpNotice : LJDtOperationParam
        {
            /// <summary>
            /// Public fields, not properties. Each value except StaminaPoint comes as a
            /// before/after pair around the team level-up.
            /// </summary>
            public int LevelBefor;
            public int LevelAfter;
            public int ChickenBefor;
            public int ChickenAfter;
            public int ChickenLimitBefor;
            public int ChickenLimitAfter;
            public int QiangHuaLimitBefor;
            public int QiangHuaLimitAfter;
            public int HeroLevelLimitBefor;
            public int HeroLevelLimitAfter;
            public int StaminaPoint;
        }

        //----------------> equip
        public class OPPutOnEquip : LJDtOperationParam
        {
            /// <summary>
            /// Request naming the hero, the equipment slot and the equipment id.
            /// </summary>
            public int HeroId { get; set; }
            public EquipPosEnum Pos { get; set; }
            public int EquipId { get; set; }
        }
        public class OPPutOnEquipRes : LJDtOperationParam
        {
            /// <summary>
            /// The result repeats the three request fields.
            /// </summary>
            public int HeroId { get; set; }
            public EquipPosEnum Pos { get; set; }
            public int EquipId { get; set; }
        }
        public class OPPutOnEquipNotice : LJDtOperationParam
        {
            /// <summary>
            /// Hero snapshots from before and after equipping.
            /// </summary>
            public LJDtHero OldHero { get; set; }
            public LJDtHero NewHero { get; set; }
        }

        public class OPEquipStrength : LJDtOperationParam
        {
            /// <summary>
            /// Slot on the hero whose equipment is being enhanced.
            /// </summary>
            public EquipPosEnum Pos { get; set; }
            public int HeroId { get; set; }
            public Dictionary<int, int> EnhanceStuff { get; set; }      // 右侧框放进的装备
        }

        public class OPEquipStrengthRes : LJDtOperationParam          // 强化的返回
        {
            public int HeroId { get; set; }
            /// <summary>
            /// MagicExp is returned together with the hero and slot it applies to.
            /// </summary>
            public int MagicExp { get; set; }
            public EquipPosEnum Pos { get; set; }
            /// <summary>
            /// Public field holding a list of ints, left null unless assigned.
            /// </summary>
            public List<int> CriticalInfos;
        }
        public class OPEquipStrengthNotice : LJDtOperationParam
        {
            /// <summary>
            /// Hero snapshots from before and after enhancement.
            /// </summary>
            public LJDtHero OldHero { get; set; }
            public LJDtHero NewHero { get; set; }
        }

        //----------------> item
        public class OPHeroExpChangeRes : LJDtOperationParam
        {
            /// <summary>
            /// Hero info entries keyed by string.
            /// </summary>
            public Dictionary<string, LJHeroInfoBase> HeroInfos { get; set; }
        }
    

        //----------------> alliance
        public class OPAllianceQuitRes : LJDtOperationParam
        {
        }
        public class OPAllianceDisbandRes : LJDtOperationParam
        {
        }
        public class OPAllianceJoinRes : LJDtOperationParam
        {
            /// <summary>
            /// Public fields matching the AllianceId and AllianceName properties.
            /// </summary>
            public int AllianceId;
            public string AllianceName;
        }
        public class OPAllianceCreateRes : LJDtOperationParam
        {
            /// <summary>
            /// Same id and name pair as the join result.
            /// </summary>
            public int AllianceId;
            public string AllianceName;
        }

        //----------------> FightStrength
        public class OPChangeStrengthRes : LJDtOperationParam
        {
            /// <summary>
            /// Public int field holding the new strength value.
            /// </summary>
            public int TheStrength;
        }


        /// <summary>
        /// 在线时更改信息的操作，确保改变后的推送能及时刷新ui
        /// </summary>
        public class OPOnlineOperateUpdateRes : LJDtOperationParam
        {
            /// <summary>
            /// Carries LJOperate records, the same type that OnlineOperateList holds and
            /// UpdateOnlineOperate merges by OptType.
            /// </summary>
            public List<LJOperate> updatedOperates;
        }

        public class OPChangeLanguage : LJDtOperationParam
        {
            /// <summary>
            /// Explicit public parameterless constructor alongside the settable Language property.
            /// </summary>
            public OPChangeLanguage() { }

            /// <summary>
            /// Language is passed as a plain int.
            /// </summary>
            public int Language { get; set; }
        }

        public class OPChangeStaminaPointRes : LJDtOperationParam
        {
            /// <summary>
            /// New stamina value as a public field.
            /// </summary>
            public int StaminaPoint;
        }

        public class OPFreeVipTime : LJDtOperationParam
        {
            /// <summary>
            /// Non-nullable DateTime, unlike the nullable FreeVIPStartTime property.
            /// </summary>
            public DateTime StartTime;
        }

        public class OPFreevipTimeRes : LJDtOperationParam
        {
            /// <summary>
            /// Same non-nullable start time, returned in the result.
            /// </summary>
            public DateTime StartTime;
        }

        #endregion
    }
}
