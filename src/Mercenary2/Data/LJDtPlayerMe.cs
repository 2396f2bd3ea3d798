/*
 * Holds the local player's own state on top of LJDtPlayer, and many small parameter classes nested
 * in it. Mails, PVE maps, bag items, daily fights and boxes sit in protected lists of
 * protected-data types; public getters cast each element into a fresh list, and a null list reads
 * as empty. Lookup helpers scan these lists linearly and return the first match. World chat checks
 * combine this player's Level, VipLevel and WorldChatTimes with the game master and VIP tables
 * from LJUIUtils. Two notice properties push every write to LJUIDataMain, and the many nested
 * QP/OP classes only carry request and result payloads.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.MercenarySoldier2;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Level and VipLevel, used by the chat checks below, are not declared in this class, so they
    /// come through the LJDtPlayer base.
    /// </summary>
    public class LJDtPlayerMe : LJDtPlayer
    {
        #region Notice

        /// <summary>
        /// sweepResults and addItems have no initializer and start null, unlike exchangeItems and
        /// payTimes, which start as empty collections.
        /// </summary>
        public List<LJSweepResult> sweepResults;
        public List<LJGoodsInfo> addItems;

        public List<LJExchangeItem> exchangeItems = new List<LJExchangeItem>();
        /// <summary>
        /// Keyed by string. A missing key has to be checked with ContainsKey or TryGetValue,
        /// because the indexer throws KeyNotFoundException.
        /// </summary>
        public Dictionary<string, LJPayProduction> payTimes = new Dictionary<string, LJPayProduction>();
        /// <summary>
        /// Both switches default to true and have public setters, so any caller can turn them off.
        /// </summary>
        public bool guideSwitch = true;
        public bool virtualBattleSwitch = true;

        /// <summary>
        /// Only this class or a derived type can change SignTimes, because the setter is protected.
        /// OPSign.SignTimes further down is a separate property on the nested class.
        /// </summary>
        public int SignTimes
        {
            get;
            protected set;
        }

        public string GuideFinishList
        {
            get;
            set;
        }

        public string StoryFinishList
        {
            get;
            set;
        }

        /// <summary>
        /// Stays null until assigned. Every accessor and lookup below checks for null first and
        /// falls back to an empty list, null or false.
        /// </summary>
        protected List<Data.ProtectedData.LJPDtMail> mails;
        /// <summary>
        /// Each read builds a new list by applying the explicit (LJDtMail) conversion to every
        /// element. Adding or removing entries in the result does not touch mails, and each read
        /// allocates a new list.
        /// </summary>
        public List<LJDtMail> Mails { get {
            if (mails == null)
            {
                return new List<LJDtMail>();
            }
            return mails.ConvertAll(x => (LJDtMail)x);
        }}

        /// <summary>
        /// Backing list for PVEMaps, CheckMapIsPass, GetMission, GetMap and OnMissionWipe. All of
        /// them match entries by Id.
        /// </summary>
        protected List<Data.ProtectedData.LJPDtPVEMap> pveMaps;
        /// <summary>
        /// Like Mails, this returns a new converted list on each read and an empty list while
        /// pveMaps is null.
        /// </summary>
        public List<LJDtPVEMap> PVEMaps
        {
            get
            {
                if (pveMaps == null)
                {
                    return new List<LJDtPVEMap>();
                }
                return pveMaps.ConvertAll(x => (LJDtPVEMap)x);
            }
        }

        /// <summary>
        /// Returns the IsPass of the first map whose Id equals mapId. A null list or an Id with no
        /// match both give false, so an unknown map reads the same as a map that is not passed.
        /// </summary>
        public bool CheckMapIsPass(int mapId)
        {
            if (pveMaps == null)
            {
                return false;
            }
            for (int a = 0; a < pveMaps.Count; a++)
            {
                if (mapId == pveMaps[a].Id)
                {
                    return pveMaps[a].IsPass;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when missionId is present in PassMission. The PVE map data is not consulted,
        /// so the result depends entirely on what has been added to that list.
        /// </summary>
        public bool CheckMissionIsOpen(int missionId)
        {
            return PassMission.Contains(missionId);
        }

        /// <summary>
        /// Two-level linear search: find a map with the matching Id, then a mission in its Missions
        /// with the matching Id. If the map has no such mission, the outer loop keeps going, so a
        /// later map with the same Id can still supply it. For mapId 3 and missionId 7 this returns
        /// mission 7 of the first map 3 that has it. Otherwise it returns null.
        /// </summary>
        public LJDtMission GetMission(int mapId, int missionId)
        {
            if (pveMaps == null)
            {
                return null;
            }
            for (int a = 0; a < pveMaps.Count; a++)
            {
                if (mapId == pveMaps[a].Id)
                {
                    for (int b = 0; b < pveMaps[a].Missions.Count; b++)
                    {
                        if (missionId == pveMaps[a].Missions[b].Id)
                        {
                            // Returns the stored mission object itself, not a converted copy like
                            // the list getters make.
                            return pveMaps[a].Missions[b];
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first map whose Id matches, or null when pveMaps is null or nothing matches.
        /// Callers must handle null.
        /// </summary>
        public LJDtPVEMap GetMap(int mapId)
        {
            if (pveMaps == null)
            {
                return null;
            }
            for (int a = 0; a < pveMaps.Count; a++)
            {
                if (mapId == pveMaps[a].Id)
                {
                    return pveMaps[a];
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same map-then-mission search as GetMission and forwards wipeTimes to the
        /// mission's OnWipe. It stops after the first match. An unknown map or mission, or a null
        /// pveMaps, is ignored without any signal.
        /// </summary>
        public void OnMissionWipe(int mapId, int missionId, ushort wipeTimes)
        {
            if (pveMaps == null)
            {
                return;
            }
            for (int a = 0; a < pveMaps.Count; a++)
            {
                if (mapId == pveMaps[a].Id)
                {
                    for (int b = 0; b < pveMaps[a].Missions.Count; b++)
                    {
                        if (missionId == pveMaps[a].Missions[b].Id)
                        {
                            LJDtMission mission = pveMaps[a].Missions[b];                            
                            mission.OnWipe(wipeTimes);                            
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Backing list for BagItems and GetBagItem. It is null until assigned.
        /// </summary>
        protected List<Data.ProtectedData.LJPDtBagItem> bagItems;
        public List<LJDtBagItem> BagItems { get {
            if (bagItems == null)
            {
                return new List<LJDtBagItem>();
            }
            return bagItems.ConvertAll(x => (LJDtBagItem)x);
        }}

        /// <summary>
        /// Linear search by ItemId that returns the first matching entry. It returns null when
        /// bagItems is null or the id is absent. Item count is not looked at, so only the presence
        /// of an entry matters.
        /// </summary>
        public LJDtBagItem GetBagItem(int itemId)
        {
            if (bagItems == null)
            {
                return null;
            }
            for(int a = 0;a < bagItems.Count;a++)
            {
                if (bagItems[a].ItemId == itemId)
                {
                    return bagItems[a];
                }
            }
            return null;
        }

        /// <summary>
        /// Turns the MallBox notice on only when the bag has entries for both item ids 21002 and
        /// 21001. If either is missing, or bagItems is null, the notice is set to false. Presence
        /// alone decides; the count of each item is not checked.
        /// </summary>
        public void CheckMallBoxNotice()
        {
            LJDtBagItem bagItem = GetBagItem(21002);
            if (bagItem == null)
            {
                LJUIDataMain.Instance.SetNoticeType(LJUIDataMain.NoticeType.MallBox, false);
                return;
            }
            if (GetBagItem(21001) == null)
            {
                LJUIDataMain.Instance.SetNoticeType(LJUIDataMain.NoticeType.MallBox, false);
                return;
            }
            LJUIDataMain.Instance.SetNoticeType(LJUIDataMain.NoticeType.MallBox, true);
        }

        /// <summary>
        /// Starts at a fixed constructed date rather than DateTime.MinValue. Any comparison against
        /// the current time sees it as long past.
        /// </summary>
        public DateTime LastSigninTime = new DateTime(1990, 10, 14);
        /// <summary>
        /// Starts at -1, which is outside any count of zero or more, so it can mark "not set yet".
        /// SigninDouble further down uses the same default.
        /// </summary>
        public int SigninTimes = -1;

        /// <summary>
        /// Backing list for EveryDayFights. A null list reads as an empty list.
        /// </summary>
        protected List<Data.ProtectedData.LJPDtEveryDayFight> everyDayFights;
        public List<LJDtEveryDayFight> EveryDayFights
        {
            get
            {
                if (everyDayFights == null)
                {
                    return new List<LJDtEveryDayFight>();
                }
                return everyDayFights.ConvertAll(x => (LJDtEveryDayFight)x);
            }
        }

        /// <summary>
        /// Backing list for Boxes. A null list reads as an empty list.
        /// </summary>
        protected List<Data.ProtectedData.LJPDtBox> boxes;
        public List<LJDtBox> Boxes { get {
            if (boxes == null)
            {
                return new List<LJDtBox>();
            }
            return boxes.ConvertAll(x => (LJDtBox)x);
        }}

        /// <summary>
        /// GoodsInfos, DropBoxType and AcquiredGoodsIndex have the same types as the Goods,
        /// LastBoxType and GetGoodIndex fields of OPBoxDrawNotice. The two lists have no
        /// initializer and start null.
        /// </summary>
        public List<LJDtBox.LJGoodsInfo> GoodsInfos
        { get; set; }

        public LJDtBox.LJBoxTypeEnum DropBoxType
        {
            get;
            set;
        }

        public List<int> AcquiredGoodsIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Starts null because it has no initializer. Only this class or a derived type can assign
        /// it.
        /// </summary>
        public List<ChatCharInfo> BlackList
        {
            get;
            protected set;
        }

        /// <summary>
        /// Counts world chat messages against the VIP free quota. CheckWorldChatRemainTime
        /// subtracts it from WorldChatFreeNum.
        /// </summary>
        public int WorldChatTimes
        {
            get;
            set;
        }

        /// <summary>
        /// Channel, MessageChannel and SendMessageChannel are separate values of the same enum.
        /// Each can only be set from this class or a derived type.
        /// </summary>
        public LJChatChannelTypeEnum Channel
        {
            get;
            protected set;
        }

        public List<LJChatSendMessageNotifyProtocol> HistoryMessage
        {
            get;
            set;
        }

        public LJChatChannelTypeEnum MessageChannel
        {
            get;
            protected set;
        }

        public LJChatChannelTypeEnum SendMessageChannel
        {
            get;
            protected set;
        }

        public ChatCharInfo Sender
        {
            get;
            protected set;
        }

        public string TargetInfo
        {
            get;
            protected set;
        }

        public string Content
        {
            get;
            protected set;
        }

        public string Param
        {
            get;
            set;
        }

        public string TargetContent
        {
            get;
            protected set;
        }

        /// <summary>
        /// These three counters and their MAX partners are independent public properties. Nothing
        /// in this class ties a counter to its maximum or keeps it at or below that maximum.
        /// </summary>
        public int SkillBuyLimimt
        {
            get;
            set;
        }

        public int EnergyBuyLimimt
        {
            get;
            set;
        }

        public int MapResetLimimt
        {
            get;
            set;
        }

        public int SkillBuyLimimtMAX
        {
            get;
            set;
        }

        public int EnergyBuyLimimtMAX
        {
            get;
            set;
        }

        public int MapResetLimimtMAX
        {
            get;
            set;
        }

        /// <summary>
        /// Held as a long, the same type as OPSubscribeChannel.HistoryTime.
        /// </summary>
        public long SendTime { get; protected set; }

        /// <summary>
        /// The reference is readonly but the contents can change. GetReport reads from it; no
        /// method shown in this class adds to it.
        /// </summary>
        protected readonly Dictionary<string, LJBattleReportInfo> Reports = new Dictionary<string, LJBattleReportInfo>();
        /// <summary>
        /// Returns null for an unknown id. A null reportId makes ContainsKey throw
        /// ArgumentNullException. It does two lookups; TryGetValue would do one.
        /// </summary>
        public LJBattleReportInfo GetReport(string reportId)
        {
            if (Reports.ContainsKey(reportId))
            {
                return Reports[reportId];
            }
            return null;
        }

        /// <summary>
        /// World chat counts as cooling down while the seconds since
        /// LJUIDataChat.Instance.oldWorldTime are at most WorldChatCd, and the bound is inclusive.
        /// With a cooldown of 30, 30 elapsed seconds still return true and 31 return false. If
        /// oldWorldTime is later than the server time, the difference is negative and the check
        /// also returns true.
        /// </summary>
        public bool CheckWorldChatInCD()
        {
            LJDtGameMasterTab gameMasterTab = LJUIUtils.Instance.GetGameMasterTab();
            if ((LJTime.ServerTime - LJUIDataChat.Instance.oldWorldTime).TotalSeconds <= gameMasterTab.WorldChatCd)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Needs Level strictly greater than WorldChatLevel. With a required level of 10, a player
        /// at exactly level 10 gets false.
        /// </summary>
        public bool CheckWorldChatLevel()
        {
            LJDtGameMasterTab gameMasterTab = LJUIUtils.Instance.GetGameMasterTab();
            if (Level > gameMasterTab.WorldChatLevel)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the free world chat messages left and sets cost through the out parameter. A
        /// negative WorldChatFreeNum returns 1 with cost 0, whatever WorldChatTimes is. For
        /// example, 5 free with 3 used returns 2 with cost 0. With 5 free and 5 or 7 used, the
        /// difference is not positive, so it returns 0 and reads cost from the table.
        /// </summary>
        public int CheckWorldChatRemainTime(out int cost)
        {
            // An out parameter must be assigned on every return path. Setting it to 0 first covers
            // the two early returns.
            cost = 0;
            LJDtGameMasterTab gameMasterTab = LJUIUtils.Instance.GetGameMasterTab();
            LJDtVipTab vipTab = LJUIUtils.Instance.GetVipTab(VipLevel);
            if (vipTab.WorldChatFreeNum < 0)
            {
                return 1;
            }
            int remainTimes = vipTab.WorldChatFreeNum - WorldChatTimes;
            if (remainTimes > 0)
            {
                return remainTimes;
            }
            // Takes the second '|'-separated field of WorldChatCost as an int. With "a|b", "b" is
            // parsed. A string without '|' makes the [1] index throw IndexOutOfRangeException, so
            // the table value must have at least two fields.
            cost = LJStringConverter.StringToValue<int>(gameMasterTab.WorldChatCost.Split('|')[1]); 
            return 0;
        }

        public int LanguageType { get; set; }

        #endregion

        #region Skill

        public int BuySkillPointTimes
        {
            get; set;
        }

        /// <summary>
        /// A byte, so the value stays in the range 0 to 255. OPSkillLevelUpRes and
        /// OPSkillPointUpNotice carry skill points as byte too.
        /// </summary>
        public byte SkillPoint
        {
            get;
            protected set;
        }

        /// <summary>
        /// Nullable, so null can stand for "no recovery time set". OPSkillLevelUpRes.RecoveryTime
        /// has the same nullable type.
        /// </summary>
        public DateTime? SkillPointRecoveryTime
        {
            get;
            protected set;
        }

        public DateTime SkillPointRestTime
        {
            get;
            protected set;
        }

        #endregion

        /// <summary>
        /// Readable by anyone but settable only from this class or a derived type. OPCityBoxNumRes
        /// has a same-named property with a public setter.
        /// </summary>
        public int cityBoxNum
        {
            get;
            protected set;
        }
        #region NoticeHeroCanEquip

        /// <summary>
        /// Backing field for IsEquipNotice. It starts false, and that initial value is not pushed
        /// to LJUIDataMain.
        /// </summary>
        private bool isEquipNotice = false;

        public bool IsEquipNotice {
            get
            {
                return isEquipNotice; 
            }

            // Every assignment, even one that repeats the current value, calls SetNoticeType. The
            // field and the HeroCanEquip notice stay in step only while writes go through this
            // setter rather than the field.
            protected set
            {
                isEquipNotice = value;
                LJUIDataMain.Instance.SetNoticeType(LJUIDataMain.NoticeType.HeroCanEquip, value);
            }
        }

        #endregion

        #region NoticeMail

        /// <summary>
        /// Backing field for IsMailNotice. It starts false without notifying LJUIDataMain.
        /// </summary>
        private bool isMailNotice = false;

        public bool IsMailNotice
        {
            get
            {
                return isMailNotice;
            }

            // Writes the field, then mirrors the value to the NewEmail notice. This has the same
            // pairing rule as IsEquipNotice.
            protected set
            {
                isMailNotice = value;
                LJUIDataMain.Instance.SetNoticeType(LJUIDataMain.NoticeType.NewEmail, value);
            }
        }

        #endregion

        #region Query Parameters

        /// <summary>
        /// Has no members of its own. Only its type tells it apart from the other LJDtQueryParam
        /// subclasses.
        /// </summary>
        public class QPMail : LJDtQueryParam
        {
        }

        #endregion

        #region Operation Parameters

        #region Mail

        /// <summary>
        /// Each OP class derives from LJDtOperationParam and holds either the input of an operation
        /// or a wrapped network result such as this LJNetResMailList.
        /// </summary>
        public class OPMailRes : LJDtOperationParam
        {
            public LJNetResMailList Res
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Read and receive both identify a single mail by a string Id. OPMailDel takes a list of
        /// such strings.
        /// </summary>
        public class OPMailRead : LJDtOperationParam
        {
            public string Id
            {
                get;
                set;
            }
        }

        public class OPMailReceive : LJDtOperationParam
        {
            public string Id
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Carries protocol-level mail items (LJMailItemProtocol), not the LJPDtMail entries stored
        /// in mails.
        /// </summary>
        public class OPMailAdd : LJDtOperationParam
        {
            public List<LJMailItemProtocol> MailList
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Has no fields. Like the other empty notice classes, only its type carries meaning.
        /// </summary>
        public class OPMailAddNotice : LJDtOperationParam
        {

        }

        public class OPMailDel : LJDtOperationParam
        {
            public List<string> Mail
            {
                get;
                set;
            }
        }

        public class OPMailDelNotice : LJDtOperationParam
        {

        }

        #endregion

        #region Sign

        /// <summary>
        /// SignTimes here belongs to the nested class and has a public setter. It is separate from
        /// the outer SignTimes property, whose setter is protected.
        /// </summary>
        public class OPSign : LJDtOperationParam
        {
            public int SignTimes
            {
                get;
                set;
            }
        }

        public class OPSignRes : LJDtOperationParam
        {
            public LJNetResSign Res
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Starts at -1, the same convention as SigninTimes.
        /// </summary>
        public int SigninDouble = -1;
        #endregion

        #region PVEMap

        public class QPPVEMap : LJDtQueryParam
        {
        }

        public class OPPVEMapRes : LJDtOperationParam
        {
            public LJNetResPVEMapList Res
            {
                get;
                set;
            }
        }
        /// <summary>
        /// A public flag that defaults to true. Nothing in this class reads or resets it.
        /// </summary>
        public bool mIsNeedRequestChat = true;

        /// <summary>
        /// Map and mission ids are ushort here, so they range from 0 to 65535. GetMap and
        /// GetMission take int ids, so these values widen without loss when passed to them.
        /// </summary>
        public class OPPVEMapAdd : LJDtOperationParam
        {
            public ushort PVEMapId
            {
                get;
                set;
            }
            public ushort PVEMissionId
            {
                get;
                set;
            }
            public LJMissionInfo MissionInfo
            {
                get;
                set;
            }
        }

        /// <summary>
        /// The reference can never be replaced, but entries can be added or removed.
        /// CheckMissionIsOpen depends entirely on its contents.
        /// </summary>
        public readonly List<int> PassMission = new List<int>();

        #endregion

        #region Bag

        public class QPBag : LJDtQueryParam
        {
        }

        public class OPBagRes : LJDtOperationParam
        {
            public LJNetResBagInfo Res
            {
                get;
                set;
            }
        }

        /// <summary>
        /// ItemId and Count are ushort, while GetBagItem takes an int id. A ushort widens to int
        /// without a cast.
        /// </summary>
        public class OPBagSell : LJDtOperationParam
        {
            public ushort ItemId
            {
                get;
                set;
            }
            public ushort Count
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Count and Param go together with ItemId. Param is an LJUseItemParam with whatever extra
        /// use data it holds.
        /// </summary>
        public class OPUseBagItem : LJDtOperationParam
        {
            public ushort ItemId
            {
                get;
                set;
            }
            public ushort Count
            {
                get;
                set;
            }
            public LJUseItemParam Param
            {
                get;
                set;
            }
        }

        public class OPUseBagItemRes : LJDtOperationParam
        {
            public LJNetResUseBagItem Res
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Wraps the same LJNetResUseBagItem type as OPUseBagItemRes. Only the class type tells the
        /// box case from the plain item case.
        /// </summary>
        public class OPUseBoxItemRes : LJDtOperationParam
        {
            public LJNetResUseBagItem Res
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Keyed by string with protocol detail results. OPBagChangeNotice below carries a plain
        /// list of LJDtBagItem instead.
        /// </summary>
        public class OPBagChangeRes : LJDtOperationParam
        {
            public Dictionary<string, LJBagItemDetailResult> ChangeBags
            {
                get;
                set;
            }
        }

        public class OPBagChangeNotice : LJDtOperationParam
        {
            public List<LJDtBagItem> ChangeBags
            {
                get;
                set;
            }
        }

        public class OPComposeEquip : LJDtOperationParam
        {
            public int EquipId
            {
                get;
                set;
            }
        }

        #endregion

        #region Hero

        /// <summary>
        /// Uses LJSkillTypeEnum, while OPSkillLevelUpRes uses SkillTypeEnum. They are distinct enum
        /// types, so moving a value between them needs an explicit cast.
        /// </summary>
        public class OPSkillLevelUp : LJDtOperationParam
        {
            public int HeroId
            {
                get;
                set;
            }
            public LJSkillTypeEnum SkillType
            {
                get;
                set;
            }
        }

        public class OPSkillLevelUpRes : LJDtOperationParam
        {
            public int HeroId
            {
                get;
                set;
            }
            public SkillTypeEnum SkillType
            {
                get;
                set;
            }
            public byte SkillLevel
            {
                get;
                set;
            }
            public int SkillId
            {
                get;
                set;
            }
            /// <summary>
            /// Same byte type as the outer SkillPoint, so it can be stored there without
            /// conversion.
            /// </summary>
            public byte SkillPoint
            {
                get;
                set;
            }
            /// <summary>
            /// Nullable like SkillPointRecoveryTime, so a missing time stays null rather than
            /// becoming DateTime.MinValue.
            /// </summary>
            public DateTime? RecoveryTime
            {
                get;
                set;
            }
        }

        public class OPSkillLevelUpNotice : LJDtOperationParam
        {
            public LJDtHero OldHero
            {
                get;
                set;
            }
            public LJDtHero NewHero
            {
                get;
                set;
            }
        }

        public class OPSkillPointUpNotice : LJDtOperationParam
        {
            public byte NowSkillPoint
            {
                get;
                set;
            }
        }

        #endregion

        #region Activity

        public class QPGetEveryDayFight : LJDtQueryParam
        {
            /// <summary>
            /// The explicit parameterless constructor does nothing beyond what the default
            /// constructor would do.
            /// </summary>
            public QPGetEveryDayFight()
            {

            }
        }

        public class QPGetEveryDayFightRes : LJDtOperationParam
        {
            public LJNetResEveryDayFight Res
            {
                get;
                set;
            }
        }
        
        public class OPActivityFightEndRes : LJDtOperationParam
        {
            public LJNetResActivityFightEnd Res
            {
                get;
                set;
            }
        }

        public class OPActivityFightEndNotice : LJDtOperationParam
        {

        }
        
        #endregion

        #region Box

        public class QPBoxInfo : LJDtQueryParam
        {
        }

        public class QPBoxInfoRes : LJDtOperationParam
        {
            public LJNetResBox Res
            {
                get;
                set;
            }
        }

        public class OPBoxDraw : LJDtOperationParam
        {
            /// <summary>
            /// Type has the same enum type as the outer DropBoxType. Count is a byte, limited to 0
            /// to 255.
            /// </summary>
            public LJDtBox.LJBoxTypeEnum Type {
                get;
                set;
            }

            public byte Count
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Carries the raw network result next to a separate ItemId.
        /// </summary>
        public class OPBoxDrawRes : LJDtOperationParam
        {
            public int ItemId
            {
                get;
                set;
            }

            public LJNetResBoxDraw Res
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Goods, LastBoxType and GetGoodIndex have the same types as the outer GoodsInfos,
        /// DropBoxType and AcquiredGoodsIndex. ChangeBox is a single LJDtBox, not the
        /// protected-data type stored in boxes.
        /// </summary>
        public class OPBoxDrawNotice : LJDtOperationParam
        {
            public LJDtBox ChangeBox
            {
                get;
                set;
            }

            public List<LJDtBox.LJGoodsInfo> Goods
            {
                get;
                set;
            }

            public LJDtBox.LJBoxTypeEnum LastBoxType
            {
                get;
                set;
            }

            public List<int> GetGoodIndex
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Like OPBoxDrawNotice but without ChangeBox or pickup indexes, and with an int
        /// ActivityBoxID instead.
        /// </summary>
        public class OPBoxActivityDrawNotice : LJDtOperationParam
        {
            public List<LJDtBox.LJGoodsInfo> Goods
            {
                get;
                set;
            }

            public LJDtBox.LJBoxTypeEnum LastBoxType
            {
                get;
                set;
            }

            public int ActivityBoxID
            {
                get;
                set;
            }
        }


        public class OPBoxPickup : LJDtOperationParam
        {
            /// <summary>
            /// A signed short, so negative values fit as well as 0 to 32767.
            /// </summary>
            public short PickUpIndex
            {
                get;
                set;
            }
        }

        public class OPBoxPickupSuccessRes : LJDtOperationParam
        {
            public int PickupId
            {
                get;
                set;
            }
        }

        public class OPBoxPickupSuccessNotice : LJDtOperationParam
        {

        }

        #endregion

        #region ExchangeMoney

        public class OPExchangeMoney : LJDtOperationParam
        {
            /// <summary>
            /// The lowercase property name type is matched by LJExchangeItem.Type, which has the
            /// same enum type. Times is an int count.
            /// </summary>
            public LJExchangeMoneyTypeEnum type
            {
                get;
                set;
            }
            public int Times
            {
                get;
                set;
            }
        }

        public class OPExchangeMoneyRes : LJDtOperationParam
        {
            public LJNetResExchangeMoney Res
            {
                get;
                set;
            }
        }

        #endregion

        #region VipChange

        public class OPVipChange : LJDtOperationParam
        {
            public LJNetResCharInfoChange Res
            {
                get;
                set;
            }
        }

        #endregion

        #region CallHero

        /// <summary>
        /// OPCallHero sends an int HeroId. The result class returns a full LJHeroInfo.
        /// </summary>
        public class OPCallHero : LJDtOperationParam
        {
            public int HeroId
            {
                get;
                set;
            }
        }

        public class OPCallHeroRes : LJDtOperationParam
        {
            public LJHeroInfo Hero
            {
                get;
                set;
            }
        }

        public class OPCallHeroNotice : LJDtOperationParam
        {

        }

        #endregion

        #region WipeOut

        /// <summary>
        /// Uses properties. OPActivityWipeOut below uses public fields for the same kind of data.
        /// </summary>
        public class OPWipeOut : LJDtOperationParam
        {
            public int MissionId
            {
                get;
                set;
            }
            public LJSweepType SweepType
            {
                get;
                set;
            }
        }
        /// <summary>
        /// 活动扫荡（每日试炼）
        /// </summary>
        public class OPActivityWipeOut : LJDtOperationParam
        {
            /// <summary>
            /// Public fields, not properties, so members that bind only to properties will not see
            /// them.
            /// </summary>
            public LJSweepType SweepType;
            public int ActivityType;
            public int HardLevel;
        }

        public class OPActivityWipeOutRes : LJDtOperationParam
        {
            /// <summary>
            /// A plain field holding the protocol result directly. OPWipeOutRes wraps an
            /// LJNetResWipeOut property instead.
            /// </summary>
            public LJActivitySweepResultProtocol Res;
        }

        public class OPWipeOutRes : LJDtOperationParam
        {
            public LJNetResWipeOut Res
            {
                get;
                set;
            }
        }

        #endregion
        #region BuySkillPoint

        /// <summary>
        /// Has no fields. Only its type carries meaning.
        /// </summary>
        public class OPBuySkillPoint : LJDtOperationParam
        {

        }

        public class OPBuySkillPointRes : LJDtOperationParam
        {
            public LJNetResBuySkillPoint Res
            {
                get;
                set;
            }
        }

        #endregion

        #region RefreshTimeChange

        public class OPRefreshTimeChangeNotice : LJDtOperationParam
        {
            /// <summary>
            /// Nullable, so a missing refresh time can be passed as null.
            /// </summary>
            public DateTime? RefreshTime
            {
                get;
                set;
            }
        }

        #endregion

        #region Chat

        public class QPChatInfo : LJDtQueryParam
        {
        }

        public class OPChatInfoRes : LJDtOperationParam
        {
            public LJNetResChatInfo Res
            {
                get;
                set;
            }
        }

        /// <summary>
        /// HistoryTime is a long, like the outer SendTime. Channel uses the same enum as the outer
        /// chat channel properties.
        /// </summary>
        public class OPSubscribeChannel : LJDtOperationParam
        {
            public LJChatChannelTypeEnum Channel
            {
                get;
                set;
            }

            public long HistoryTime
            {
                get;
                set;
            }
        }

        public class OPSubscribeChannelRes : LJDtOperationParam
        {
            public LJNetResChatSubscribeChannel Res
            {
                get;
                set;
            }
        }

        /// <summary>
        /// The Privacy fields name a target character by id and by name, next to the message
        /// Content.
        /// </summary>
        public class OPChatSendMessage : LJDtOperationParam
        {
            public string PrivacyCharId
            {
                get;
                set;
            }

            public string PrivacyCharName
            {
                get;
                set;
            }

            public string Content
            {
                get;
                set;
            }
        }

        public class OPChatSendMessageNotify : LJDtOperationParam
        {
            public LJNetResChatSendMessageNotify Res
            {
                get;
                set;
            }
        }
        #endregion

        #region EquipShortCut

        public class OPEquipShortCut : LJDtOperationParam
        {
            public int HeroId
            {
                get;
                set;
            }
        }

        public class OPEquipShortCutRes : LJDtOperationParam
        {
            /// <summary>
            /// The lowercase res differs from the Res used by the other result classes, so code
            /// that reads a property named Res will not find it here.
            /// </summary>
            public LJNetResEquipShortCut res
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Carries the hero before and after, the same shape as OPSkillLevelUpNotice.
        /// </summary>
        public class OPEquipShortCutNotice : LJDtOperationParam
        {
            public LJDtHero OldHero
            {
                get;
                set;
            }
            public LJDtHero NewHero
            {
                get;
                set;
            }
        }
        #endregion

        #region AddBlackList

        /// <summary>
        /// Identifies the character by a string id. OPRemoveBlackList uses the same shape.
        /// </summary>
        public class OPAddBlackList : LJDtOperationParam
        {
            public String CharId
            {
                get;
                set;
            }
        }

        #endregion
        #region HeroRecycler
        public class OPHeroToFrag : LJDtOperationParam
        {
            /// <summary>
            /// A list, so several heroes can be named in one operation. The list starts null.
            /// </summary>
            public List<int> HeroIds
            {
                get; set;
            }
        }
        #endregion

        public class OPAddBlackListRes : LJDtOperationParam
        {

        }

        #region RemoveBlackList

        public class OPRemoveBlackList : LJDtOperationParam
        {
            public String CharId
            {
                get;
                set;
            }
        }

        public class OPRemoveBlackListRes : LJDtOperationParam
        {

        }

        #endregion

        #region Report

        public class OPReportShare : LJDtOperationParam
        {
            /// <summary>
            /// All members are public fields. The attacker and defender names and ChatContent are
            /// plain strings next to the report type, data id and channel.
            /// </summary>
            public LJBattleReportTypeEnum Type;

            public String DataId;
            
            public LJChatChannelTypeEnum ReportChannel;

            public String UserNameAttack;

            public String UserNameDefense;

            public String ChatContent;

        }

        public class OPReportShareRes : LJDtOperationParam
        {
        }

        public class OPReportGet : LJDtOperationParam
        {
            /// <summary>
            /// A string id, the same key type that GetReport uses for Reports.
            /// </summary>
            public String ReportId;
        }

        public class OPReportGetResult : LJDtOperationParam
        {
            public LJNetResReportGet Res;
        }

        #endregion

        #region Star

        public class OPHeroChangeNotice : LJDtOperationParam
        {
            /// <summary>
            /// Keyed by string, holding protocol hero info rather than LJDtHero.
            /// </summary>
            public Dictionary<string, LJHeroInfo> Res;
        }

        public class OPStarGiftGet : LJDtOperationParam
        {
            /// <summary>
            /// The request and result classes carry the same two ints, MapId and GiftIndex.
            /// </summary>
            public int MapId;
            public int GiftIndex;
        }

        public class OPStarGiftGetRes : LJDtOperationParam
        {
            public int MapId;
            public int GiftIndex;
        }

        #endregion


        

        #region Reset
        public class OPResetMission : LJDtOperationParam
        {
            /// <summary>
            /// An int mission id, unlike the ushort PVEMissionId in OPPVEMapAdd.
            /// </summary>
            public int MissionId
            {
                get;
                set;
            }
        }

        public class OPResetMissionRes : LJDtOperationParam
        {
            public LJNetResResetMission Res
            {
                get;
                set;
            }
        }
        #endregion

        #region CityBox

        public class OPCityBoxNumRes : LJDtOperationParam
        {
            /// <summary>
            /// Same name as the outer cityBoxNum, but with a public setter on this nested class.
            /// </summary>
            public int cityBoxNum
            {
                get;
                set;
            }
        }

        public class OPGetCityBoxInfo : LJDtOperationParam
        {

        }

        public class OPGetCityBoxInfoRes : LJDtOperationParam
        {
            public LJNetResCityBox Res
            {
                get;
                set;
            }
        }

        #endregion

        #region DrawGift

        public class OPDrawGift : LJDtOperationParam
        {
            /// <summary>
            /// GiftCode is free text. DrawGiftType is an LJDrawGiftType enum value.
            /// </summary>
            public string GiftCode
            {
                get;
                set;
            }

            public LJDrawGiftType DrawGiftType
            {
                get;
                set;
            }

        }

        public class OPDrawGiftRes : LJDtOperationParam
        {
            public LJNetResDrawGift Res
            {
                get;
                set;
            }

        }

        #endregion

        #region ShareChar

        public class OPCharShare : LJDtOperationParam
        {

        }

        #endregion

        #region New Friend

        public class OPNewFriendRes : LJDtOperationParam
        {

        }
        #endregion

        #region 维护相关
        public class OPMaintenanceRes : LJDtOperationParam
        {
            /// <summary>
            /// Wraps an LJNetMaintenanceTimeResult.
            /// </summary>
            public LJNetMaintenanceTimeResult Res
            {
                get;
                set;
            }
        }
        #endregion


        #region 月卡
        public class OPChangeMonthCardRes : LJDtOperationParam
        {
            /// <summary>
            /// MonthCard and BigMonthCard are plain ints, each in its own result class.
            /// </summary>
            public int MonthCard
            {
                get;
                set;
            }
        }
        #endregion

        #region 大月卡
        public class OPChangeBigMonthCardRes : LJDtOperationParam
        {
            public int BigMonthCard
            {
                get;
                set;
            }
        }
        #endregion

        #region 补签

        public class OPSigninTimesChange : LJDtOperationParam
        {
            /// <summary>
            /// A public int field with the same name and type as the outer SigninTimes.
            /// </summary>
            public int SigninTimes;
        }

        #endregion
        #region NewFriend

        /// <summary>
        /// Has no members, like the other query parameter classes.
        /// </summary>
        public class QPPlunderMaterialBag : LJDtQueryParam
        {

        }

        public class OPPlunderMaterialBagRes : LJDtOperationParam
        {
            /// <summary>
            /// Wraps an LJNetResExclusiveGetMaterialDetailsResult as an auto-property.
            /// </summary>
            public LJNetResExclusiveGetMaterialDetailsResult Res { get; set; }
        }

        #endregion

        #region ExclusiveUpStar

        public class OPExclusiveUpStar : LJDtOperationParam
        {
            /// <summary>
            /// The request carries only a HeroID. The notice adds StrengthRank and the resulting
            /// hero.
            /// </summary>
            public int HeroID;
        }

        public class OPExclusiveUpStarRes : LJDtOperationParam
        {
            public LJExclusiveUpStarResultProtocol Res { get; set; }
        }

        public class OPExclusiveUpStarNotice : LJDtOperationParam
        {
            public int HeroID;
            public int StrengthRank;
            public LJDtHero NewHero { get; set; }
        }

        #endregion


        #region ExclusiveImprove

        public class OPExclusiveImprove : LJDtOperationParam
        {
            public int HeroID;
        }

        public class OPExclusiveImproveRes : LJDtOperationParam
        {
            public LJExclusiveImproveResultProtocol Res { get; set; }
        }

        public class OPExclusiveImproveNotice : LJDtOperationParam
        {
            /// <summary>
            /// HeroID, the equip id and its LJEquipmentEnum slot are public fields. NewHero is a
            /// property.
            /// </summary>
            public int HeroID;
            public int ExclusiveEquipID;
            public LJEquipmentEnum EquipEnum;
            public LJDtHero NewHero { get; set; }
        }

        #endregion


        #region LevelupRes
        public class OPHeroLevelUpRes : LJDtOperationParam
        {
            /// <summary>
            /// A single int field.
            /// </summary>
            public int LevelUp;
        }
        #endregion

        #region ExclusiveCompose

        public class OPExclusiveCompose : LJDtOperationParam
        {
            /// <summary>
            /// The request and the notice both carry a single int MaterialId.
            /// </summary>
            public int MaterialId;
        }

        public class OPExclusiveComposeRes : LJDtOperationParam
        {
            public LJExclusiveComposeResultProtocol Res { get; set; }
        }

        public class OPExclusiveComposeNotice : LJDtOperationParam
        {
            public int MaterialId;
        }

        #endregion


        #region ExclusiveMaterialDetailInfo
        public class OPExclusiveMaterialDetail : LJDtOperationParam
        {
            /// <summary>
            /// Same dictionary type as the outer MaterialDetails, so it can be assigned or merged
            /// there without conversion.
            /// </summary>
            public Dictionary<string, LJMaterialDetail> MaterialDetail;
        }
        #endregion
        #endregion

        #region Activity
        public class QPActivityInfo : LJDtQueryParam
        {
        }

        /// <summary>
        /// Starts empty rather than null, so lookups and adds work without a prior null check.
        /// </summary>
        public Dictionary<string, LJMaterialDetail> MaterialDetails = new Dictionary<string, LJMaterialDetail>();

        public class OPActivityInfoChange : LJDtOperationParam
        {
            /// <summary>
            /// Holds one LJOperatingActivityChange in a lowercase public field.
            /// </summary>
            public LJOperatingActivityChange changes;
        }

        public class OPActivityCollectRewards : LJDtOperationParam
        {
            /// <summary>
            /// id is a long and index an int. OPActivitCollectRewardsResult repeats both and adds
            /// the goods and changes.
            /// </summary>
            public long id;
            public int index;
        }

        public class OPActivitCollectRewardsResult : LJDtOperationParam
        {
            public long id;
            public int index;
            public List<LJGoodsInfo> GoodsInfo;
            public LJOperatingActivityChange Changes;
        }

        #endregion

        #region ContactActive
        public class OPUpdateDefendEndTime : LJDtOperationParam
        {
            /// <summary>
            /// A non-nullable DateTime, so an unset value reads as DateTime.MinValue rather than
            /// null.
            /// </summary>
            public DateTime DefendEndTime
            {
                get;
                set;
            }
        }
        public class OPOperatingActivity : LJDtOperationParam
        {
            public LJOperatingActivity LevelOperatingActivity
            {
                get;
                set;
            }
        }

        public class OPOperatingActivityReward : LJDtOperationParam
        {
            public List<LJGoodsInfo> LevelOperatingActivityReward
            {
                get;
                set;
            }
        }

        #endregion 

        #region HeroContact

        public class OPHeroContactActive : LJDtOperationParam
        {
            public int heroId;
            public int ContactId;
        }

        /// <summary>
        /// The result lists the contacts already active for the hero, not just the one in the
        /// request.
        /// </summary>
        public class OPHeroContactActiveRes : LJDtOperationParam
        {
            public int heroId;
            public List<int> AlreadyActiveContacts;
        }

        #endregion 

        #region UnityAds

        public class QPUnityAdsInfo : LJDtQueryParam
        {
        }

        /// <summary>
        /// Has no fields. Only its type carries meaning.
        /// </summary>
        public class OPUnityAdsView : LJDtOperationParam
        {
            
        }

        public class OPUnityAdsViewResult : LJDtOperationParam
        {
            public LJNetResViewUnityAds Res
            {
                get;
                set;
            }
        }

        public class OPUnityAdsShowNotice : LJDtOperationParam
        {

        }

        #endregion

        #region ExclusiveRefresh

        public class OPExclusiveRefresh : LJDtOperationParam
        {
            public int MaterialId;
        }

        public class OPExclusiveRefreshRes : LJDtOperationParam
        {
            /// <summary>
            /// Wraps an LJExclusiveRefreshResultProtocol as an auto-property.
            /// </summary>
            public LJExclusiveRefreshResultProtocol Res { get; set; }
        }

        public class OPExclusiveRefreshNotice : LJDtOperationParam
        {
            /// <summary>
            /// The notice names a MaterialChipId and its robable entries. The request uses a
            /// MaterialId.
            /// </summary>
            public int MaterialChipId
            {
                get;
                set;
            }
            public List<LJRobableInfo> RobableInfos
            {
                get;
                set;
            }
        }

        #endregion

        #region ExclusiveOpenDefend

        public class OPExclusiveOpenDefend : LJDtOperationParam
        {

        }

        public class OPExclusiveOpenDefendRes : LJDtOperationParam
        {
            public LJExclusiveOpenDefendResultProtocol Res { get; set; }
        }

        public class OPExclusiveOpenDefendNotice : LJDtOperationParam
        {
            /// <summary>
            /// A non-nullable DateTime, like OPUpdateDefendEndTime.DefendEndTime.
            /// </summary>
            public DateTime DefendEndTime
            {
                get;
                set;
            }
        }

        #endregion

        #region ExchangeItem

        /// <summary>
        /// The element type of the outer exchangeItems list. LastExchangeTime defaults to
        /// DateTime.MinValue and ExchangeTimes to 0 until assigned.
        /// </summary>
        public class LJExchangeItem
        {
            public LJExchangeMoneyTypeEnum Type;
            public int ExchangeTimes;
            public DateTime LastExchangeTime;
        }

        #endregion
    }
}
