/*
 * Keeps the signed-in player's own data (character record, heroes, mail, PVE maps, bag, daily
 * fights, boxes, chat, exclusive materials, activities and ad views) and routes every query and
 * change to a handler part chosen by the parameter's runtime type. The constructor fills the
 * inherited parts map, registering one part instance under each query, request, result and notice
 * type it handles, so a request and its later reply reach the same instance and its pending lists.
 * Outgoing params become requests sent through the shared net manager. Replies rewrite fields on
 * this object and are then reported through OnSetQueryResult or OnSetChangeResult. Parts that
 * build child objects call Prepare on each child and report only once every child says Prepared.
 * SetNetManager must run before any part sends, because every part reads netMgr from this object
 * at send time.
 */
namespace Cymevel.Mercenary2.Data.ProtectedData
{
    using System;
    using System.Collections.Generic;
    using Cymevel.Mercenary2.Message;
    using Cymevel.MercenarySoldier2.Domain;
    using Cymevel.MercenarySoldier2.Protocols;

    /// <summary>
    /// Exposes the net and protected-data interfaces by passing each call straight to the inherited
    /// implementation methods. The nested Part classes below hold all type-specific logic, and each
    /// one casts its data back to this class to reach the player fields and netMgr.
    /// </summary>
    public class LJPDtPlayerMe : LJDtPlayerMe, LJIPDtNet, LJIProtectedData
    {
        /// <summary>
        /// Stores the manager that every part uses for SendRequest and SendChatRequest. Parts read
        /// it only when they send, so it must be set before the first Query or Change that leads to
        /// a request.
        /// </summary>
        public void SetNetManager(Cymevel.Mercenary2.Data.Net.LJNetManager netMgr)
        {
            this.netMgr = netMgr;
        }

        /// <summary>
        /// Query, SetQueryResult, Change and SetChangeResult each pass their list unchanged to the
        /// inherited method of the same stem. The nested parts override single-parameter versions
        /// of those methods, one per registered type.
        /// </summary>
        public void Query(List<LJDtQueryParam> queryParams, DataQueryHandler queryHandler)
        {
            QueryImp ( queryParams, queryHandler );
        }

        /// <summary>
        /// Receives server replies to a query. Reply types such as OPBaseRes, OPHeroRes and
        /// OPMailRes are among the keys registered in the constructor, next to the query type that
        /// asked for them.
        /// </summary>
        public void SetQueryResult( List<LJDtOperationParam> operationParams )
        {
            SetQueryResultImp ( operationParams );
        }
        /// <summary>
        /// Takes outgoing write params such as OPCharRename or OPBoxDraw. Most handling parts turn
        /// these into a net request, and local fields change only when the matching result comes
        /// back; mail reads and PVE map additions are the cases that also change local state here.
        /// </summary>
        public void Change(List<LJDtOperationParam> operationParams)
        {
            ChangeImp ( operationParams );
        }

        /// <summary>
        /// Takes server confirmations and pushed notices, for example OpMoney, OPMailAdd or
        /// OPBagChangeRes. Parts update the player's fields first and then report a list of params,
        /// which may hold new notice objects built from the reply.
        /// </summary>
        public void SetChangeResult( List<LJDtOperationParam> operationParams )
        {
            SetChangeResultImp ( operationParams );
        }

        /// <summary>
        /// Listener registration lives in the base class; add and delete pass through unchanged, so
        /// the same handler object must be given to both to stop receiving change lists.
        /// </summary>
        public void AddChangeHandler( DataChangeHandler handler )
        {
            AddChangeHandlerImp ( handler );
        }

        public void DelChangeHandler( DataChangeHandler handler )
        {
            DelChangeHandlerImp ( handler );
        }

        /// <summary>
        /// Builds the type-to-part map. Each part is created once and registered under its query
        /// type, its reply types, its request types and the notice types it emits, so one instance
        /// sees the whole round trip and keeps its pending lists between calls. The indexer assigns
        /// rather than adds, so registering a type twice keeps the later part.
        /// </summary>
        public LJPDtPlayerMe()
        {
            // QPAll goes to a blank part rather than to any of the handler parts built below.
            parts[typeof(QPAll)] = new LJData.PartBlank ( this );

            // One PartBase instance handles the character record: login info, currencies, level
            // and exp, rename and photo, sign-in, money exchange, alliance membership, VIP, month
            // cards, strength and stamina, city boxes, gifts, language, maintenance and operating
            // activity fields.
            PartBase partBase = new PartBase ( this );
            //查询
            parts[typeof(QPBase)] = partBase;
            //返回
            parts[typeof(OPBaseRes)] = partBase;
            //改变
            parts[typeof(OpMoney)] = partBase;
            parts[typeof(OPCharInfoChangeRes)] = partBase;
            parts[typeof(OPCharRename)] = partBase;
            parts[typeof(OPCharRenameRes)] = partBase;
            parts[typeof(OPCharChangePhoto)] = partBase;
            parts[typeof(OPCharChangePhotoRes)] = partBase;
            parts[typeof(OPTeamLevelUpNotice)] = partBase;
            parts[typeof(OPSign)] = partBase;
            parts[typeof(OPSignRes)] = partBase;
            parts[typeof(OPExchangeMoney)] = partBase;
            parts[typeof(OPExchangeMoneyRes)] = partBase;
            parts[typeof(OPRefreshTimeChangeNotice)] = partBase;
            parts[typeof(OPAllianceQuitRes)] = partBase;
            parts[typeof(OPAllianceDisbandRes)] = partBase;
            parts[typeof(OPAllianceJoinRes)] = partBase;
            parts[typeof(OPAllianceCreateRes)] = partBase;
            parts[typeof(OPVipChange)] = partBase;
            parts[typeof(OPChangeMonthCardRes)] = partBase;
            parts[typeof(OPChangeBigMonthCardRes)] = partBase;
            parts[typeof(OPChangeStrengthRes)] = partBase;
            parts[typeof(OPChangeStaminaPointRes)] = partBase;
            parts[typeof(OPOnlineOperateUpdateRes)] = partBase;
            parts[typeof(OPCityBoxNumRes)] = partBase;
            parts[typeof(OPNewFriendRes)] = partBase;
            parts[typeof(OPGetCityBoxInfo)] = partBase;
            parts[typeof(OPGetCityBoxInfoRes)] = partBase;
            parts[typeof(OPDrawGift)] = partBase;
            parts[typeof(OPDrawGiftRes)] = partBase;
            parts[typeof(OPCharShare)] = partBase;
            parts[typeof(OPAllianceInfoChangeRes)] = partBase;
            parts[typeof(OPFreeVipTime)] = partBase;
            parts[typeof(OPChangeLanguage)] = partBase;
            parts[typeof(OPMaintenanceRes)] = partBase;
            parts[typeof(OPSigninTimesChange)] = partBase;
            parts[typeof(OPExclusiveMaterialDetail)] = partBase;
            parts[typeof(OPUpdateDefendEndTime)] = partBase;
            parts[typeof(OPOperatingActivity)] = partBase;
            parts[typeof(OPOperatingActivityReward)] = partBase;

            // One PartHero instance handles the hero dictionary: star, star piece and quality
            // upgrades, equipment, strengthening, skills, summons, exp, skill points, shortcut
            // equipping, exclusive equipment and hero contacts, with their Res and Notice types.
            PartHero partHero = new PartHero ( this );
            parts[typeof(QPHero)] = partHero;
            parts[typeof(OPHeroRes)] = partHero;
            parts[typeof(OPHeroImproveStar)] = partHero;
            parts[typeof(OPHeroImproveStarRes)] = partHero;
            parts[typeof(OPHeroImproveStarNotice)] = partHero;
            parts[typeof(OPHeroImproveStarPiece)] = partHero;
            parts[typeof(OPHeroImproveStarPieceRes)] = partHero;
            parts[typeof(OPHeroImproveStarPieceNotice)] = partHero;
            parts[typeof(OPHeroImproveQuality)] = partHero;
            parts[typeof(OPHeroImproveQualityRes)] = partHero;
            parts[typeof(OPHeroImproveQualityNotice)] = partHero;
            parts[typeof(OPPutOnEquip)] = partHero;
            parts[typeof(OPPutOnEquipRes)] = partHero;
            parts[typeof(OPPutOnEquipNotice)] = partHero;
            parts[typeof(OPEquipStrength)] = partHero;
            parts[typeof(OPEquipStrengthRes)] = partHero;
            parts[typeof(OPEquipStrengthNotice)] = partHero;
            parts[typeof(OPSkillLevelUp)] = partHero;
            parts[typeof(OPSkillLevelUpRes)] = partHero;
            parts[typeof(OPSkillLevelUpNotice)] = partHero;
            parts[typeof(OPCallHero)] = partHero;
            parts[typeof(OPCallHeroRes)] = partHero;
            parts[typeof(OPCallHeroNotice)] = partHero;
            parts[typeof(OPHeroExpChangeRes)] = partHero;
            parts[typeof(OPBuySkillPoint)] = partHero;
            parts[typeof(OPBuySkillPointRes)] = partHero;
            parts[typeof(OPEquipShortCut)] = partHero;
            parts[typeof(OPEquipShortCutRes)] = partHero;
            parts[typeof(OPEquipShortCutNotice)] = partHero;
            parts[typeof(OPHeroChangeNotice)] = partHero;
            parts[typeof(OPHeroToFrag)] = partHero;
            parts[typeof(OPSkillPointUpNotice)] = partHero;
            parts[typeof(OPExclusiveUpStar)] = partHero;
            parts[typeof(OPExclusiveUpStarRes)] = partHero;
            parts[typeof(OPExclusiveUpStarNotice)] = partHero;
            parts[typeof(OPExclusiveImprove)] = partHero;
            parts[typeof(OPExclusiveImproveRes)] = partHero;
            parts[typeof(OPExclusiveImproveNotice)] = partHero;
            parts[typeof(OPHeroLevelUpRes)] = partHero;
            parts[typeof(OPHeroContactActive)] = partHero;
            parts[typeof(OPHeroContactActiveRes)] = partHero;

            // PartMail takes the mail list query, read and receive requests, and pushed additions
            // and deletions with their notices.
            PartMail partMail = new PartMail ( this );
            parts[typeof(QPMail)] = partMail;
            parts[typeof(OPMailRes)] = partMail;
            parts[typeof(OPMailRead)] = partMail;
            parts[typeof(OPMailReceive)] = partMail;
            parts[typeof(OPMailAdd)] = partMail;
            parts[typeof(OPMailAddNotice)] = partMail;
            parts[typeof(OPMailDel)] = partMail;
            parts[typeof(OPMailDelNotice)] = partMail;

            // PartPVEMap takes map list queries, per-mission updates, sweeps, star gifts and
            // mission resets; OPActivityWipeOut is sent from here while its result goes to
            // PartEveryDayFight.
            PartPVEMap partMap = new PartPVEMap ( this );
            parts[typeof(QPPVEMap)] = partMap;
            parts[typeof(OPPVEMapRes)] = partMap;
            parts[typeof(OPPVEMapAdd)] = partMap;
            parts[typeof(OPWipeOut)] = partMap;
            parts[typeof(OPWipeOutRes)] = partMap;
            parts[typeof(OPStarGiftGet)] = partMap;
            parts[typeof(OPStarGiftGetRes)] = partMap;
            parts[typeof(OPResetMission)] = partMap;
            parts[typeof(OPResetMissionRes)] = partMap;
            parts[typeof(OPActivityWipeOut)] = partMap;

            // PartBag takes bag queries, sell, compose and use requests, and the bag-change,
            // item-use and box-use results.
            PartBag partBag = new PartBag ( this );
            parts[typeof(QPBag)] = partBag;
            parts[typeof(OPBagRes)] = partBag;
            parts[typeof(OPBagSell)] = partBag;
            parts[typeof(OPBagChangeRes)] = partBag;
            parts[typeof(OPComposeEquip)] = partBag;
            parts[typeof(OPUseBagItem)] = partBag;
            parts[typeof(OPUseBagItemRes)] = partBag;
            parts[typeof(OPUseBoxItemRes)] = partBag;

            // QPGetEveryDayFightRes is registered here despite its QP prefix; PartEveryDayFight's
            // SetQueryResultImp tests for exactly this type.
            PartEveryDayFight partEveryDayFight = new PartEveryDayFight ( this );
            parts[typeof(QPGetEveryDayFight)] = partEveryDayFight;
            parts[typeof(QPGetEveryDayFightRes)] = partEveryDayFight;
            parts[typeof(OPActivityFightEndRes)] = partEveryDayFight;
            parts[typeof(OPActivityFightEndNotice)] = partEveryDayFight;
            parts[typeof(OPActivityWipeOutRes)] = partEveryDayFight;

            // QPBoxInfoRes is the reply type for the box query, tested in PartBox's
            // SetQueryResultImp; draw and pickup requests and their results share this instance.
            PartBox partBox = new PartBox ( this );
            parts[typeof(QPBoxInfo)] = partBox;
            parts[typeof(QPBoxInfoRes)] = partBox;
            parts[typeof(OPBoxDraw)] = partBox;
            parts[typeof(OPBoxDrawRes)] = partBox;
            parts[typeof(OPBoxDrawNotice)] = partBox;
            parts[typeof(OPBoxPickup)] = partBox;
            parts[typeof(OPBoxPickupSuccessRes)] = partBox;

            // PartChat takes chat info, channel subscription, message sending, blacklist edits and
            // battle report sharing and fetching.
            PartChat partChat = new PartChat ( this );
            parts[typeof(QPChatInfo)] = partChat;
            parts[typeof(OPChatInfoRes)] = partChat;
            parts[typeof(OPSubscribeChannel)] = partChat;
            parts[typeof(OPSubscribeChannelRes)] = partChat;
            parts[typeof(OPChatSendMessage)] = partChat;
            parts[typeof(OPChatSendMessageNotify)] = partChat;
            parts[typeof(OPAddBlackList)] = partChat;
            parts[typeof(OPAddBlackListRes)] = partChat;
            parts[typeof(OPRemoveBlackList)] = partChat;
            parts[typeof(OPRemoveBlackListRes)] = partChat;
            parts[typeof(OPReportShare)] = partChat;
            parts[typeof(OPReportShareRes)] = partChat;
            parts[typeof(OPReportGet)] = partChat;
            parts[typeof(OPReportGetResult)] = partChat;

            // Exclusive-equipment compose and open-defend go to PartPlunder, while exclusive
            // up-star and improve are registered to PartHero above.
            PartPlunder partPlunder = new PartPlunder ( this );
            parts[typeof(QPPlunderMaterialBag)] = partPlunder;
            parts[typeof(OPPlunderMaterialBagRes)] = partPlunder;
            parts[typeof(OPExclusiveCompose)] = partPlunder;
            parts[typeof(OPExclusiveComposeRes)] = partPlunder;
            parts[typeof(OPExclusiveComposeNotice)] = partPlunder;
            parts[typeof(OPExclusiveRefresh)] = partPlunder;
            parts[typeof(OPExclusiveRefreshRes)] = partPlunder;
            parts[typeof(OPExclusiveRefreshNotice)] = partPlunder;
            parts[typeof(OPExclusiveOpenDefend)] = partPlunder;
            parts[typeof(OPExclusiveOpenDefendRes)] = partPlunder;
            parts[typeof(OPExclusiveOpenDefendNotice)] = partPlunder;

            // PartActivity takes operating-activity changes and reward collection; its query
            // reports at once without a server request.
            PartActivity partActivity = new PartActivity ( this );
            parts[typeof(QPActivityInfo)] = partActivity;
            parts[typeof(OPActivityInfoChange)] = partActivity;
            parts[typeof(OPActivityCollectRewards)] = partActivity;
            parts[typeof(OPActivitCollectRewardsResult)] = partActivity;
            
            // PartUnityAds takes the ad-view request and its result, which only updates the stored
            // view count.
            PartUnityAds partUnityAds = new PartUnityAds ( this );
            parts[typeof(QPUnityAdsInfo)] = partUnityAds;
            parts[typeof(OPUnityAdsView)] = partUnityAds;
            parts[typeof(OPUnityAdsViewResult)] = partUnityAds;
        }

        /// <summary>
        /// Handles the character record. Its query sends the character-info request; the OPBaseRes
        /// reply is copied into the owning object and starts the SDK, language, sign-in, pay,
        /// exchange and resource-update setup; change requests become single net messages; change
        /// results update currencies, level, VIP, alliance and sign-in fields and report the
        /// collected params.
        /// </summary>
        protected class PartBase : LJData.Part
        {
            private const string VipTrigger = "VipTrigger";
            private const string LevelTrigger = "LevelTrigger";
            /// <summary>
            /// Player-setting key that records a declined language prompt; the login handler checks
            /// it with HasFields and OnCallBackDialogChangeLanguage writes it on Close.
            /// </summary>
            private const string ChangeLanguageKey = "ChangeLanguageKey";
            private List<int> vipGuideTrigerList;
            private List<int> levelGuideTrigerList;

            public PartBase(LJData data)
                : base(data)
            {

            }

            #region query
            /// <summary>
            /// Ignores any param that is not a QPBase. Otherwise sends a fresh character-info
            /// request with no fields set; SetQueryResultImp below handles the OPBaseRes reply.
            /// </summary>
            protected override void QueryImp(LJDtQueryParam param)
            {
                QPBase p = param as QPBase;
                if (p == null)
                {
                    return;
                }

                // QPBase carries nothing the request uses, so the message is sent exactly as
                // constructed.
                Cymevel.Mercenary2.Data.Net.LJNetReqCharInfo msg = new Cymevel.Mercenary2.Data.Net.LJNetReqCharInfo();
                LJPDtPlayerMe d = ( LJPDtPlayerMe ) data;
                d.netMgr.SendRequest ( msg );

            }

            /// <summary>
            /// Login-time setup from the OPBaseRes reply. Player settings and the reset manager are
            /// set up first with the character id and reset time. Then the record fields are
            /// copied, SDKs and language handling run, the sign-in notice is computed, pay and
            /// exchange history are rebuilt, and skill points and resource-update state are set.
            /// Last comes the level config query, whose callback fills the level-based caps and
            /// reports the query result.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {

                LJPDtPlayerMe pdt = ( LJPDtPlayerMe ) data;

                // Only OPBaseRes is handled; any other param, a null reply or a null Res leaves
                // the data unchanged and reports nothing.
                if (param is OPBaseRes)
                {
                    OPBaseRes p = param as OPBaseRes;
                    if (p == null || p.Res == null)
                    {
                        return;
                    }

                    // Settings are bound to this character before any later HasFields or SaveField
                    // call, such as the ChangeLanguageKey lookup further down.
                    LJPlayerSetting.Instance.InitOnLogin ( p.Res.CharId );
                    LJResetManager.Instance.InitOnLogin ( p.Res.NextResetTime );
                    pdt.CharId = p.Res.CharId;
                    pdt.Name = p.Res.Name;
                    // HeadIcon arrives as a string and goes through int.Parse, which throws on an
                    // empty or non-numeric value.
                    pdt.HeadIconResId = int.Parse ( p.Res.HeadIcon );
                    pdt.Level = p.Res.Level;
                    pdt.Exp = p.Res.Exp;
                    // The fixed 100 here, and MaxStrength 100 and StaminaPointMax 16 below, are
                    // overwritten by OnCharLevelQueryOk when the level config has a tab for the
                    // current level; otherwise these values remain.
                    pdt.MaxHeroLevel = 100;

                    pdt.AllianceId = p.Res.AllianceId;
                    pdt.AllianceName = p.Res.AllianceName;
                    pdt.Diamond = p.Res.Diamond;
                    pdt.Gold = p.Res.Gold;
                    pdt.ResourceCoin = p.Res.ResourceCoin;
                    pdt.CurStrength = p.Res.CurStrength;
                    pdt.RacePoint = p.Res.RacePoint;
                    pdt.DragonMoney = p.Res.DragonCoin;
                    pdt.MazeMoney = p.Res.MysticCastleCoin;
                    pdt.Honour = p.Res.Honour;
                    pdt.MaxStrength = 100;
                    // The server VIP level passes through byte before the enum cast, so only its
                    // low eight bits are kept.
                    pdt.VipLevel = ( LJVipRankEnum ) (byte)p.Res.VipLevel;
                    pdt.VipExp = p.Res.VipExp;
                    pdt.PeakMoney = p.Res.SublimeCoin;
                    pdt.MonthCards = p.Res.MonthCards;
                    pdt.MonthBigCards = p.Res.BigMonthCards;
                    pdt.RefreshTime = p.Res.NextResetTime;
                    pdt.guideSwitch = p.Res.IsOpenGuide;
                    pdt.virtualBattleSwitch = p.Res.IsOpenBogusWar;
                    pdt.OnlineOperateList = p.Res.OperateList;
                    pdt.LastSigninTime = p.Res.LastSigninTime;
                    pdt.SigninDouble = p.Res.SigninDouble;
                    pdt.SigninTimes = p.Res.SigninTimes;
                    pdt.GuideFinishList = p.Res.GuideFinishList;              
                    pdt.maintenanceTime = p.Res.MaintenanceTime;
                    // An empty or null state is stored as ",,"; ResUpdateManager.UpdateStat is
                    // later set from this field, so it always gets a non-empty string.
                    pdt.UpdateFileState = string.IsNullOrEmpty(p.Res.UpdateFileState) ? ",," : p.Res.UpdateFileState;
                    pdt.OperatingActivities = p.Res.OperatingActivities;
                    // Activity state is recomputed right after OperatingActivities is replaced, so
                    // it reflects the login list.
                    pdt.UpdateActivityState();

                    // Without VipLimit in the reply, all six purchase limits and their maximums
                    // keep whatever values they held before.
                    if (p.Res.VipLimit != null)
                    {
                        pdt.SkillBuyLimimt = p.Res.VipLimit.SkillBuyLimit;
                        pdt.EnergyBuyLimimt = p.Res.VipLimit.PhysicalBuy;
                        pdt.MapResetLimimt = p.Res.VipLimit.ResetElite;
                        pdt.SkillBuyLimimtMAX = p.Res.VipLimit.SkillBuyLimitMax;
                        pdt.EnergyBuyLimimtMAX = p.Res.VipLimit.PhysicalBuyMax;
                        pdt.MapResetLimimtMAX = p.Res.VipLimit.ResetEliteMax;
                    }
                    pdt.FreeVIPStartTime = p.Res.FreeAutoWarStarTime;
                    pdt.DefendEndTime = p.Res.DefendEndTime;
                    pdt.StaminaPoint = p.Res.StaminaPoint;
                    pdt.CurStrength = p.Res.CurStrength;
                    pdt.StaminaPointMax = 16;
                    pdt.DayContribution = p.Res.Contribution;
                    pdt.AllianceCoin = p.Res.AllianceCoin;
                    pdt.AlreadyVideoNum = p.Res.AlreadyVideoNum;
                    // The analytics SDK is initialised with the character id before the level and
                    // other login events below are sent to it.
                    UpsightSDK.Instance.Init(pdt.CharId);

                    // An empty guide list is taken as a new character, so the role-created event
                    // is reported before the enter-game event.
                    // The SDK takes the role id as a number; the server sends it as a string.
                    int roleId;
                    // If CharId is not numeric, TryParse leaves roleId at 0 and both stat calls
                    // below still run with it.
                    int.TryParse(p.Res.CharId, out roleId);
                    if (string.IsNullOrEmpty(p.Res.GuideFinishList))
                    {
                        SDKScript.createRoleStat(roleId, p.Res.Name, p.Res.Level.ToString());
                    }
                    // enterGameStat runs on every login reply, after createRoleStat when the guide
                    // list is empty.
                    SDKScript.enterGameStat(roleId, p.Res.Name, p.Res.Level.ToString());

                    pdt.StoryFinishList = p.Res.StoryFinishList;

                    //是否收集crash崩溃日志
                    LJCatchCrash.IsCollectError = p.Res.IsCollectError;

                    UpsightSDK.Instance.playerLevel = p.Res.Level;
                    // The recharge manager receives the server id, character id, a fixed "00"
                    // argument, the level and the name.
                    Cymevel.Mercenary2.Recharge.LJRechargeManager.Instance.Init(LJGame.Instance.ServerID, p.Res.CharId, "00", p.Res.Level, p.Res.Name);

                    LJAppsFlyer.Instance.SetUserId(p.Res.CharId);
                    //语言相关

                    int serverLaguage = p.Res.Language;
                    // The client's stored language is compared with the server's below to decide
                    // whether to sync or prompt.
                    int localeLaguage = LJLanguageSetting.Instance.GetLanguage();


                    // When IsInitLanguageSetting is set, the client's language is pushed to the
                    // server and the flag is cleared, so no mismatch prompt appears on this login.
                    // Otherwise a mismatch raises IsChangeLanguageShow, unless ChangeLanguageKey
                    // was saved for this character.
                    if ( LJGlobal.IsInitLanguageSetting )
                    {
                        Cymevel.Mercenary2.Data.Net.LJNetReqChangeLanguage msg = new Cymevel.Mercenary2.Data.Net.LJNetReqChangeLanguage ();
                        msg.Language = LJLanguageSetting.Instance.GetLanguage();
                        pdt.netMgr.SendRequest ( msg );
                        LJGlobal.IsInitLanguageSetting = false;
                    }
                    else if ( serverLaguage != localeLaguage && !LJPlayerSetting.Instance.HasFields ( ChangeLanguageKey, true ) )
                    {
                        //语言包不一致，需要弹框提示
                        LJGlobal.IsChangeLanguageShow = true;

                        // The server's language is kept in LanguageType so that
                        // OnCallBackDialogChangeLanguage can apply it if the player confirms.
                        pdt.LanguageType = serverLaguage;

                    }

                    // CheckSignPoint reads RefreshTime, LastSigninTime, SigninTimes, SigninDouble
                    // and VipLevel, all assigned above, so it must run after them.
                    CheckSignPoint(pdt);

                    //Sdkbox
                    SDKScript.charId = pdt.CharId;
                    SDKScript.charName = pdt.Name;

                    // Pay history is rebuilt from scratch. An empty result marks the player as a
                    // first-time payer in the VIP UI data, and any entry clears that mark.
                    pdt.payTimes.Clear();
                    foreach(var item in p.Res.PayTimes)
                    {
                        pdt.payTimes.Add(item.Key,item.Value);
                    }
                    if(pdt.payTimes.Count == 0)
                    {
                        Cymevel.Mercenary2.UI.Data.LJUIDataVip.Instance.firstPay = true;
                    }
                    else
                    {
                        Cymevel.Mercenary2.UI.Data.LJUIDataVip.Instance.firstPay = false;
                    }
                    // ExchangeMoney is a comma-separated list of entries of the form
                    // type|times|time. For example "2|3|<time>" gives Type 2, ExchangeTimes 3 and
                    // LastExchangeTime parsed by Convert.ToDateTime. An empty field leaves that
                    // member at its default, and every entry needs at least three |-separated
                    // fields for the indexing to work. A null or empty string keeps the previous
                    // exchangeItems list.
                    if(p.Res.ExchangeMoney != null && p.Res.ExchangeMoney.Length !=0)
                    {
                        string[] items = p.Res.ExchangeMoney.Split(',');
                        pdt.exchangeItems.Clear();
                        for(int i = 0;i < items.Length;i++)
                        {
                            string[] item = items[i].Split('|');
                            LJDtPlayerMe.LJExchangeItem exchangeItem = new LJDtPlayerMe.LJExchangeItem();
                            if(item[0].Length!=0)
                            {
                                exchangeItem.Type = (LJExchangeMoneyTypeEnum)LJStringConverter.StringToValue<int>(item[0]);
                            }
                            if(item[1].Length != 0)
                            {
                                exchangeItem.ExchangeTimes = LJStringConverter.StringToValue<int>(item[1]);
                            }
                            if(item[2].Length != 0)
                            {
                                exchangeItem.LastExchangeTime = Convert.ToDateTime(item[2]);
                            }
                            pdt.exchangeItems.Add(exchangeItem);
                        }
                    }

                    // SkillPoint is narrowed to byte. SkillPointRestTime takes the same
                    // NextResetTime used for RefreshTime above.
                    pdt.SkillPoint = (byte)p.Res.SkillPoint;
                    pdt.SkillPointRecoveryTime = p.Res.SkillPointRecoveryTime;
                    pdt.SkillPointRestTime = p.Res.NextResetTime;
                    pdt.BuySkillPointTimes = p.Res.BuySkillPointTimes;

                    // City box count from login. OPCityBoxNumRes later replaces it and
                    // OPGetCityBoxInfoRes lowers it by one.
                    pdt.cityBoxNum = p.Res.CityBoxCount;

                    // The resource updater receives the file state normalised above and the
                    // reply's IsDownSource flag as IsOldPlayer.
                    LJGame.Instance.ResUpdateManager.UpdateStat = pdt.UpdateFileState;
                    LJGame.Instance.ResUpdateManager.IsOldPlayer = p.Res.IsDownSource;

                    // When IsDownSource is set and priority 4 is not yet done, the level config
                    // query and data-share SDK setup move into the update panel's callback, so
                    // OnCharLevelQueryOk, and with it OnSetQueryResult, waits for that panel.
                    // Otherwise both run at once.
                    if (p.Res.IsDownSource && !LJGame.Instance.ResUpdateManager.IsPriorityDone(4))
                    {
                        LJGame.Instance.ResUpdateManager.ShowUpdatePanelWithPriority(4,
                            ()=>
                        {
                            // The closure captures p and pdt, so it reads the reply flag and the
                            // player level at the time the panel finishes.
                            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgCharLevelSetting, OnCharLevelQueryOk, new QPAll()));
                            Cymevel.Mercenary2.TalkingDataShareSdk.LJTalkingDataShareSdkScript.Instance.IsOpenTD = p.Res.IsOpenTalkingData;
                            Cymevel.Mercenary2.TalkingDataShareSdk.LJTalkingDataShareSdkScript.Instance.SetLevel(pdt.Level);  
                        });
                    }
                    else
                    {
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgCharLevelSetting, OnCharLevelQueryOk, new QPAll()));
                        Cymevel.Mercenary2.TalkingDataShareSdk.LJTalkingDataShareSdkScript.Instance.IsOpenTD = p.Res.IsOpenTalkingData;
                        Cymevel.Mercenary2.TalkingDataShareSdk.LJTalkingDataShareSdkScript.Instance.SetLevel(pdt.Level);  
                    }

                    // notLoginAccount is false only when the reply carries CaldalioInfo with a
                    // non-empty Account.
                    if (p.Res.CaldalioInfo != null && !string.IsNullOrEmpty(p.Res.CaldalioInfo.Account))
                    {
                        LJGlobal.notLoginAccount = false;
                    }
                    else
                    {
                        LJGlobal.notLoginAccount = true;
                    }
                }
            }
            #endregion

            /// <summary>
            /// Close callback for the language-mismatch dialog. Ok stores LanguageType as the
            /// client language and relogs. Close saves ChangeLanguageKey so the login check stops
            /// prompting. Any other result changes no setting. In every case the prompt flag is
            /// cleared. If the game notice has not started and the run state is not the
            /// virtual-battle state, the city game notice check starts and alreadyStart is set so
            /// it runs once.
            /// </summary>
            private void OnCallBackDialogChangeLanguage(object obj)
            {
                LJPDtPlayerMe pdt = ( LJPDtPlayerMe ) data;

                if (Cymevel.Mercenary2.UI.Data.LJUIDataDialog.Instance.operate == Cymevel.Mercenary2.UI.Data.OperateType.Ok)
                {
                    //重新登陆
                    LJLanguageSetting.Instance.SetLanguage(pdt.LanguageType);
                    LJGame.Instance.ReLogin();
                }
                else if ( Cymevel.Mercenary2.UI.Data.LJUIDataDialog.Instance.operate == Cymevel.Mercenary2.UI.Data.OperateType.Close )
                {
                    //不再提醒
                    LJPlayerSetting.Instance.SaveField ( ChangeLanguageKey, "1", true );
                }

                LJGlobal.IsChangeLanguageShow = false;

                if (!Cymevel.Mercenary2.UI.Data.LJUIDataGameNotice.Instance.alreadyStart && LJGame.Instance.GetMain().GetRunState().GetType() != typeof(Cymevel.Mercenary2.Main.Internal.LJMSVirtaulBattle))
                {
                    Cymevel.Mercenary2.UI.Data.LJUIDataGameNotice.Instance.alreadyStart = true;
                    Cymevel.Mercenary2.UI.Data.LJUIDataGameNotice.Instance.CheckToShowGameNoticeAtCity();
                }
            }

            /// <summary>
            /// Sends a VIP-level-up guide trigger only when the new level is in the trigger list
            /// and the old level was below it. With list {3}, 2→3 triggers, while 3→3 and 2→4 do
            /// not, because the match is on curLevel exactly. A null or empty list returns at once.
            /// </summary>
            private void OnCheckVipGuide(byte oldLevel, byte curLevel)
            {
                if (vipGuideTrigerList == null || vipGuideTrigerList.Count == 0)
                    return;
                bool isTrigger = vipGuideTrigerList.Exists(vLevel =>
                    {
                        return vLevel == curLevel&&oldLevel<vLevel;
                    });

                if (isTrigger)
                {                 
                    Cymevel.Mercenary2.UI.Utils.LJUIUtils.Instance.SendMsgToGuideManager(GuideTriggerType.OnVipLevelUp, curLevel.ToString());
                }
            }

            /// <summary>
            /// Same test as the VIP check, against the level trigger list. A match sends a story
            /// trigger with the new level and then checks for a newly opened function.
            /// </summary>
            private void OnCheckLevelGuide(byte oldLevel, byte curLevel)
            {
                if (levelGuideTrigerList == null || levelGuideTrigerList.Count == 0)
                    return;
                bool isTrigger = levelGuideTrigerList.Exists(vLevel =>
                {
                    return vLevel == curLevel && oldLevel < vLevel;
                });

                if (isTrigger)
                {
                    // The story manager gets the new level as an int. The function-open check runs
                    // only on a level that triggered.
                    Cymevel.Mercenary2.UI.Utils.LJUIUtils.Instance.SendMsgToStoryManager(StoryTriggerType.OnPlayerLevelUp, (int)curLevel);
                    OnCheckFunctionIsOpen(curLevel);
                }        
            }

            /// <summary>
            /// Asks the guide manager which function opens at this level. A result of 0 sends
            /// nothing; any other id goes to the guide manager as a FunctionOpen trigger.
            /// </summary>
            private void OnCheckFunctionIsOpen(int level)
            {
                int funcID = Cymevel.Mercenary2.UI.Guide.LJUIGuideManager.Instance.CheckFunctionIsOpen(level);

                if (funcID == 0)
                {
                    return;
                }

                Cymevel.Mercenary2.UI.Utils.LJUIUtils.Instance.SendMsgToGuideManager(GuideTriggerType.FunctionOpen, funcID.ToString());
            }

            #region OPBase
            //角色数据返回处理
            private void OnCharLevelQueryOk(LJData data)
            {
                // Callback for the level config query sent at login and on every
                // OPCharInfoChangeRes. It copies the physical cap, hero level cap, exp needed and
                // vigour count from the tab for the current Level. With no config or tab those
                // fields keep their values. In both cases it then calls OnSetQueryResult,
                // including when it was reached from a change result.
                LJPDtPCharLevelSettingCfg cfg = data as LJPDtPCharLevelSettingCfg;
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)this.data;

                if (cfg != null)
                {
                    // The tab is looked up by the current Level, which the login handler or the
                    // OPCharInfoChangeRes branch set before sending the query.
                    LJDtPCharLevelSettingTab tab = cfg.GetTab(pdt.Level) as LJDtPCharLevelSettingTab;

                    if (tab != null)
                    {
                        pdt.MaxStrength = tab.Physical;
                        pdt.MaxHeroLevel = tab.HeroLevel;
                        pdt.LevelUpExp = (uint)tab.Exp;
                        pdt.StaminaPointMax = tab.VigourCount;
                    }
                }

                OnSetQueryResult();
            }
            #endregion

            // 请求服务器修改数据
            protected override void ChangeImp(LJDtOperationParam param)
            {
                // Turns each request param into its net message. The branches are separate ifs and
                // only the rename branch returns early; a type with no branch sends nothing, and a
                // null param returns at once.
                if (param == null)
                {
                    return;
                }
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                // Rename sends the requested name. The new name is stored only when
                // OPCharRenameRes arrives.
                if (param is OPCharRename)
                {
                    OPCharRename p = param as OPCharRename;
                    Cymevel.Mercenary2.Data.Net.LJNetReqCharRename msg = new Cymevel.Mercenary2.Data.Net.LJNetReqCharRename ();
                    msg.Name = p.Name;
                    pdt.netMgr.SendRequest ( msg );

                    return;
                }

                // The hero id selects the new portrait; OPCharChangePhotoRes later stores the
                // reply's NewIconId as HeadIconResId.
                if (param is OPCharChangePhoto)
                {
                    OPCharChangePhoto p = param as OPCharChangePhoto;
                    Cymevel.Mercenary2.Data.Net.LJNetReqCharChangePhoto msg = new Cymevel.Mercenary2.Data.Net.LJNetReqCharChangePhoto ();
                    msg.HeroId = p.HeroId;
                    pdt.netMgr.SendRequest ( msg );
                }

                if (param is OPSign)
                {
                    // The diamond reason is set before the sign request. The OpMoney branch of
                    // SetChangeResultImp clears lastDiaChangeType after applying currency changes,
                    // so the label is attached to the next money update.
                    UpsightSDK.Instance.lastDiaChangeType = "- daily login";
                    OPSign p = param as OPSign;
                    Cymevel.Mercenary2.Data.Net.LJNetReqSign msg = new Cymevel.Mercenary2.Data.Net.LJNetReqSign ()
                    {
                        SignTimes = p.SignTimes
                    };
                    pdt.netMgr.SendRequest ( msg );
                }

                // Sends the exchange type and times chosen by the caller; OPExchangeMoneyRes
                // updates the matching exchangeItems record.
                if (param is OPExchangeMoney)
                {
                    OPExchangeMoney p = param as OPExchangeMoney;
                    Cymevel.Mercenary2.Data.Net.LJNetReqExchangeMoney msg = new Cymevel.Mercenary2.Data.Net.LJNetReqExchangeMoney ()
                    {
                        type = p.type,
                        Times = p.Times
                    };
                    pdt.netMgr.SendRequest ( msg );
                }

                if (param is OPGetCityBoxInfo)
                {
                    // The city box count is lowered when the server replies; OPGetCityBoxInfoRes
                    // lowers it in SetChangeResultImp.
                    Cymevel.Mercenary2.Data.Net.LJNetReqCityBox msg = new Cymevel.Mercenary2.Data.Net.LJNetReqCityBox () { fReConnect = 2 };
                    pdt.netMgr.SendRequest ( msg );
                }
                if (param is OPDrawGift)
                {
                    OPDrawGift p = param as OPDrawGift;
                    Cymevel.Mercenary2.Data.Net.LJNetReqDrawGift msg = new Cymevel.Mercenary2.Data.Net.LJNetReqDrawGift ();
                    msg.GiftCode = p.GiftCode;
                    msg.fReConnect = -1;
                    pdt.netMgr.SendRequest ( msg );
                }
                if (param is OPCharShare)
                {
                    OPCharShare p = param as OPCharShare;
                    Cymevel.Mercenary2.Data.Net.LJNetReqShare msg = new Cymevel.Mercenary2.Data.Net.LJNetReqShare ();
                    msg.fReConnect = -1;
                    pdt.netMgr.SendRequest ( msg );
                }
                if (param is OPChangeLanguage)
                {
                    OPChangeLanguage p = param as OPChangeLanguage;
                    Cymevel.Mercenary2.Data.Net.LJNetReqChangeLanguage msg = new Cymevel.Mercenary2.Data.Net.LJNetReqChangeLanguage ();
                    msg.Language = p.Language;
                    pdt.netMgr.SendRequest ( msg );
                }
                // The free-VIP request carries no fields from the param.
                if (param is OPFreeVipTime)
                {
                    OPFreeVipTime p = param as OPFreeVipTime;
                    Cymevel.Mercenary2.Data.Net.LJNetReqFreeVipTime msg = new Cymevel.Mercenary2.Data.Net.LJNetReqFreeVipTime ();
                    pdt.netMgr.SendRequest ( msg );
                }
                    
            }

            /// <summary>
            /// Recomputes the HeroCanSign notice. The UI refresh time is copied from RefreshTime
            /// and moved forward one day if it is already past. The notice is raised when more than
            /// 10 days separate that refresh time and LastSigninTime. Otherwise it is raised only
            /// if the award tab for this month and sign count has a non-zero DoubleLevel, VipLevel
            /// reaches it, and SigninTimes differs from SigninDouble. A null RefreshTime leaves
            /// everything untouched.
            /// </summary>
            private void CheckSignPoint(LJPDtPlayerMe pdt)
            {
                if (pdt.RefreshTime == null)
                    return;

                Cymevel.Mercenary2.UI.Data.LJUIDataSign.Instance.refreshTime = (DateTime)pdt.RefreshTime;

                // One 24-hour step is added at most; for example a RefreshTime 2 hours in the past
                // becomes 22 hours ahead.
                if (LJTime.ServerTime.Ticks - Cymevel.Mercenary2.UI.Data.LJUIDataSign.Instance.refreshTime.Value.Ticks > 0)
                {
                    Cymevel.Mercenary2.UI.Data.LJUIDataSign.Instance.refreshTime = Cymevel.Mercenary2.UI.Data.LJUIDataSign.Instance.refreshTime + new TimeSpan(24, 0, 0);
                }

                // The notice is cleared first, so every path below leaves a definite state; the
                // null-tab return leaves it cleared.
                Cymevel.Mercenary2.UI.Data.LJUIDataMain.Instance.SetNoticeType(Cymevel.Mercenary2.UI.Data.LJUIDataMain.NoticeType.HeroCanSign, false);

                if (Cymevel.Mercenary2.UI.Data.LJUIDataSign.Instance.refreshTime.Value - pdt.LastSigninTime > new TimeSpan(10, 0, 0, 0))
                {
                    Cymevel.Mercenary2.UI.Data.LJUIDataMain.Instance.SetNoticeType(Cymevel.Mercenary2.UI.Data.LJUIDataMain.NoticeType.HeroCanSign, true);
                }
                else
                {
                    // The award tab is found from the server time's month and the current sign
                    // count.
                    LJDtSignTab tab = Cymevel.Mercenary2.UI.Data.LJUIDataSign.Instance.GetAwardItem(LJTime.ServerTime.Month, pdt.SigninTimes);
                    if (tab == null)
                    {
                        return;
                    }
                    int level = tab.DoubleLevel;
                    if (pdt.SigninTimes != pdt.SigninDouble && (int)pdt.VipLevel >= level && level != 0)
                    {
                        Cymevel.Mercenary2.UI.Data.LJUIDataMain.Instance.SetNoticeType(Cymevel.Mercenary2.UI.Data.LJUIDataMain.NoticeType.HeroCanSign, true);
                    }
                }
            }

            //服务器修改请求返回
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                // Applies server results and notices to the owning object. Params that listeners
                // should see are collected in changeParams and reported once at the end, possibly
                // as an empty list. Some types, such as alliance quit, disband, join and create,
                // month card changes and OPOperatingActivity, update fields without being added.
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                List<LJDtOperationParam> changeParams = new List<LJDtOperationParam>();

                if (param is OpMoney)
                {
                    // ChangeMoney maps a currency code string to the new absolute amount, not a
                    // delta. For example {"10": 500} with Gold at 300 reports a gold change of 200
                    // and sets Gold to 500. Codes with no branch are ignored, and int.Parse throws
                    // on a non-numeric key.
                    Dictionary<string, int> dictionary = ((OpMoney)param).ChangeMoney;

                    foreach (var item in dictionary)
                    {
                        int money = int.Parse(item.Key);
                        int count = item.Value;

                        // Codes 21, 11, 17, 16, 12 and 24 only set their field. The others send
                        // the difference from the old value to the analytics SDK before storing
                        // the new amount.
                        if (money == 21)
                        {
                            pdt.Exp = (uint)count;
                        }
                        else if (money == 13)
                        {
                            UpsightSDK.Instance.SpecialCurrency(count - pdt.DragonMoney, "- expedition");
                            pdt.DragonMoney = count;
                        }
                        else if (money == 10)
                        {
                            UpsightSDK.Instance.GoldChange(count - pdt.Gold);
                            pdt.Gold = count;
                        }
                        else if (money == 14)
                        {
                            UpsightSDK.Instance.SpecialCurrency(count - pdt.RacePoint, "- arena");
                            pdt.RacePoint = count;
                        }
                        else if (money == 11)
                        {
                            pdt.CurStrength = count;
                        }
                        else if (money == 4)
                        {
                            UpsightSDK.Instance.DiamondChange(count - pdt.Diamond);
                            pdt.Diamond = count;
                        }
                        else if (money == 23)
                        {
                            UpsightSDK.Instance.SpecialCurrency(count - pdt.ResourceCoin, "- resourceWar");
                            pdt.ResourceCoin = count;
                        }
                        else if (money == 15)
                        {
                            UpsightSDK.Instance.SpecialCurrency(count - pdt.MazeMoney, "- dungeon");
                            pdt.MazeMoney = count;
                        }
                        else if (money == 17)
                        {
                            pdt.DayContribution = count;
                        }
                        else if (money == 16)
                        {
                            pdt.AllianceCoin = count;
                        }
                        else if (money == 12)
                        {
                            pdt.StaminaPoint = count;
                        }
                        else if (money == 22)//大灭绝货币
                        {
                            UpsightSDK.Instance.SpecialCurrency(count - pdt.PeakMoney, "- SublimeCoin");
                            pdt.PeakMoney = count;
                        }
                        else if(money == 24)//荣誉
                        {
                            pdt.Honour = count;
                        }
                    }

                    // The gold reason survives only when it is "- campaign"; the diamond reason is
                    // cleared after every money update.
                    if (!UpsightSDK.Instance.lastGoldChangeType.Equals( "- campaign" ))
                    {
                        UpsightSDK.Instance.lastGoldChangeType = string.Empty;
                    }
                    UpsightSDK.Instance.lastDiaChangeType = string.Empty;
                    changeParams.Add(param);
                }

                if (param is OPCharInfoChangeRes)
                {
                    OPCharInfoChangeRes p = (OPCharInfoChangeRes)param;

                    // The old level and caps are read before being overwritten, for the level-up
                    // notice; oldMaxQiangHua and oldMaxHeroLevel both read MaxHeroLevel.
                    int oldLevel = pdt.Level;
                    int curLevel = p.Level;
                    bool isLevelChange = oldLevel != curLevel;
                    int oldMaxChicken = pdt.MaxStrength;
                    int oldMaxQiangHua = pdt.MaxHeroLevel;
                    int oldMaxHeroLevel = pdt.MaxHeroLevel;
                    // Level is narrowed to ushort and Exp to uint when stored.
                    pdt.Level = (ushort)p.Level;
                    pdt.Exp = (uint)p.Exp;

                    // The level config is queried again for the new level. Its callback updates
                    // the caps and calls OnSetQueryResult. The notice below reads MaxStrength and
                    // MaxHeroLevel right after this send, so it shows the new caps only if that
                    // callback has already run.
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgCharLevelSetting, OnCharLevelQueryOk, new QPAll()));

                    changeParams.Add(param);

                    // Level-up reporting, the level-up panel and the hero level notice run only
                    // when the level number changed; the guide check below runs in either case.
                    if (isLevelChange)
                    {
                        //升级数据汇报
                        int sweepTicketNum = 0;

                        // The sweep ticket count is the Number of the last bag item whose id
                        // equals the game-master tab's SweepTicketId, or 0 when none matches or
                        // the tab is null.
                        for (int i = 0; i < pdt.BagItems.Count; i++)
                        {
                            LJDtBagItem item = pdt.BagItems[i];
                            if (Cymevel.Mercenary2.UI.Utils.LJUIUtils.Instance.GetGameMasterTab() != null && item.ItemId == Cymevel.Mercenary2.UI.Utils.LJUIUtils.Instance.GetGameMasterTab().SweepTicketId)
                            {
                                sweepTicketNum = item.Number;
                            }
                        }

                        UpsightSDK.Instance.PlayerLevelUp(pdt.Level, pdt.Gold, pdt.Diamond, sweepTicketNum, pdt.DragonMoney, pdt.RacePoint);

                        // The team level-up panel is shown, and a notice with before and after
                        // values is appended after the param itself.
                        Cymevel.Mercenary2.UI.Utils.LJUIUtils.Instance.ShowPanel(UI.LJUIGlobal.IdUITeamLevelUp, true, true);
                        OPTeamLevelUpNotice noticeParam = new OPTeamLevelUpNotice();
                        noticeParam.LevelBefor = oldLevel;
                        // ChickenBefor and ChickenAfter both read CurStrength, which this branch
                        // does not change.
                        noticeParam.ChickenBefor = pdt.CurStrength;
                        noticeParam.ChickenLimitBefor = oldMaxChicken;
                        noticeParam.QiangHuaLimitBefor = oldMaxQiangHua;
                        noticeParam.HeroLevelLimitBefor = oldMaxHeroLevel;
                        noticeParam.LevelAfter = pdt.Level;
                        noticeParam.ChickenAfter = pdt.CurStrength;
                        noticeParam.ChickenLimitAfter = pdt.MaxStrength;
                        noticeParam.QiangHuaLimitAfter = pdt.MaxHeroLevel;
                        noticeParam.HeroLevelLimitAfter = pdt.MaxHeroLevel;
                        changeParams.Add ( noticeParam );

                        OPHeroLevelUpRes HeroLeveUpNotice = new OPHeroLevelUpRes();
                        HeroLeveUpNotice.LevelUp = curLevel;
                        // An OPHeroLevelUpRes carrying the new level is sent as a
                        // set-change-result message to data id 184.
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new Cymevel.Mercenary2.Message.ProtectedData.LJMsgDtOpSetChangeResult(184, new LJDtOperationParam[] { HeroLeveUpNotice }));
                    }
                    //调用指引
                    OnCheckLevelGuide((byte)oldLevel, (byte)curLevel);
                }

                if (param is OPCharRenameRes)
                {
                    OPCharRenameRes p = param as OPCharRenameRes;

                    // The name is taken from the reply rather than the request, so the stored name
                    // matches what the server accepted.
                    pdt.Name = p.Res.NewName;

                    changeParams.Add(param);
                }

                if (param is OPCharChangePhotoRes)
                {
                    OPCharChangePhotoRes p = param as OPCharChangePhotoRes;

                    pdt.HeadIconResId = p.Res.NewIconId;

                    changeParams.Add(param);
                }

                if (param is OPSignRes)
                {
                    OPSignRes p = param as OPSignRes;

                    // The sign fields are replaced from the reply and CheckSignPoint reruns so
                    // HeroCanSign reflects the new sign.
                    pdt.SigninDouble = p.Res.SigninDouble;
                    pdt.SigninTimes = p.Res.SigninTimes;
                    pdt.LastSigninTime = p.Res.LastSigninTime;
                    CheckSignPoint ( pdt );
                    changeParams.Add(param);
                }

                if (param is OPExchangeMoneyRes)
                {
                    OPExchangeMoneyRes p = param as OPExchangeMoneyRes;

                    // Each exchange record with a matching type takes the new count and time. A
                    // type not already in the list is not added.
                    foreach (LJDtPlayerMe.LJExchangeItem item in pdt.exchangeItems)
                    {
                        if (p.Res.type == item.Type)
                        {
                            item.ExchangeTimes = p.Res.ExchangeTimes;
                            item.LastExchangeTime = p.Res.LastExchangeTime;
                        }
                    }
                    changeParams.Add(param);
                }

                if (param is OPRefreshTimeChangeNotice)
                {
                    OPRefreshTimeChangeNotice p = param as OPRefreshTimeChangeNotice;

                    // Only the stored RefreshTime changes here; the sign notice is recomputed on
                    // the next CheckSignPoint call.
                    pdt.RefreshTime = p.RefreshTime;
                    changeParams.Add(param);
                }

                // Quit and disband clear membership the same way; neither adds the param, so
                // listeners get an empty list for these.
                if (param is OPAllianceQuitRes)
                {
                    pdt.AllianceId = 0;
                    pdt.AllianceName = string.Empty;
                }

                if (param is OPAllianceDisbandRes)
                {
                    pdt.AllianceId = 0;
                    pdt.AllianceName = string.Empty;
                }

                // Join and create take both the id and the name from the reply.
                if (param is OPAllianceJoinRes)
                {
                    OPAllianceJoinRes p = param as OPAllianceJoinRes;
                    pdt.AllianceId = p.AllianceId;
                    pdt.AllianceName = p.AllianceName;
                }

                if (param is OPAllianceCreateRes)
                {
                    OPAllianceCreateRes p = param as OPAllianceCreateRes;
                    pdt.AllianceId = p.AllianceId;
                    pdt.AllianceName = p.AllianceName;
                }
                if (param is OPVipChange)
                {
                    OPVipChange p = (OPVipChange)param;

                    // The old VIP level is kept as a byte so OnCheckVipGuide can compare it after
                    // the update.
                    byte oldVipLevel = (byte)pdt.VipLevel;
                    pdt.VipLevel = (LJVipRankEnum)(byte)p.Res.CharVipChange.VipRank;
                    pdt.VipExp = p.Res.CharVipChange.VipTotalExp;
                    // Only the current limits are refreshed here; the maximums set at login stay
                    // as they are.
                    if (p.Res.VipLimit != null)
                    {
                        pdt.EnergyBuyLimimt = p.Res.VipLimit.PhysicalBuy;
                        pdt.SkillBuyLimimt = p.Res.VipLimit.SkillBuyLimit;
                        pdt.MapResetLimimt = p.Res.VipLimit.ResetElite;
                    }

                    // VIP level feeds the double-sign test, so the sign notice is rechecked after
                    // the change.
                    CheckSignPoint(pdt);

                    OnCheckVipGuide(oldVipLevel, (byte)pdt.VipLevel);

                    // When the shop function is open, a refreshing mall query is sent with no
                    // callback.
                    if (LJHelperCheckOpen.Instance.CheckIsOpen(LJFunTypeEnum.Shop, false))
                    {
                        LJDtShop.QPMallInfo queryMall = new LJDtShop.QPMallInfo();
                        queryMall.Refresh = true;
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtShop, null, queryMall ) );
                    }
                    
                    changeParams.Add(param);
                }

                // Strength and stamina results replace the stored value with the server's.
                if (param is OPChangeStrengthRes)
                {
                    OPChangeStrengthRes p = param as OPChangeStrengthRes;
                    pdt.CurStrength = p.TheStrength;
                    changeParams.Add(param);
                }

                if (param is OPChangeStaminaPointRes)
                {
                    OPChangeStaminaPointRes p = param as OPChangeStaminaPointRes;
                    pdt.StaminaPoint = p.StaminaPoint;
                    changeParams.Add(param);
                }

                // From here the remaining branches form one else-if chain, so a param that is
                // OPOnlineOperateUpdateRes is not tested against them.
                if (param is OPOnlineOperateUpdateRes)
                {
                    OPOnlineOperateUpdateRes op = param as OPOnlineOperateUpdateRes;
                    for (int i = 0; i < op.updatedOperates.Count; i++)
                    {
                        pdt.UpdateOnlineOperate(op.updatedOperates[i]);
                    }
                    changeParams.Add(param);
                }

                else if ( param is OPCityBoxNumRes )
                {
                    // The count is replaced with the server's value and the param is reported.
                    pdt.cityBoxNum = ( ( OPCityBoxNumRes ) param ).cityBoxNum;
                    changeParams.Add ( param );
                }

                else if ( param is OPGetCityBoxInfoRes )
                {
                    // The count is lowered once here, when the server confirms the request.
                    pdt.cityBoxNum -= 1;
                    changeParams.Add ( param );
                }

                else if (param is OPDrawGiftRes)
                {
                    changeParams.Add(param);
                }
                else if (param is OPNewFriendRes)
                { 
                    changeParams.Add ( param ); 
                }

                else if ( param is OPChangeMonthCardRes )
                {
                    // Month card changes update the field but are not added to the list.
                    OPChangeMonthCardRes p = ( OPChangeMonthCardRes ) param;
                    pdt.MonthCards = p.MonthCard;
                }
                else if ( param is OPChangeBigMonthCardRes )
                {
                    OPChangeBigMonthCardRes p = ( OPChangeBigMonthCardRes ) param;
                    pdt.MonthBigCards = p.BigMonthCard;
                }
                else if (param is OPMaintenanceRes)
                {
                    OPMaintenanceRes p = (OPMaintenanceRes)param;
                    pdt.maintenanceTime = p.Res.MaintenanceTime;
                    changeParams.Add(param);
                }
                else if (param is OPSigninTimesChange)
                {
                    OPSigninTimesChange p = (OPSigninTimesChange)param;
                    pdt.SigninTimes = p.SigninTimes;
                    changeParams.Add(param);
                }
                else if (param is OPExclusiveMaterialDetail)
                {
                    // Materials already present take only the new Number; keys not yet present
                    // store the incoming object itself.
                    OPExclusiveMaterialDetail p = (OPExclusiveMaterialDetail)param;

                    foreach (var pItem in p.MaterialDetail)
                    {
                        if (pdt.MaterialDetails.ContainsKey(pItem.Key))
                        {
                            pdt.MaterialDetails[pItem.Key].Number = pItem.Value.Number;
                        }
                        else
                        {
                            pdt.MaterialDetails[pItem.Key] = pItem.Value;
                        }
                    }

                    changeParams.Add(param);
                }

                else if ( param is OPUpdateDefendEndTime )
                {
                    OPUpdateDefendEndTime p = ( OPUpdateDefendEndTime ) param;
                    pdt.DefendEndTime = p.DefendEndTime;
                    changeParams.Add ( param );
                }

                else if ( param is OPOperatingActivity )
                {
                    // Level activity data is stored without adding the param to the reported list.
                    OPOperatingActivity op = ( OPOperatingActivity ) param;
                    pdt.LevelOperatingActivity = op.LevelOperatingActivity;
                }

                else if ( param is OPOperatingActivityReward )
                {
                    OPOperatingActivityReward op = ( OPOperatingActivityReward ) param;
                    pdt.LevelOperatingActivityReward = op.LevelOperatingActivityReward;
                    changeParams.Add ( param );
                }

                else if ( param is OPAllianceInfoChangeRes )
                {
                    // Only the alliance id changes; the stored alliance name is left as it was.
                    OPAllianceInfoChangeRes p = ( OPAllianceInfoChangeRes ) param;
                    pdt.AllianceId = p.AllianceId;
                    changeParams.Add ( param );
                }

                // Reported even when empty, for example after OPAllianceQuitRes or a type with no
                // branch.
                OnSetChangeResult(changeParams);

            }
        }


        /// <summary>
        /// Keeps the hero dictionary. Each change result replaces the affected hero with a new
        /// LJPDtHero built from the old hero's ToHeroInfo plus the changed fields, queues a notice
        /// in the list for that kind of change, and calls Prepare. OnHeroChangePrepared waits until
        /// every hero is prepared, then refreshes the equip and summon notices and sends each
        /// queued list.
        /// </summary>
        protected class PartHero : LJData.Part
        {
            /// <summary>
            /// Pending notice lists, one per kind of change. Each is filled in SetChangeResultImp,
            /// sent by OnHeroChangePrepared once every hero is prepared, and reset to null there,
            /// so a null list has nothing waiting.
            /// </summary>
            protected List<LJDtOperationParam> changeExclusiveParams = null;
            protected List<LJDtOperationParam> changeStarParams = null;
            protected List<LJDtOperationParam> changeQualityParams = null;
            protected List<LJDtOperationParam> changeEquipParams = null;
            protected List<LJDtOperationParam> equipStrengthenParams = null;
            protected List<LJDtOperationParam> skillLevelUpParams = null;
            protected List<LJDtOperationParam> callHeroParams = null;
            protected List<LJDtOperationParam> skillPointChangeParams = null;
            protected List<LJDtOperationParam> expChangeParams = null;
            protected List<LJDtOperationParam> equipShortcutParams = null;
            protected List<LJDtOperationParam> heroContactParams = null;

            public PartHero(LJData data)
                : base(data)
            {

            }

            #region query
            /// <summary>
            /// Ignores params that are not QPHero; otherwise sends the hero-info request with no
            /// fields set.
            /// </summary>
            protected override void QueryImp(LJDtQueryParam param)
            {
                QPHero p = param as QPHero;
                if (p == null)
                {
                    return;
                }

                Cymevel.Mercenary2.Data.Net.LJNetReqHeroInfo msg = new Cymevel.Mercenary2.Data.Net.LJNetReqHeroInfo ();
                LJPDtPlayerMe d = ( LJPDtPlayerMe ) data;
                d.netMgr.SendRequest ( msg );
            }

            /// <summary>
            /// Rebuilds the hero dictionary from OPHeroRes. All heroes are inserted unprepared
            /// before any Prepare call, so OnHeroPrepared cannot find a fully prepared set until
            /// the last one finishes. An empty or missing list reports at once. A null reply or Res
            /// returns without reporting.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                OPHeroRes p = param as OPHeroRes;

                if (p == null || p.Res == null)
                {
                    return;
                }
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                // heros is replaced before the empty check, so even an empty reply clears the
                // previous heroes.
                pdt.heros = new Dictionary<ushort, LJPDtHero>();

                if (p.Res.HeroInfos == null || p.Res.HeroInfos.Count < 1)
                {
                    OnSetQueryResult();
                    return;
                }

                Dictionary<int, LJHeroInfo> heroInfos = new Dictionary<int, LJHeroInfo>();
                for (int i = 0, n = p.Res.HeroInfos.Count; i < n; ++i)
                {
                    LJHeroInfo heroInfo = p.Res.HeroInfos[i];
                    heroInfos[heroInfo.HeroId] = heroInfo;
                    pdt.heros[(ushort)heroInfo.HeroId] = new LJPDtHero();
                }

                foreach (var item in pdt.heros)
                {
                    // heroInfos is indexed with the dictionary key, which works because both
                    // dictionaries were filled from the same hero ids in the loop above.
                    item.Value.Prepare ( heroInfos[item.Key], OnHeroPrepared );
                }
            }

            /// <summary>
            /// Runs after each hero's Prepare. It returns while any hero is unprepared; once all
            /// are ready it reports the query, recomputes the equip notice and gives the hero list
            /// to the summon UI data.
            /// </summary>
            protected void OnHeroPrepared()
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                foreach (var item in pdt.heros)
                {
                    if (!item.Value.Prepared)
                    {
                        return;
                    }
                }

                OnSetQueryResult();
                CheckEquipNotice();

                Cymevel.Mercenary2.UI.Data.LJUIDataHeroList.Instance.SummonRefresHeros = pdt.Heros;
            }
            #endregion

            /// <summary>
            /// Maps each hero request to its net message. The branches are separate ifs with no
            /// early return, and types with no branch send nothing. Skill level-up, summon, skill
            /// point purchase and star-piece evolution set an analytics reason first, so the
            /// currency update that follows is labelled.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
                if (param == null)
                {
                    return;
                }

                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                if (param is OPHeroImproveStar)
                {
                    OPHeroImproveStar p = param as OPHeroImproveStar;
                    Cymevel.Mercenary2.Data.Net.LJNetReqHeroImproveStar sRequest = new Cymevel.Mercenary2.Data.Net.LJNetReqHeroImproveStar();
                    sRequest.HeroId = p.HeroId;
                    pdt.netMgr.SendRequest(sRequest);
                }

                if (param is OPHeroImproveQuality)
                {
                    OPHeroImproveQuality p = param as OPHeroImproveQuality;
                    Cymevel.Mercenary2.Data.Net.LJNetReqHeroImproveQuality sRequest = new Cymevel.Mercenary2.Data.Net.LJNetReqHeroImproveQuality();
                    sRequest.HeroId = p.HeroId;
                    pdt.netMgr.SendRequest(sRequest);
                }

                if (param is OPPutOnEquip)
                {
                    OPPutOnEquip p = param as OPPutOnEquip;
                    Cymevel.Mercenary2.Data.Net.LJNetReqPutOnEquip sRequest = new Cymevel.Mercenary2.Data.Net.LJNetReqPutOnEquip ();
                    sRequest.HeroId = p.HeroId;
                    sRequest.EquipPos = ( Cymevel.MercenarySoldier2.Protocols.LJEquipmentPositionEnum ) p.Pos;
                    sRequest.ItemId = p.EquipId;
                    pdt.netMgr.SendRequest ( sRequest );
                }

                if (param is OPEquipStrength)
                {
                    OPEquipStrength p = (OPEquipStrength)param;
                    Cymevel.Mercenary2.Data.Net.LJNetReqStrengthEqiup sRequest = new Cymevel.Mercenary2.Data.Net.LJNetReqStrengthEqiup();
                    sRequest.HeroId = p.HeroId;
                    byte EquipPos = (byte)p.Pos;
                    sRequest.EquipPos = (Cymevel.MercenarySoldier2.Protocols.LJEquipmentPositionEnum)EquipPos;
                    sRequest.EnhanceStuff = p.EnhanceStuff;
                    pdt.netMgr.SendRequest(sRequest);
                }

                if (param is OPSkillLevelUp)
                {
                    // The gold reason is set before the request; the OpMoney branch in PartBase
                    // clears it after the next money change unless it is "- campaign".
                    UpsightSDK.Instance.lastGoldChangeType = "- skill upgrade";
                    OPSkillLevelUp p = (OPSkillLevelUp)param;
                    Cymevel.Mercenary2.Data.Net.LJNetReqSkillLevelUp sRequest = new Cymevel.Mercenary2.Data.Net.LJNetReqSkillLevelUp ();
                    sRequest.HeroId = p.HeroId;
                    sRequest.SkillType = p.SkillType;
                    pdt.netMgr.SendRequest(sRequest);
                }

                if (param is OPCallHero)
                {
                    UpsightSDK.Instance.lastGoldChangeType = "- summon hero";
                    OPCallHero p = (OPCallHero)param;
                    Cymevel.Mercenary2.Data.Net.LJNetReqCallHero sRequest = new Cymevel.Mercenary2.Data.Net.LJNetReqCallHero ();
                    sRequest.HeroId = p.HeroId;
                    pdt.netMgr.SendRequest(sRequest);
                }

                if (param is OPBuySkillPoint)
                {
                    UpsightSDK.Instance.lastDiaChangeType = "- skill points";
                    Cymevel.Mercenary2.Data.Net.LJNetReqBuySkillPoint sRequest = new Cymevel.Mercenary2.Data.Net.LJNetReqBuySkillPoint ();
                    pdt.netMgr.SendRequest(sRequest);
                }

                if (param is OPEquipShortCut)
                {
                    OPEquipShortCut p = (OPEquipShortCut)param;
                    Cymevel.Mercenary2.Data.Net.LJNetReqEquipShortCut sRequest = new Cymevel.Mercenary2.Data.Net.LJNetReqEquipShortCut ();
                    sRequest.HeroId = p.HeroId;
                    pdt.netMgr.SendRequest(sRequest);
                }

                if (param is OPHeroImproveStarPiece)
                {
                    UpsightSDK.Instance.lastGoldChangeType = "- evolve hero";
                    OPHeroImproveStarPiece p = param as OPHeroImproveStarPiece;
                    Cymevel.Mercenary2.Data.Net.LJNetReqHeroImproveStarPiece sRequest = new Cymevel.Mercenary2.Data.Net.LJNetReqHeroImproveStarPiece();
                    sRequest.HeroId = p.HeroId;
                    pdt.netMgr.SendRequest(sRequest);
                }

                if (param is OPExclusiveUpStar)
                {
                    OPExclusiveUpStar p = param as OPExclusiveUpStar;
                    Cymevel.Mercenary2.Data.Net.LJNetReqLJExclusiveUpStar sRequest = new Cymevel.Mercenary2.Data.Net.LJNetReqLJExclusiveUpStar();
                    sRequest.HeroConfigId = p.HeroID;
                    pdt.netMgr.SendRequest(sRequest);
                }
                if (param is OPExclusiveImprove)
                {
                    OPExclusiveImprove p = param as OPExclusiveImprove;
                    Cymevel.Mercenary2.Data.Net.LJNetReqLJExclusiveImprove sRequest = new Cymevel.Mercenary2.Data.Net.LJNetReqLJExclusiveImprove();
                    sRequest.HeroConfigId = p.HeroID;
                    pdt.netMgr.SendRequest(sRequest);
                }
                if (param is OPHeroContactActive)
                {
                    OPHeroContactActive p = param as OPHeroContactActive;
                    Cymevel.Mercenary2.Data.Net.LJNetReqActiveHeroContact sRequest = new Cymevel.Mercenary2.Data.Net.LJNetReqActiveHeroContact();
                    sRequest.HeroId = p.heroId;
                    sRequest.ContactId = p.ContactId;
                    pdt.netMgr.SendRequest(sRequest);
                }

            }

            /// <summary>
            /// Reset to false at the start of every SetChangeResultImp call and set true by the
            /// summon branches. OnHeroChangePrepared reads it to start the gain-hero panel and fire
            /// the hero-add guide event; OnGainNewHeroCb clears it when the queue empties.
            /// </summary>
            private bool IsGainNewHero
            {
                get;
                set;
            }

            /// <summary>
            /// Queue of hero ids waiting for the gain-hero panel. OnGainNewHeroCb shows the first
            /// id and removes it.
            /// </summary>
            private List<int> GainHeroList
            {
                get;
                set;
            }

            /// <summary>
            /// Applies hero results. A hero missing from the dictionary ends the method early. The
            /// dictionary entry is replaced before Prepare, so OnHeroChangePrepared, which scans
            /// every hero, waits for the rebuilt one. The queued notice therefore goes out only
            /// after that hero is ready.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                if (param == null)
                {
                    return;
                }

                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                // Cleared for every result; only the summon and hero-change branches set it again.
                IsGainNewHero = false;
                if (param is OPHeroImproveStarRes)
                {
                    OPHeroImproveStarRes p = param as OPHeroImproveStarRes;

                    LJPDtHero oldHero = null;
                    // Reply hero ids are cast to ushort to match the dictionary keys.
                    if (!pdt.heros.TryGetValue((ushort)p.Res.HeroId, out oldHero))
                    {
                        return;
                    }
                    LJPDtHero newHero = new LJPDtHero();
                    // The entry now holds the new, unprepared hero; the old object is kept for
                    // ToHeroInfo and for the notice's OldHero.
                    pdt.heros[oldHero.Id] = newHero;

                    LJHeroInfo info = oldHero.ToHeroInfo();
                    // Only the star changes; every other field comes from the old hero's info.
                    info.Star = p.Res.Star;

                    OPHeroImproveStarNotice notice = new OPHeroImproveStarNotice();
                    notice.OldHero = oldHero;
                    notice.NewHero = newHero;
                    changeStarParams = new List<LJDtOperationParam>();
                    changeStarParams.Add(notice);
                    newHero.Prepare(info, OnHeroChangePrepared);
                    // The guide event fires right away, before the new hero has finished
                    // preparing.
                    Singleton<Cymevel.Mercenary2.Logic.Guide.LJGuideEventManager>.GetSingleton.OnHeroCanStar();
                }

                if (param is OPHeroImproveQualityRes)
                {
                    OPHeroImproveQualityRes p = param as OPHeroImproveQualityRes;

                    LJPDtHero oldHero = null;
                    if (!pdt.heros.TryGetValue((ushort)p.Res.HeroId, out oldHero))
                    {
                        return;
                    }

                    LJPDtHero newHero = new LJPDtHero();
                    pdt.heros[oldHero.Id] = newHero;

                    LJHeroInfo info = oldHero.ToHeroInfo();

                    info.Quality = p.Res.Quality;

                    // For a hero without exclusive equipment, the branch checks that function-open
                    // config 18 is open at the player's level and that the new quality reaches
                    // EffectQuality. The first ExclusiveEquipment entry with at least two ids then
                    // sets the old hero's equipment quality from its key and its exclusive id from
                    // the second id. The info passed to Prepare gets a new exclusive record of
                    // that kind at rank 0.
                    if (oldHero.ExclusiveEquipID == 0)
                    {
                        LJDtFunctionOpenTab cfg = Cymevel.Mercenary2.UI.Utils.LJUIUtils.Instance.GetFunctionOpenCfg(18);
                        if (cfg != null && pdt.Level >= cfg.OpenLevel && (int)info.Quality >= Cymevel.Mercenary2.UI.Utils.LJUIUtils.Instance.GetGameMasterTab().EffectQuality)
                        {
                            foreach (var de in oldHero.Tab.ExclusiveEquipment)
                            {
                                if (de.Value != null && de.Value.Count > 1)
                                {
                                    oldHero.EquipmentQuality = (LJEquipmentEnum)de.Key;
                                    oldHero.ExclusiveEquipID = de.Value[1];
                                    info.ExclusiveInfo = new LJHeroExclusiveInfo();
                                    info.ExclusiveInfo.EquipEnum = (LJEquipmentEnum)de.Key;
                                    info.ExclusiveInfo.StrengthRank = 0;
                                    break;
                                }
                            }
                        }
                    }
                    // Analytics receive the hero id, the new quality as text and the player level.
                    UpsightSDK.Instance.HeroPromotion(p.Res.HeroId, info.Quality.ToString(), pdt.Level);

                    OPHeroImproveQualityNotice notice = new OPHeroImproveQualityNotice();
                    notice.OldHero = oldHero;
                    notice.NewHero = newHero;
                    // Equipment entries are removed from the info before Prepare, so the upgraded
                    // hero starts with no equipment.
                    info.EquipInfos.Clear();
                    changeQualityParams = new List<LJDtOperationParam>();
                    changeQualityParams.Add(notice);

                    newHero.Prepare(info, OnHeroChangePrepared);
                }

                if (param is OPPutOnEquipRes)
                {
                    OPPutOnEquipRes p = param as OPPutOnEquipRes;

                    LJPDtHero oldHero = null;
                    if (!pdt.heros.TryGetValue ( ( ushort ) p.HeroId, out oldHero ))
                    {
                        return;
                    }
                    LJDtEquipment newEquip = null;
                    if (!oldHero.Eqipments.TryGetValue ( p.Pos, out newEquip ))
                    {
                        return;
                    }
                    // Only a slot in the CanEquip state is changed; any other state leaves the
                    // hero as it is and queues nothing.
                    if (newEquip.EquipState == EquipStateEnum.CanEquip)
                    {
                        LJPDtHero newHero = new LJPDtHero();
                        // Star pieces, equipment quality, exclusive id and engrave level are
                        // copied onto the new hero directly, alongside the info given to Prepare.
                        newHero.StarPiece = oldHero.StarPiece;
                        newHero.EquipmentQuality = oldHero.EquipmentQuality;
                        newHero.ExclusiveEquipID = oldHero.ExclusiveEquipID;
                        newHero.EngraveLevel = oldHero.EngraveLevel;
                        pdt.heros[oldHero.Id] = newHero;

                        LJHeroInfo info = oldHero.ToHeroInfo();
                        LJHeroEquipInfo equiInfo = new LJHeroEquipInfo();
                        equiInfo.Config = p.EquipId;
                        equiInfo.Position = ( LJEquipmentPositionEnum ) p.Pos;
                        equiInfo.EnhanceExp = 0;
                        // Equip infos are keyed by the position number as a string, for example
                        // position 3 becomes "3"; the new equipment starts with zero enhance exp.
                        string pos = (byte)p.Pos + "";
                        info.EquipInfos[pos] = equiInfo;
                        OPPutOnEquipNotice notice = new OPPutOnEquipNotice();
                        notice.OldHero = oldHero;
                        notice.NewHero = newHero;
                        changeEquipParams = new List<LJDtOperationParam>();
                        changeEquipParams.Add(notice);
                        newHero.Prepare(info, OnHeroChangePrepared);
                        // The guide gets the new hero and the equipment object read from the old
                        // hero's slot.
                        Singleton<Cymevel.Mercenary2.Logic.Guide.LJGuideEventManager>.GetSingleton.OnEquips(newHero, newEquip);
                    }
                   
                }

                if (param is OPEquipStrengthRes)
                {
                    OPEquipStrengthRes p = param as OPEquipStrengthRes;

                    LJPDtHero oldHero = null;
                    if (!pdt.heros.TryGetValue((ushort)p.HeroId, out oldHero))
                    {
                        return;
                    }
                    LJDtEquipment newEquip = null;
                    if (!oldHero.Eqipments.TryGetValue(p.Pos, out newEquip))
                    {
                        return;
                    }

                    LJPDtHero newHero = new LJPDtHero();
                    pdt.heros[oldHero.Id] = newHero;

                    LJHeroInfo info = oldHero.ToHeroInfo();
                    string pos = (byte)p.Pos + "";
                    // Only the enhance exp of that slot changes; its config and position are
                    // carried over.
                    info.EquipInfos[pos].EnhanceExp = p.MagicExp;

                    OPEquipStrengthNotice notice = new OPEquipStrengthNotice();
                    notice.OldHero = oldHero;
                    notice.NewHero = newHero;
                    equipStrengthenParams = new List<LJDtOperationParam>();
                    equipStrengthenParams.Add(notice);
                    newHero.Prepare(info, OnHeroChangePrepared);
                }

                if (param is OPSkillLevelUpRes)
                {
                    Cymevel.Mercenary2.TalkingDataShareSdk.LJTalkingDataShareSdkScript.Instance.SetLevel(pdt.Level);            
                    OPSkillLevelUpRes p = param as OPSkillLevelUpRes;

                    LJPDtHero oldHero = null;
                    if (!pdt.heros.TryGetValue((ushort)p.HeroId, out oldHero))
                    {
                        return;
                    }

                    LJPDtHero newHero = new LJPDtHero();
                    pdt.heros[oldHero.Id] = newHero;

                    LJHeroInfo info = oldHero.ToHeroInfo();
                    // Skill infos are keyed by skill type as a string. The skill's level and
                    // config id come from the reply, and so do the player's shared skill point
                    // count and recovery time.
                    string key = (byte)p.SkillType + "";
                    info.SkillInfos[key].Level = p.SkillLevel;
                    info.SkillInfos[key].ConfigId = p.SkillId;
                    UpsightSDK.Instance.SkillLevelUp(info.SkillInfos[key].ConfigId, p.SkillLevel, pdt.Level);
                    pdt.SkillPoint = p.SkillPoint;
                    pdt.SkillPointRecoveryTime = p.RecoveryTime;

                    OPSkillLevelUpNotice notice = new OPSkillLevelUpNotice();
                    notice.OldHero = oldHero;
                    notice.NewHero = newHero;
                    skillLevelUpParams = new List<LJDtOperationParam>();
                    skillLevelUpParams.Add(notice);
                    newHero.Prepare(info, OnHeroChangePrepared);
                }

                // A summon result resets the gain-hero UI data, adds the hero under its id and
                // queues it for the panel. If the id is already in the dictionary, the branch
                // returns before anything is added.
                if (param is OPCallHeroRes)
                {
                    IsGainNewHero = true;
                    // These UI flags mark the gain as a new hero, not a fragment conversion or a
                    // box reward.
                    Cymevel.Mercenary2.UI.Data.LJUIDataGainNewHero.Instance.IsChangeToHeroFrag = false;
                    Cymevel.Mercenary2.UI.Data.LJUIDataGainNewHero.Instance.IsFromBox = false;
                    Cymevel.Mercenary2.UI.Data.LJUIDataGainNewHero.Instance.ChangeFragHeroIds = null;
                    GainHeroList = new List<int>();
                    OPCallHeroRes p = (OPCallHeroRes)param;
                    LJHeroInfo heroInfo = p.Hero;

                    LJPDtHero oldHero = null;
                    if (pdt.heros.TryGetValue((ushort)heroInfo.HeroId, out oldHero))
                    {
                        return;
                    }
                    UpsightSDK.Instance.HeroSummons(heroInfo.HeroId, (int)heroInfo.Star, pdt.Level);

                    LJPDtHero newHero = new LJPDtHero();
                    // Add rather than the indexer: the TryGetValue check above has just shown the
                    // key is absent.
                    pdt.heros.Add((ushort)heroInfo.HeroId, newHero);
                    GainHeroList.Add(heroInfo.HeroId);

                    callHeroParams = new List<LJDtOperationParam>();
                    callHeroParams.Add(new OPCallHeroNotice());
                    newHero.Prepare(heroInfo, OnHeroChangePrepared);
                }

                // A batch of new heroes. Every hero not yet owned is added, queued for the panel
                // and prepared. callHeroParams is recreated for each one, so a single
                // OPCallHeroNotice is queued however many heroes arrive.
                if (param is OPHeroChangeNotice)
                {
                    IsGainNewHero = true;
                    Cymevel.Mercenary2.UI.Data.LJUIDataGainNewHero.Instance.IsChangeToHeroFrag = false;
                    Cymevel.Mercenary2.UI.Data.LJUIDataGainNewHero.Instance.IsFromBox = false;
                    Cymevel.Mercenary2.UI.Data.LJUIDataGainNewHero.Instance.ChangeFragHeroIds = null;
                    GainHeroList = new List<int>();
                    OPHeroChangeNotice p = (OPHeroChangeNotice)param;

                    foreach (var item in p.Res)
                    {
                        LJHeroInfo heroInfo = item.Value;

                        LJPDtHero oldHero = null;
                        if (pdt.heros.TryGetValue((ushort)heroInfo.HeroId, out oldHero))
                        {
                            // A hero already owned is skipped; later heroes in the same notice
                            // are still added.
                            continue;
                        }

                        UpsightSDK.Instance.HeroSummons(heroInfo.HeroId, (int)heroInfo.Star, pdt.Level);
                        LJPDtHero newHero = new LJPDtHero();
                        pdt.heros.Add((ushort)heroInfo.HeroId, newHero);
                        GainHeroList.Add(heroInfo.HeroId);

                        callHeroParams = new List<LJDtOperationParam>();
                        callHeroParams.Add(new OPCallHeroNotice());
                        newHero.Prepare(heroInfo, OnHeroChangePrepared);
                        // The dictionary size right after an add picks out the fourth and fifth
                        // heroes gained, whose ids go to the hero list UI data.
                        if (pdt.heros.Count == 4)
                        {
                            Cymevel.Mercenary2.UI.Data.LJUIDataHeroList.Instance.mFourthIndex = heroInfo.HeroId;
                        }
                        if (pdt.heros.Count == 5)
                        {
                            Cymevel.Mercenary2.UI.Data.LJUIDataHeroList.Instance.mFifthIndex = heroInfo.HeroId;
                        }
                    }
                    // OnHeroAdd fires here once per notice, and OnHeroChangePrepared fires it
                    // again while IsGainNewHero is true.
                    Singleton<Cymevel.Mercenary2.Logic.Guide.LJGuideEventManager>.GetSingleton.OnHeroAdd();
                }

                // Each listed hero is rebuilt with the reply's exp, level and star pieces, and
                // analytics get a level-up event when the level differs. A hero missing from the
                // dictionary ends the whole method, so later heroes and the queued param are
                // skipped.
                if (param is OPHeroExpChangeRes)
                {
                    OPHeroExpChangeRes p = param as OPHeroExpChangeRes;

                    foreach (var item in p.HeroInfos)
                    {
                        LJPDtHero oldHero = null;
                        if (!pdt.heros.TryGetValue((ushort)item.Value.HeroId, out oldHero))
                        {
                            return;
                        }

                        if (oldHero.Level != item.Value.Level)
                        {
                            UpsightSDK.Instance.HeroLevelUp(item.Value.HeroId, item.Value.Level, pdt.Level);
                        }
                        LJPDtHero newHero = new LJPDtHero();
                        newHero.StarPiece = oldHero.StarPiece;
                        newHero.EquipmentQuality = oldHero.EquipmentQuality;
                        newHero.ExclusiveEquipID = oldHero.ExclusiveEquipID;
                        newHero.EngraveLevel = oldHero.EngraveLevel;
                        pdt.heros[oldHero.Id] = newHero;
                        LJHeroInfo heroInfo = oldHero.ToHeroInfo();
                        heroInfo.Exp = item.Value.Exp;
                        heroInfo.Level = item.Value.Level;
                        heroInfo.StarPiece = item.Value.StarPiece;
                        newHero.Prepare(heroInfo, OnHeroChangePrepared);
                    }
                    // The param itself is queued, and OnHeroChangePrepared is called directly. It
                    // sends at once if every hero is already prepared; otherwise the last Prepare
                    // callback sends it.
                    expChangeParams = new List<LJDtOperationParam>();
                    expChangeParams.Add(param);
                    OnHeroChangePrepared();
                }

                // A skill point purchase rebuilds no hero, so the direct OnHeroChangePrepared call
                // is what sends the queued param, unless some hero is still being prepared.
                if (param is OPBuySkillPointRes)
                {
                    OPBuySkillPointRes p = param as OPBuySkillPointRes;
                    if (p == null || p.Res == null)
                    {
                        return;
                    }

                    pdt.SkillPoint = (byte)p.Res.SkillPoint;
                    pdt.SkillPointRecoveryTime = p.Res.SkillPointRecoveryTime;
                    pdt.BuySkillPointTimes = p.Res.BuySkillPointTimes;
                    skillPointChangeParams = new List<LJDtOperationParam>();
                    skillPointChangeParams.Add(param);
                    OnHeroChangePrepared();
                    return;
                }

                if (param is OPEquipShortCutRes)
                {
                    OPEquipShortCutRes p = param as OPEquipShortCutRes;
                    LJPDtHero oldHero = null;
                    if (!pdt.heros.TryGetValue((ushort)p.res.HeroId,out oldHero))
                    {
                        return;
                    }

                    LJPDtHero newHero = new LJPDtHero();
                    pdt.heros[oldHero.Id] = newHero;

                    LJHeroInfo info = oldHero.ToHeroInfo();

                    // AddEquipments maps position strings to equipment config ids; byte.Parse
                    // below throws on a key that is not a number from 0 to 255.
                    Dictionary<string, int> Dic = p.res.AddEquipments;

                    foreach (var item in Dic)
                    {
                        byte pos = byte.Parse(item.Key);
                        EquipPosEnum realPos = (EquipPosEnum)pos;
                        LJDtEquipment equipment = null;
                        // A position unknown to the old hero is skipped; the rest are still
                        // applied and the notice is queued.
                        if(!oldHero.Eqipments.TryGetValue(realPos,out equipment)) 
                        {
                            continue;
                        }

                        // Slots in the Equiped or NoEquip state are left unchanged; only other
                        // states take the new equipment config with zero enhance exp.
                        if(equipment.EquipState != EquipStateEnum.Equiped && equipment.EquipState != EquipStateEnum.NoEquip)
                        {
                            LJHeroEquipInfo equiInfo = new LJHeroEquipInfo();
                            equiInfo.Config = item.Value;
                            equiInfo.Position = (LJEquipmentPositionEnum)realPos;
                            equiInfo.EnhanceExp = 0;
                            info.EquipInfos[item.Key] = equiInfo;
                        }
                    }

                    OPEquipShortCutNotice notice = new OPEquipShortCutNotice();
                    notice.OldHero = oldHero;
                    notice.NewHero = newHero;
                    equipShortcutParams = new List<LJDtOperationParam>();
                    equipShortcutParams.Add(notice);

                    newHero.Prepare(info,OnHeroChangePrepared);

                    // The guide shortcut event fires before the rebuilt hero is prepared.
                    Singleton<Cymevel.Mercenary2.Logic.Guide.LJGuideEventManager>.GetSingleton.OnShortCut();
                    return;
                }
                // Heroes turned into fragments. GainHeroList now refers to the param's own id
                // list, and OnGainNewHeroCb removes entries from it, so the UI receives a separate
                // copy for its converted-id list. The panel sequence starts at once unless the
                // box-get panel is showing.
                if (param is OPHeroToFrag)
                {
                    Cymevel.Mercenary2.UI.Data.LJUIDataGainNewHero.Instance.IsChangeToHeroFrag = true;
                    Cymevel.Mercenary2.UI.Data.LJUIDataGainNewHero.Instance.IsFromBox = false;
                    OPHeroToFrag p = (OPHeroToFrag)param;
                    GainHeroList = p.HeroIds;
                    Cymevel.Mercenary2.UI.Data.LJUIDataGainNewHero.Instance.ChangeFragHeroIds = new List<int>(GainHeroList.ToArray());
                    if (!Cymevel.Mercenary2.UI.Manager.LJUIManager.IsPanelShow(UI.LJUIGlobal.IdUIBoxGet))
                    {
                        OnGainNewHeroCb(null);
                    }
                   
                    return;
                }
                if(param is OPSkillPointUpNotice){
                    skillPointChangeParams = new List<LJDtOperationParam>();
                    OPSkillPointUpNotice p = param as OPSkillPointUpNotice;
                    // The skill point count is set from the notice; no hero is rebuilt, so the
                    // direct OnHeroChangePrepared call sends the list.
                    pdt.SkillPoint = p.NowSkillPoint;
                    skillPointChangeParams.Add(param);
                    OnHeroChangePrepared();
                }

                if (param is OPHeroImproveStarPieceRes)
                {
                    OPHeroImproveStarPieceRes p = param as OPHeroImproveStarPieceRes;

                    LJPDtHero oldHero = null;
                    if (!pdt.heros.TryGetValue((ushort)p.Res.HeroId, out oldHero))
                    {
                        return;
                    }

                    LJPDtHero newHero = new LJPDtHero();
                    pdt.heros[oldHero.Id] = newHero;

                    LJHeroInfo info = oldHero.ToHeroInfo();

                    // Star pieces and star both come from the reply, and the notice shares
                    // changeStarParams with the plain star upgrade.
                    info.StarPiece = p.Res.StarPiece;
                    info.Star = p.Res.Star;
                    UpsightSDK.Instance.HeroEvolution(p.Res.HeroId, (int)p.Res.Star, pdt.Level);

                    OPHeroImproveStarPieceNotice notice = new OPHeroImproveStarPieceNotice();
                    notice.OldHero = oldHero;
                    notice.NewHero = newHero;
                    changeStarParams = new List<LJDtOperationParam>();
                    changeStarParams.Add(notice);
                    newHero.Prepare(info, OnHeroChangePrepared);
                }
                if (param is OPExclusiveUpStarRes)
                {
                    OPExclusiveUpStarRes p = param as OPExclusiveUpStarRes;
                    LJPDtHero oldHero = null;
                    if (!pdt.heros.TryGetValue((ushort)p.Res.HeroConfigId, out oldHero))
                    {
                        return;
                    }

                    LJPDtHero newHero = new LJPDtHero();
                    pdt.heros[oldHero.Id] = newHero;

                    LJHeroInfo info = oldHero.ToHeroInfo();
                    // The old hero's info must already carry an ExclusiveInfo, since only its
                    // strength rank is set; the notice carries the hero id and new rank instead of
                    // the old hero.
                    info.ExclusiveInfo.StrengthRank = p.Res.StrengthRank;
                    OPExclusiveUpStarNotice notice = new OPExclusiveUpStarNotice();
                    notice.HeroID = p.Res.HeroConfigId;
                    notice.StrengthRank = p.Res.StrengthRank;
                    notice.NewHero = newHero;

                    changeExclusiveParams = new List<LJDtOperationParam>();
                    changeExclusiveParams.Add(notice);

                    newHero.Prepare(info, OnHeroChangePrepared);
                }
                // The exclusive equipment kind changes to the reply's value and its strength rank
                // goes back to 0.
                if (param is OPExclusiveImproveRes)
                {
                    OPExclusiveImproveRes p = param as OPExclusiveImproveRes;
                    LJPDtHero oldHero = null;
                    if (!pdt.heros.TryGetValue((ushort)p.Res.HeroConfigId, out oldHero))
                    {
                        return;
                    }

                    LJPDtHero newHero = new LJPDtHero();
                    pdt.heros[oldHero.Id] = newHero;

                    LJHeroInfo info = oldHero.ToHeroInfo();
                    info.ExclusiveInfo.EquipEnum = p.Res.EquipEnum;
                    info.ExclusiveInfo.StrengthRank = 0;
                    OPExclusiveImproveNotice notice = new OPExclusiveImproveNotice();
                    notice.HeroID = p.Res.HeroConfigId;
                    notice.EquipEnum = p.Res.EquipEnum;
                    notice.NewHero = newHero;

                    changeExclusiveParams = new List<LJDtOperationParam>();
                    changeExclusiveParams.Add(notice);

                    newHero.Prepare(info, OnHeroChangePrepared);
                }
                // When the team level equals exactly the open level of function-open config 18,
                // every hero is rebuilt. Heroes with no exclusive equipment and quality at least
                // EffectQuality get an exclusive record from the first ExclusiveEquipment entry
                // with two or more ids. No notice list is queued for this change.
                if (param is OPHeroLevelUpRes)
                {
                    OPHeroLevelUpRes p = param as OPHeroLevelUpRes;
                    LJDtFunctionOpenTab cfg = Cymevel.Mercenary2.UI.Utils.LJUIUtils.Instance.GetFunctionOpenCfg(18);
                    if (cfg != null && p.LevelUp == cfg.OpenLevel && pdt.heros !=null)
                    {
                        List<ushort> Ids = new List<ushort>();
                        Dictionary<ushort, int> exclusiveIds = new Dictionary<ushort, int>();
                        Dictionary<ushort, LJHeroInfo> infos = new Dictionary<ushort, LJHeroInfo>();
                        Dictionary<ushort, QualityEnum> Qualitys = new Dictionary<ushort, QualityEnum>();
                        Dictionary<ushort, LJDtHeroTab> tabs = new Dictionary<ushort, LJDtHeroTab>();
                        // Ids, exclusive ids, qualities and tabs are read first, because the next
                        // loop replaces every entry with a new hero whose fields are not yet
                        // filled.
                        foreach (var item in pdt.heros)
                        {
                            Ids.Add(item.Key);
                            exclusiveIds[item.Key] = item.Value.ExclusiveEquipID;
                            Qualitys[item.Key] = item.Value.Quality;
                            tabs[item.Key] = item.Value.Tab;
                        }
                        foreach (var key in Ids)
                        {
                            LJHeroInfo info = pdt.heros[key].ToHeroInfo();
                            infos[key] = info;
                            // Each hero's info is taken before its entry is replaced; the later
                            // loop prepares the new heroes from these infos.
                            pdt.heros[key] = new LJPDtHero();
                        }
                        foreach (var item in pdt.heros)
                        {
                            if (exclusiveIds[item.Key] == 0 && (byte)Qualitys[item.Key] >= Cymevel.Mercenary2.UI.Utils.LJUIUtils.Instance.GetGameMasterTab().EffectQuality)
                            {
                                foreach (var de in tabs[item.Key].ExclusiveEquipment)
                                {
                                    if (de.Value != null && de.Value.Count > 1)
                                    {
                                        infos[item.Key].ExclusiveInfo = new LJHeroExclusiveInfo();
                                        infos[item.Key].ExclusiveInfo.EquipEnum = (LJEquipmentEnum)de.Key;
                                        infos[item.Key].ExclusiveInfo.StrengthRank = 0;
                                        break;
                                    }
                                }
                            }
                            item.Value.Prepare(infos[item.Key], OnHeroChangePrepared);
                        }
                    }
                }
                else if (param is OPHeroContactActiveRes)
                {
                    // A contact activation rebuilds the hero with the reply's active contact list
                    // and queues the param itself.
                    OPHeroContactActiveRes p = param as OPHeroContactActiveRes;
                    LJPDtHero oldHero = null;
                    if (!pdt.heros.TryGetValue((ushort)p.heroId, out oldHero))
                    {
                        return;
                    }

                    LJPDtHero newHero = new LJPDtHero();
                    pdt.heros[oldHero.Id] = newHero;

                    LJHeroInfo info = oldHero.ToHeroInfo();
                    info.AlreadyActiveContacts = p.AlreadyActiveContacts;

                    heroContactParams = new List<LJDtOperationParam>();
                    heroContactParams.Add(param);
                    newHero.Prepare(info, OnHeroChangePrepared);
                }
            }

            /// <summary>
            /// Shows gained heroes one at a time. Each call with a non-empty queue subscribes
            /// itself to the panel's close callback, takes the first id, removes it and shows the
            /// gain panel. An empty queue unsubscribes and clears IsGainNewHero. With ids 7 and 9
            /// queued, the first call shows 7 and leaves 9 for the next call.
            /// </summary>
            private void OnGainNewHeroCb(object obj)
            {
                if (GainHeroList.Count > 0)
                {
                    Cymevel.Mercenary2.UI.Data.LJUIDataGainNewHero.Instance.OnCloseCB += OnGainNewHeroCb;
                    Cymevel.Mercenary2.UI.Data.LJUIDataGainNewHero.Instance.HeroId = GainHeroList[0];
                    GainHeroList.RemoveAt(0);
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(UI.LJUIGlobal.IdUIGainNewHero, new LJMsgUIShow.MsgArg ()
                    {
                        IsModel = false,
                        IsCloseAuto =false
                    }));
                }
                else
                {
                    Cymevel.Mercenary2.UI.Data.LJUIDataGainNewHero.Instance.OnCloseCB -= OnGainNewHeroCb;
                    IsGainNewHero = false;
                }
            }

            /// <summary>
            /// Shared completion for hero changes. It returns while any hero is unprepared, so with
            /// several Prepare calls pending only the last one proceeds. It then refreshes the
            /// equip and summon notices, gives the hero list to the UI data, handles the gain
            /// panel, and sends and clears each queued list in fixed order: star, quality, equip,
            /// strengthen, skill, summon, skill point, exp, shortcut, exclusive, contact.
            /// </summary>
            protected void OnHeroChangePrepared()
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;
                foreach (var item in pdt.heros)
                {
                    if (!item.Value.Prepared)
                    {
                        return;
                    }
                }

                CheckEquipNotice();
                CheckCanCallHeros();

                Cymevel.Mercenary2.UI.Data.LJUIDataHeroList.Instance.SummonRefresHeros = pdt.Heros;

                // The gain panel starts here unless the box-get panel is showing, the same test
                // OPHeroToFrag uses.
                if (IsGainNewHero)
                {
                    if (!Cymevel.Mercenary2.UI.Manager.LJUIManager.IsPanelShow(UI.LJUIGlobal.IdUIBoxGet))
                    {
                        OnGainNewHeroCb(null);
                    }
                }
                if (IsGainNewHero)
                {
                    Singleton<Cymevel.Mercenary2.Logic.Guide.LJGuideEventManager>.GetSingleton.OnHeroAdd();
                }
                // changeStarParams carries both the star upgrade notice and the star-piece notice.
                if (changeStarParams != null)
                {
                    OnSetChangeResult(changeStarParams);
                    changeStarParams = null;
                }

                if (changeQualityParams != null)
                {
                    OnSetChangeResult(changeQualityParams);
                    changeQualityParams = null;
                }

                if (changeEquipParams != null)
                {
                    OnSetChangeResult(changeEquipParams);
                    changeEquipParams = null;
                }

                if (equipStrengthenParams != null)
                {
                    OnSetChangeResult(equipStrengthenParams);
                    equipStrengthenParams = null;
                }

                if (skillLevelUpParams != null)
                {
                    OnSetChangeResult(skillLevelUpParams);
                    skillLevelUpParams = null;
                }

                if (callHeroParams != null)
                {
                    OnSetChangeResult(callHeroParams);
                    callHeroParams = null;
                }

                if (skillPointChangeParams != null)
                {
                    OnSetChangeResult(skillPointChangeParams);
                    skillPointChangeParams = null;
                }

                if (expChangeParams != null)
                {
                    OnSetChangeResult(expChangeParams);
                    expChangeParams = null;
                }

                if (equipShortcutParams != null)
                {
                    OnSetChangeResult(equipShortcutParams);
                    equipShortcutParams = null;
                }

                if (changeExclusiveParams != null)
                {
                    OnSetChangeResult(changeExclusiveParams);
                    changeExclusiveParams = null;
                }

                if (heroContactParams != null)
                {
                    OnSetChangeResult(heroContactParams);
                    heroContactParams = null;
                }

            }

            /// <summary>
            /// Queries the hero config; OnDataQuery sets the summon notice from it.
            /// </summary>
            private void CheckCanCallHeros()
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgHero, OnDataQuery, new QPAll()));
            }

            /// <summary>
            /// CanCallHero is set when a hero shown in summon and not owned has a fragment stack
            /// whose Number reaches HeroMerge for the hero's initial star. For example, HeroMerge
            /// 30 with 30 fragments sets it and 29 does not. The loop stops at the first match, and
            /// a result that is not LJDtHeroCfg leaves the notice false.
            /// </summary>
            private void OnDataQuery(LJData da)
            {
                LJPDtPlayerMe pdt = ( LJPDtPlayerMe ) data;
                bool isCanCall = false;

                if (da is LJDtHeroCfg)
                {
                    LJDtHeroCfg cfg = da as LJDtHeroCfg;
                    List<int> keys = cfg.GetTabKeys();
                    for (int i = 0; i < keys.Count; ++i)
                    {
                        LJDtHeroTab tab = cfg.GetTab(keys[i]) as LJDtHeroTab;
                        // Heroes already owned are skipped, since they cannot be summoned again.
                        LJDtHero hero = pdt.Heros.Find(he => { return he.Id == tab.Id; });
                        if (hero != null)
                        {
                            continue;
                        }
                        if (tab.ShowInSummon)
                        {
                            // The first bag item with the hero's fragment id is the stack counted.
                            LJDtBagItem bagItem = pdt.BagItems.Find(item => { return item.ItemId == tab.FragId; });
                            LJDtPNumberSettingTab numberTab = Cymevel.Mercenary2.UI.Utils.LJUIUtils.Instance.GetNumberSettingTab(tab.InitStar);

                            if (numberTab != null && bagItem != null && bagItem.Number >= numberTab.HeroMerge)
                            {
                                isCanCall = true;
                                break;
                            }
                        }
                    }
                }
                Cymevel.Mercenary2.UI.Data.LJUIDataMain.Instance.SetNoticeType(Cymevel.Mercenary2.UI.Data.LJUIDataMain.NoticeType.CanCallHero, isCanCall);
            }

            /// <summary>
            /// IsEquipNotice becomes true at the first hero whose IsEquipPrepare holds for the
            /// player's level, and false when none does.
            /// </summary>
            private void CheckEquipNotice()
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;
                List<LJDtHero> heroes = pdt.Heros;
                foreach (LJDtHero hero in heroes)
                {
                    if (hero.IsEquipPrepare(pdt.Level))
                    {
                        pdt.IsEquipNotice = true;
                        return;
                    }
                }
                pdt.IsEquipNotice = false;
            }
        }

        /// <summary>
        /// Owns the mail list. It loads the list, marks mail read locally, asks for attachments,
        /// and merges pushed additions and deletions. IsMailNotice is recomputed after each change.
        /// </summary>
        protected class PartMail : LJData.Part
        {
            public PartMail(LJData data)
                : base(data)
            {

            }

            #region query
            protected override void QueryImp(LJDtQueryParam param)
            {
                QPMail p = param as QPMail;
                if (p == null)
                {
                    return;
                }

                Cymevel.Mercenary2.Data.Net.LJNetReqMailList msg = new Cymevel.Mercenary2.Data.Net.LJNetReqMailList ();
                LJPDtPlayerMe d = ( LJPDtPlayerMe ) data;
                d.netMgr.SendRequest ( msg );
            }

            /// <summary>
            /// The list is allocated and filled before any Prepare call, so OnMailPrepared sees the
            /// full count; mails keep the reply's order.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                OPMailRes p = param as OPMailRes;

                if (p == null || p.Res == null)
                {
                    return;
                }
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                // mails is replaced before the empty check, so an empty reply clears the old list.
                pdt.mails = new List<LJPDtMail>();

                if (p.Res.List == null || p.Res.List.Count < 1)
                {
                    OnSetQueryResult();
                    return;
                }

                for (int i = 0, n = p.Res.List.Count; i < n; ++i)
                {
                    pdt.mails.Add(new LJPDtMail());
                }

                for (int i = 0, n = pdt.mails.Count; i < n; ++i)
                {
                    pdt.mails[i].Prepare(p.Res.List[i], OnMailPrepared);
                }
            }

            /// <summary>
            /// Reports only once every mail is Prepared; the notice is computed first so listeners
            /// read an up-to-date flag.
            /// </summary>
            protected void OnMailPrepared()
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                for (int i = 0, n = pdt.mails.Count; i < n; ++i)
                {
                    if (!pdt.mails[i].Prepared)
                    {
                        return;
                    }
                }

                CheckMailNotice();
                OnSetQueryResult();
            }
            #endregion

            /// <summary>
            /// OPMailRead on an unknown or already-read mail sends nothing. Otherwise the request
            /// is sent and the mail is marked read at once, without waiting for a reply.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                if (param is OPMailRead)
                {
                    OPMailRead op = param as OPMailRead;

                    LJPDtMail mail = pdt.mails.Find(m => m.Id == op.Id);

                    if (mail == null || mail.IsReaded)
                    {
                        return;
                    }
                    Cymevel.Mercenary2.Data.Net.LJNetReqMailRead msg = new Cymevel.Mercenary2.Data.Net.LJNetReqMailRead ();
                    msg.MailId = op.Id;
                    pdt.netMgr.SendRequest ( msg );
                    // Marking the mail read locally before recomputing lets the notice drop right
                    // away.
                    mail.SetRead();
                    CheckMailNotice();
                }
                else if (param is OPMailReceive)
                {
                    // Receive sends the request and does not change the mail locally, so the
                    // notice check sees the same state as before.
                    OPMailReceive op = param as OPMailReceive;
                    LJPDtMail mail = pdt.mails.Find(m => m.Id == op.Id);
                    if (mail == null)
                    {
                        return;
                    }
                    Cymevel.Mercenary2.Data.Net.LJNetReqMailReceive msg = new Cymevel.Mercenary2.Data.Net.LJNetReqMailReceive ();
                    msg.MailId = op.Id;
                    pdt.netMgr.SendRequest ( msg );

                    CheckMailNotice();
                }
                else if ( param is OPMailAdd )
                {
                    // Same merge as the OPMailAdd branch of SetChangeResultImp: mails whose ids
                    // arrive again are removed, then new mails are appended and prepared. For
                    // example, existing a, b with incoming b, c leaves a, then new b and c.
                    OPMailAdd op = ( OPMailAdd ) param;
                    List<LJMailItemProtocol> addMails = op.MailList;

                    //如果已经存在就删除
                    foreach ( LJMailItemProtocol mail in addMails )
                    {
                        LJPDtMail oldMail = pdt.mails.Find ( dtMail => dtMail.Id == mail.Id );

                        if ( oldMail != null )
                        {
                            pdt.mails.Remove ( oldMail );
                        }
                    }

                    // Each new mail is added before its Prepare, so OnMailReprepared waits for it.
                    for ( int i = 0, n = addMails.Count; i < n; ++i )
                    {
                        LJPDtMail pMail = new LJPDtMail ();
                        pdt.mails.Add ( pMail );
                        pMail.Prepare ( addMails[i], OnMailReprepared );
                    }
                }
            }

            /// <summary>
            /// Finishes an addition once every mail is Prepared: recomputes the notice and reports
            /// a fresh OPMailAddNotice.
            /// </summary>
            protected void OnMailReprepared()
            {
                LJPDtPlayerMe pdt = ( LJPDtPlayerMe ) data;

                for ( int i = 0, n = pdt.mails.Count; i < n; ++i )
                {
                    if ( !pdt.mails[i].Prepared )
                    {
                        return;
                    }
                }

                CheckMailNotice ();

                List<LJDtOperationParam> changeParams = new List<LJDtOperationParam>();
                OPMailAddNotice addNotice = new OPMailAddNotice ();
                changeParams.Add ( addNotice );

                OnSetChangeResult ( changeParams );
            }

            /// <summary>
            /// The notice is on when some mail needs attention. A mail with attachments and a
            /// source other than AllianceChapterPass counts when unread or IsCanOpen; any other
            /// mail counts only when unread. The scan stops at the first hit.
            /// </summary>
            private void CheckMailNotice()
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                List<LJDtMail> mails = pdt.Mails;

                foreach (LJDtMail mail in mails)
                {
                    if (mail.SourceType != LJOptTypeEnum.AllianceChapterPass&& mail.AttachmentDesc != null && mail.AttachmentDesc.Count != 0)
                    {
                        if (!mail.IsReaded || mail.IsCanOpen)
                        {
                            pdt.IsMailNotice = true;
                            return;
                        }
                    }
                    else
                    {
                        if (!mail.IsReaded)
                        {
                            pdt.IsMailNotice = true;
                            return;
                        }
                    }
                }

                pdt.IsMailNotice = false;
            }

            //服务器修改请求返回
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                // A null param returns without reporting.
                if (param == null)
                {
                    return;
                }

                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                // The add notice waits for preparation through OnMailReprepared, unlike deletion
                // below.
                if ( param is OPMailAdd )
                {
                    OPMailAdd op = ( OPMailAdd ) param;
                    List<LJMailItemProtocol> addMails = op.MailList;

                    //如果已经存在就删除
                    foreach ( LJMailItemProtocol mail in addMails )
                    {
                        LJPDtMail oldMail = pdt.mails.Find ( dtMail => dtMail.Id == mail.Id );

                        if ( oldMail != null )
                        {
                            pdt.mails.Remove ( oldMail );
                        }
                    }

                    for ( int i = 0, n = addMails.Count; i < n; ++i )
                    {
                        LJPDtMail pMail = new LJPDtMail ();
                        pdt.mails.Add ( pMail );
                        pMail.Prepare ( addMails[i], OnMailReprepared );
                    }
                }
                else if ( param is OPMailDel )
                {
                    // Deletion needs no preparation, so the notice is recomputed and
                    // OPMailDelNotice is reported right away.
                    OPMailDel op = ( OPMailDel ) param;
                    List<string> delMailIds = op.Mail;

                    foreach ( string mail in delMailIds )
                    {
                        // Each id removes at most one mail, the first found with that id; unknown
                        // ids are ignored.
                        LJPDtMail oldMail = pdt.mails.Find ( dtMail => dtMail.Id == mail );

                        if ( oldMail != null )
                        {
                            pdt.mails.Remove ( oldMail );
                        }
                    }

                    CheckMailNotice(); 

                    List<LJDtOperationParam> changeParams = new List<LJDtOperationParam>();
                    OPMailDelNotice delNotice = new OPMailDelNotice();
                    changeParams.Add(delNotice);
                    OnSetChangeResult(changeParams);
                }

            }
        }

         /// <summary>
         /// Holds the PVE maps and the passed mission ids. ChangeImp forwards to
         /// SetChangeResultImp, so requests and results share one method: request types send a net
         /// message and return, while result types update maps and report.
         /// </summary>
         protected class PartPVEMap : LJData.Part
        {
            /// <summary>
            /// Recreated on every SetChangeResultImp call; OnMapChangePrepared sends it and sets it
            /// to null.
            /// </summary>
            protected List<LJDtOperationParam> changeMapParams = null;
            public PartPVEMap(LJData data)
                : base(data)
            {

            }

            #region query
            protected override void QueryImp(LJDtQueryParam param)
            {
                QPPVEMap p = param as QPPVEMap;
                if (p == null)
                {
                    return;
                }

                Cymevel.Mercenary2.Data.Net.LJNetReqPVEMapList msg = new Cymevel.Mercenary2.Data.Net.LJNetReqPVEMapList ();
                LJPDtPlayerMe d = ( LJPDtPlayerMe ) data;
                d.netMgr.SendRequest ( msg );
            }

            /// <summary>
            /// PassMission is rebuilt from every mission marked IsPass, with no duplicates, before
            /// any map is prepared. pveMaps is replaced even when the reply has no maps, and in
            /// that case the result is reported at once.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                OPPVEMapRes p = param as OPPVEMapRes;

                if (p == null || p.Res == null)
                {
                    return;
                }
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                pdt.pveMaps = new List<LJPDtPVEMap>();
                pdt.PassMission.Clear();
                if (p.Res.MapInfos != null)
                {
                    for (int i = 0; i < p.Res.MapInfos.Count; i++)
                    {
                        for (int j = 0; j < p.Res.MapInfos[i].MissionInfos.Count; j++)
                        {
                            if (p.Res.MapInfos[i].MissionInfos[j].IsPass)
                            {
                                int id = p.Res.MapInfos[i].MissionInfos[j].MissionId;
                                if (!pdt.PassMission.Contains(id))
                                {
                                    pdt.PassMission.Add(id);
                                }
                            }
                        }
                    }
                }
 
                if (p.Res.MapInfos == null || p.Res.MapInfos.Count < 1)
                {
                    OnSetQueryResult();
                    return;
                }
 
                for (int i = 0, n = p.Res.MapInfos.Count; i < n; ++i)
                {
                    pdt.pveMaps.Add(new LJPDtPVEMap());
                }

                // Maps are prepared in reply order, after the full list exists, so OnMapsPrepared
                // cannot report before the last one is ready.
                for (int i = 0, n = pdt.pveMaps.Count; i < n; ++i)
                {
                    pdt.pveMaps[i].Prepare(p.Res.MapInfos[i], OnMapsPrepared);
                }
            }

            protected void OnMapsPrepared()
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                for (int i = 0, n = pdt.pveMaps.Count; i < n; ++i)
                {
                    if (!pdt.pveMaps[i].Prepared)
                    {
                        return;
                    }
                }

                OnSetQueryResult();
            }
            #endregion

            protected override void ChangeImp(LJDtOperationParam param)
            {
                // Requests and results share SetChangeResultImp; OPActivityWipeOut, OPWipeOut,
                // OPStarGiftGet and OPResetMission send there, and the others update state.
                SetChangeResultImp(param);
            }

            /// <summary>
            /// A null param returns before changeMapParams is recreated.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                if (param == null)
                {
                    return;
                }

                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;
                
                changeMapParams = new List<LJDtOperationParam>();

                // Merges one fought mission into its map. The star count kept is the better of the
                // new rank (One 1, Two 2, Three 3, otherwise 0) and the stored StarCount, and
                // WarRank is rewritten to match. A worse replay therefore never lowers stars:
                // stored 3 with a new Two sets WarRank back to Three.
                if (param is OPPVEMapAdd)
                {
                    OPPVEMapAdd p = param as OPPVEMapAdd;

                    LJPDtPVEMap oldMap = null;

                    // Passed missions are recorded before the map merge, even when the map is new.
                    if (p.MissionInfo.IsPass)
                    {
                        if (!pdt.PassMission.Contains(p.MissionInfo.MissionId))
                        {
                            pdt.PassMission.Add(p.MissionInfo.MissionId);
                        }
                    }

                    // The map is matched on Id; if none matches, a new map object is created
                    // below.
                    for (int i = 0, n = pdt.pveMaps.Count; i < n; ++i)
                    {
                        if (pdt.pveMaps[i].Id == p.PVEMapId)
                        {
                            oldMap = pdt.pveMaps[i];
                            break;
                        }
                    }
                    if (oldMap != null)
                    {
                        for (int i = 0; i < oldMap.Missions.Count; i++)
                        {
                            if (oldMap.Missions[i].Id == p.MissionInfo.MissionId)
                            {
                                byte nNewWarRankStarCount = 0;
                                if (p.MissionInfo.WarRank == LJWarRankEnum.One)
                                {
                                    nNewWarRankStarCount = 1;
                                }
                                if (p.MissionInfo.WarRank == LJWarRankEnum.Two)
                                {
                                    nNewWarRankStarCount = 2;
                                }
                                if (p.MissionInfo.WarRank == LJWarRankEnum.Three)
                                {
                                    nNewWarRankStarCount = 3;
                                }
                                if (nNewWarRankStarCount < oldMap.Missions[i].StarCount)
                                {
                                    nNewWarRankStarCount = oldMap.Missions[i].StarCount;
                                    if (nNewWarRankStarCount == 0)
                                    {
                                        p.MissionInfo.WarRank = LJWarRankEnum.None;
                                    }
                                    if (nNewWarRankStarCount == 1)
                                    {
                                        p.MissionInfo.WarRank = LJWarRankEnum.One;
                                    }
                                    if (nNewWarRankStarCount == 2)
                                    {
                                        p.MissionInfo.WarRank = LJWarRankEnum.Two;
                                    }
                                    if (nNewWarRankStarCount == 3)
                                    {
                                        p.MissionInfo.WarRank = LJWarRankEnum.Three;
                                    }
                                }
                                break;
                            }
                        }
                    }
                    // A new LJMapInfo is assembled. A new map starts with IsPass false, one fight,
                    // and one win unless the rank is None. A known map keeps IsPass and adds one
                    // fight and, when ranked, one win to its counts.
                    LJMapInfo map = new LJMapInfo();
                    
                    if (oldMap == null)
                    {
                        oldMap = new LJPDtPVEMap();
                        pdt.pveMaps.Add(oldMap);
                        map.MapId = p.PVEMapId;
                        map.IsPass = false;
                        map.LastFightTime = p.MissionInfo.LastFightTime;
                        map.DayFightCount = 1;
                        map.LastWinFightTime = p.MissionInfo.LastWinFightTime;
                        map.DayWinFightCount = p.MissionInfo.WarRank == LJWarRankEnum.None ? 0 : 1;
                    }
                    else
                    {
                        map.MapId = oldMap.Id;
                        map.IsPass = oldMap.IsPass;
                        map.LastFightTime = p.MissionInfo.LastFightTime;
                        map.DayFightCount = oldMap.DayFightCount + 1;
                        map.LastWinFightTime = p.MissionInfo.LastWinFightTime;
                        map.DayWinFightCount = oldMap.DayWinFightCount + (p.MissionInfo.WarRank == LJWarRankEnum.None ? 0 : 1);
                    }

                    // The updated mission comes first; every other stored mission is converted
                    // back to LJMissionInfo.
                    map.MissionInfos = new List<LJMissionInfo>();
                    map.MissionInfos.Add(p.MissionInfo);
                    foreach (var item in oldMap.Missions)
                    {
                        if (item.Id != p.MissionInfo.MissionId)
                        {
                            LJMissionInfo mission = new LJMissionInfo();
                            mission.MissionId = item.Id;
                            mission.LastFightTime = item.LastFightTime;
                            mission.LastWinFightTime = item.LastWinFightTime;
                            mission.DayFightCount = item.DayFightCount;
                            mission.DayWinFightCount = item.DayWinFightCount;
                            mission.ResetNumber = item.ResetNumber;
                            // Star count n becomes enum value n - 1 + 10, so 2 becomes 11, and 0
                            // becomes None.
                            mission.WarRank = item.StarCount == 0 ? LJWarRankEnum.None : (LJWarRankEnum)(item.StarCount - 1 + 10);
                            mission.IsPass = item.IsPass;
                            map.MissionInfos.Add(mission);
                        }
                    }

                    // The map object is prepared again in place. OnMapChangePrepared then sends
                    // changeMapParams, which this branch leaves empty.
                    oldMap.Prepare(map, OnMapChangePrepared);
                }
                else if (param is OPActivityWipeOut)
                {
                    // The activity sweep request is sent from here; its OPActivityWipeOutRes is
                    // handled by PartEveryDayFight.
                    OPActivityWipeOut p = param as OPActivityWipeOut;
                    Cymevel.Mercenary2.Data.Net.LJNetReqActivityWipe sRequest = new Cymevel.Mercenary2.Data.Net.LJNetReqActivityWipe ();
                    sRequest.ActivityType = p.ActivityType;
                    sRequest.HardLevel = p.HardLevel;
                    sRequest.SweepType = p.SweepType;
                    pdt.netMgr.SendRequest(sRequest);
                    return;
                }
                if (param is OPWipeOut)
                {
                    OPWipeOut p = (OPWipeOut)param;
                    Cymevel.Mercenary2.Data.Net.LJNetReqWipeOut sRequest = new Cymevel.Mercenary2.Data.Net.LJNetReqWipeOut ();
                    sRequest.MissionId = p.MissionId;
                    sRequest.SweepType = p.SweepType;
                    pdt.netMgr.SendRequest(sRequest);
                    return;
                }
                // Sweep results and added items are stored on the player for later reads, and the
                // param is reported at once.
                if (param is OPWipeOutRes)
                {
                    OPWipeOutRes pOP = param as OPWipeOutRes;
                    pdt.sweepResults = pOP.Res.SweepResults;

                    pdt.addItems = pOP.Res.AddItemd;
                    changeMapParams.Add(param);
                    OnSetChangeResult(changeMapParams);
                    return;
                }
                if (param is OPStarGiftGet)
                {
                    OPStarGiftGet p = param as OPStarGiftGet;
                    Cymevel.Mercenary2.Data.Net.LJNetReqStarGiftGet sRequest = new Cymevel.Mercenary2.Data.Net.LJNetReqStarGiftGet ();
                    sRequest.MapId = p.MapId;
                    sRequest.Index = p.GiftIndex;
                    pdt.netMgr.SendRequest(sRequest);
                    return;
                }
                // The gift index is appended to the matching map, if found; the param is reported
                // and the guide notified in either case.
                if (param is OPStarGiftGetRes)
                {
                    OPStarGiftGetRes pOP = param as OPStarGiftGetRes;
                    LJDtPVEMap pveMap = pdt.GetMap(pOP.MapId);
                    if (pveMap != null)
                    {
                        pveMap.AlreadyGetedGift.Add(pOP.GiftIndex);
                    }
                    changeMapParams.Add(param);
                    OnSetChangeResult(changeMapParams);
                    Singleton<Cymevel.Mercenary2.Logic.Guide.LJGuideEventManager>.GetSingleton.OnGiftGet();
                    return;
                }
                if (param is OPResetMission)
                {
                    OPResetMission p = (OPResetMission)param;
                    Cymevel.Mercenary2.Data.Net.LJNetReqResetMission sRequest = new Cymevel.Mercenary2.Data.Net.LJNetReqResetMission ();
                    sRequest.MissionId = p.MissionId;
                    pdt.netMgr.SendRequest(sRequest);
                    return;
                }
                // The map is chosen by the map manager's current map id, not by the reply. The
                // mission's reset count is set from the reply and nothing is reported.
                if (param is OPResetMissionRes)
                {
                    OPResetMissionRes pOP = param as OPResetMissionRes;
                    LJPDtPVEMap pveMap = null;
                    for (int i = 0, n = pdt.pveMaps.Count; i < n; ++i)
                    {
                        if (pdt.pveMaps[i].Id == LJMapManager.Instance.GetCurMapId())
                        {
                            pveMap = pdt.pveMaps[i];                            
                            break;
                        }
                    }
                    for (int i = 0; i < pveMap.Missions.Count; i++)
                    {
                        if (pveMap.Missions[i].Id == pOP.Res.MissionId)
                        {
                            pveMap.Missions[i].ChangeResetNum(pOP.Res.ResetNum);
                            break;
                        }
                    }
                    return;
                }
            }

            /// <summary>
            /// Sends the pending list once every map is Prepared, then clears it so a second
            /// callback does not send it again.
            /// </summary>
            protected void OnMapChangePrepared()
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                for (int i = 0, n = pdt.pveMaps.Count; i < n; ++i)
                {
                    if (!pdt.pveMaps[i].Prepared)
                    {
                        return;
                    }
                }

                if (changeMapParams != null)
                {
                    OnSetChangeResult(changeMapParams);
                    changeMapParams = null;
                }
            }

        }


        /// <summary>
        /// Owns bag items. Change results merge per-position updates; items that need new data are
        /// prepared, and OnItemPrepareOk ends the round by sorting by item id, rechecking hero
        /// equipment and notices, and reporting the shared changeParams.
        /// </summary>
        protected class PartBag : LJData.Part
        {
            /// <summary>
            /// Shared between SetChangeResultImp and OnItemPrepareOk, and recreated for every
            /// result.
            /// </summary>
            private List<LJDtOperationParam> changeParams;

            public PartBag(LJData data)
                : base(data)
            {

            }

            #region query
            protected override void QueryImp(LJDtQueryParam param)
            {
                QPBag p = param as QPBag;
                if (p == null)
                {
                    return;
                }

                Cymevel.Mercenary2.Data.Net.LJNetReqBagInfo msg = new Cymevel.Mercenary2.Data.Net.LJNetReqBagInfo ();
                LJPDtPlayerMe d = ( LJPDtPlayerMe ) data;
                d.netMgr.SendRequest ( msg );
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                OPBagRes p = param as OPBagRes;

                if (p == null || p.Res == null)
                {
                    return;
                }
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                pdt.bagItems = new List<LJPDtBagItem>();

                if (p.Res.Items == null || p.Res.Items.Count < 1)
                {
                    OnSetQueryResult();
                    return;
                }

                for (int i = 0, n = p.Res.Items.Count; i < n; ++i)
                {
                    pdt.bagItems.Add(new LJPDtBagItem());
                }
                for (int i = 0, n = pdt.bagItems.Count; i < n; ++i)
                {
                    pdt.bagItems[i].Prepare(p.Res.Items[i], OnItemPrepared);
                }
            }

            /// <summary>
            /// After the whole bag is ready, the summon check runs against the new fragment counts
            /// and the query is reported.
            /// </summary>
            protected void OnItemPrepared()
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                for (int i = 0, n = pdt.bagItems.Count; i < n; ++i)
                {
                    if (!pdt.bagItems[i].Prepared)
                    {
                        return;
                    }
                }

                CheckCanCallHeros();
                OnSetQueryResult();
            }
            #endregion

            /// <summary>
            /// Orders items by ascending ItemId. Equal ids return 0, and List.Sort is not stable,
            /// so items with the same id may swap places.
            /// </summary>
            private int Compare(LJPDtBagItem item1, LJPDtBagItem item2)
            {
                if (item1.ItemId < item2.ItemId)
                {
                    return -1;
                }
                if (item1.ItemId > item2.ItemId)
                {
                    return 1;
                }
                return 0;    
            }

            /// <summary>
            /// Sell, compose and use become net requests. Sell and compose set analytics reasons
            /// first so the following currency change is labelled.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                if (param is OPBagSell)
                {
                    UpsightSDK.Instance.lastGoldChangeType = "- sell items";
                    OPBagSell p = param as OPBagSell;
                    Cymevel.Mercenary2.Data.Net.LJNetReqWareHouseChange msg = new Cymevel.Mercenary2.Data.Net.LJNetReqWareHouseChange ();
                    msg.ConfigId = p.ItemId;
                    msg.Num = p.Count;
                    pdt.netMgr.SendRequest ( msg );
                }
                else if (param is OPComposeEquip)
                {
                    UpsightSDK.Instance.lastGoldChangeType = "- item lab";
                    UpsightSDK.Instance.lastDiaChangeType = "- item lab";
                    OPComposeEquip p = param as OPComposeEquip;
                    Cymevel.Mercenary2.Data.Net.LJNetReqComposeEquip msg = new Cymevel.Mercenary2.Data.Net.LJNetReqComposeEquip ();
                    msg.EquipId = p.EquipId;
                    pdt.netMgr.SendRequest ( msg );
                }
                else if (param is OPUseBagItem)
                {
                    OPUseBagItem p = param as OPUseBagItem;
                    Cymevel.Mercenary2.Data.Net.LJNetReqUseBagItem msg = new Cymevel.Mercenary2.Data.Net.LJNetReqUseBagItem ();
                    msg.Param = p.Param;
                    msg.ItemId = p.ItemId;
                    msg.Num = p.Count;
                    pdt.netMgr.SendRequest ( msg );
                }
            }

            /// <summary>
            /// OPBagChangeRes maps bag positions, as strings, to new item details or null. Null
            /// removes the item at that position. The same item id updates Number in place. A
            /// different item is prepared again with the new detail, and an unknown position
            /// creates a new item. When nothing needs preparing the round ends here; otherwise
            /// OnItemPrepareOk ends it. For example {"6": item 100 x3} with item 100 at position 6
            /// just sets Number to 3.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                changeParams = new List<LJDtOperationParam>();

                if (param is OPBagChangeRes)
                {
                    OPBagChangeRes p = param as OPBagChangeRes;
                    List<LJDtBagItem> changeItems = new List<LJDtBagItem>();
                    List<LJBagItemDetailResult> noneItems = new List<LJBagItemDetailResult>();

                    Dictionary<LJPDtBagItem, LJBagItemDetailResult> changeItemsInfo = new Dictionary<LJPDtBagItem, LJBagItemDetailResult>();

                    foreach (var item in p.ChangeBags)
                    {
                        // Position keys are parsed with int.Parse inside the lambda, which throws
                        // on non-numeric keys.
                        LJPDtBagItem oldItem = pdt.bagItems.Find(rank => rank.Pos == int.Parse(item.Key));
                        if (item.Value == null)
                        {
                            pdt.bagItems.Remove(oldItem);
                            oldItem.Number = 0;
                        }
                        else
                        {
                            if (oldItem != null)
                            {
                                if (oldItem.ItemId == item.Value.ItemId)
                                {
                                    oldItem.Number = item.Value.Number;
                                }
                                else
                                {
                                    // Items whose id changes are collected and prepared after the
                                    // loop, so later lookups in the loop still see the old data.
                                    changeItemsInfo.Add(oldItem, item.Value);
                                }
                            }
                            else
                            {
                                noneItems.Add(item.Value);
                            }
                        }

                        // Every existing item touched, including removed ones now at Number 0,
                        // goes into the notice.
                        if (oldItem != null)
                        {
                            changeItems.Add(oldItem);
                        }
                    }

                    OPBagChangeNotice changeNotice = new OPBagChangeNotice();
                    changeNotice.ChangeBags = changeItems;

                    changeParams.Add(changeNotice);

                    if (noneItems.Count != 0)
                    {
                        foreach (LJBagItemDetailResult item in noneItems)
                        {
                            LJPDtBagItem newItem = new LJPDtBagItem();
                            pdt.bagItems.Add(newItem);
                            // New items join bagItems before Prepare, so OnItemPrepareOk waits for
                            // them too.
                            newItem.Prepare(item, OnItemPrepareOk);
                        }
                    }

                    if (changeItemsInfo.Count != 0)
                    {
                        foreach (var item in changeItemsInfo)
                        {
                            item.Key.Prepare(item.Value, OnItemPrepareOk);
                        }
                    }

                    // With nothing to prepare, the same rechecks and report that OnItemPrepareOk
                    // would run happen here, unsorted.
                    if (noneItems.Count == 0 && changeItemsInfo.Count == 0)
                    {
                        OnRecheckHeroItem();
                        CheckEquipNotice();
                        CheckCanCallHeros();
                        OnSetChangeResult(changeParams);
                    }

                    // The mall box notice is rechecked at once, before any preparation finishes.
                    pdt.CheckMallBoxNotice();
                }

                // Item use is reported only when DrownItems is present; IsUseBaoXiang is set
                // either way.
                if (param is OPUseBagItemRes)
                {
                    OPUseBagItemRes p = param as OPUseBagItemRes;
                    if (p.Res.DrownItems != null)
                    {
                        changeParams.Add(p);
                        OnSetChangeResult(changeParams);
                    }
                    Cymevel.Mercenary2.UI.Data.LJUIDataBag.Instance.IsUseBaoXiang = true;
                }

                if (param is OPUseBoxItemRes)
                {
                    OPUseBoxItemRes p = param as OPUseBoxItemRes;
                    changeParams.Add(p);
                    OnSetChangeResult(changeParams);
                    return;
                }
            }

            /// <summary>
            /// Finishes a bag change once every item is Prepared. Sorting waits until here because
            /// new items were appended at the end.
            /// </summary>
            private void OnItemPrepareOk()
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;
                for (int i = 0, n = pdt.bagItems.Count; i < n; ++i)
                {
                    if (!pdt.bagItems[i].Prepared)
                    {
                        return;
                    }
                }
                pdt.bagItems.Sort ( Compare );
                OnRecheckHeroItem();
                CheckEquipNotice();
                CheckCanCallHeros();
                OnSetChangeResult(changeParams);
            }


            private void CheckCanCallHeros()
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgHero, OnDataQuery, new QPAll()));
            }

            /// <summary>
            /// Same summon test as PartHero's OnDataQuery, plus a guide notice event when some hero
            /// can be called.
            /// </summary>
            private void OnDataQuery(LJData da)
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;
                bool isCanCall = false;
                if (da is LJDtHeroCfg)
                {
                    LJDtHeroCfg cfg = da as LJDtHeroCfg;
                    List<int> keys = cfg.GetTabKeys();
                    for (int i = 0; i < keys.Count; ++i)
                    {
                        LJDtHeroTab tab = cfg.GetTab(keys[i]) as LJDtHeroTab;
                        LJDtHero hero = pdt.Heros.Find(he => { return he.Id == tab.Id; });
                        if (hero != null)
                        {
                            continue;
                        }
                        if (tab.ShowInSummon)
                        {
                            LJDtBagItem bagItem = pdt.BagItems.Find(item => { return item.ItemId == tab.FragId; });
                            LJDtPNumberSettingTab numberTab = Cymevel.Mercenary2.UI.Utils.LJUIUtils.Instance.GetNumberSettingTab(tab.InitStar);

                            if (numberTab != null && bagItem != null && bagItem.Number >= numberTab.HeroMerge)
                            {
                                isCanCall = true;
                                break;
                            }
                        }
                    }
                }
                Cymevel.Mercenary2.UI.Data.LJUIDataMain.Instance.SetNoticeType(Cymevel.Mercenary2.UI.Data.LJUIDataMain.NoticeType.CanCallHero, isCanCall);
                if (isCanCall)
                {
                    Singleton<Cymevel.Mercenary2.Logic.Guide.LJGuideEventManager>.GetSingleton.OnNoticeShow();
                }
            }

            /// <summary>
            /// Each hero rechecks its equipment against the updated bag, then the equip notice is
            /// recomputed.
            /// </summary>
            private void OnRecheckHeroItem()
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;
                foreach (var item in pdt.heros)
                {
                    item.Value.ReCheckEquips();
                }
                CheckEquipNotice();
            }

            private void CheckEquipNotice()
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;
                List<LJDtHero> heroes = pdt.Heros;
                foreach (LJDtHero hero in heroes)
                {
                    if (hero.IsEquipPrepare(pdt.Level))
                    {
                        pdt.IsEquipNotice = true;
                        return;
                    }
                }
                pdt.IsEquipNotice = false;
            }
        }

        /// <summary>
        /// Daily activity fights, keyed by FightType. The query builds the list; fight-end and
        /// sweep results prepare the matching entry again or drop it.
        /// </summary>
        protected class PartEveryDayFight : LJData.Part
        {
            private List<LJDtOperationParam> changeParams;

            public PartEveryDayFight(LJData data)
                : base(data)
            {

            }

            #region query
            protected override void QueryImp(LJDtQueryParam param)
            {
                QPGetEveryDayFight p = param as QPGetEveryDayFight;
                if (p == null)
                {
                    return;
                }

                Cymevel.Mercenary2.Data.Net.LJNetReqEveryDayFight msg = new Cymevel.Mercenary2.Data.Net.LJNetReqEveryDayFight ();
                LJPDtPlayerMe d = ( LJPDtPlayerMe ) data;
                d.netMgr.SendRequest ( msg );
            }

            /// <summary>
            /// Only QPGetEveryDayFightRes is handled, and a null Res returns without reporting.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                if (param is QPGetEveryDayFightRes)
                {
                    QPGetEveryDayFightRes p = param as QPGetEveryDayFightRes;

                    if (p == null || p.Res == null)
                    {
                        return;
                    }
                    LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                    // The list is replaced before the empty check, so an empty reply clears old
                    // fights.
                    pdt.everyDayFights = new List<LJPDtEveryDayFight>();

                    if (p.Res.ActivityInfos == null || p.Res.ActivityInfos.Count < 1)
                    {
                        OnSetQueryResult();
                        return;
                    }

                    for (int i = 0, n = p.Res.ActivityInfos.Count; i < n; ++i)
                    {
                        pdt.everyDayFights.Add(new LJPDtEveryDayFight());
                    }
                    for (int i = 0, n = pdt.everyDayFights.Count; i < n; ++i)
                    {
                        pdt.everyDayFights[i].Prepare(p.Res.ActivityInfos[i], OnItemPrepared);
                    }
                }
            }

            private void OnItemPrepared()
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                for (int i = 0, n = pdt.everyDayFights.Count; i < n; ++i)
                {
                    if (!pdt.everyDayFights[i].Prepared)
                    {
                        return;
                    }
                }

                OnSetQueryResult();
            }
            #endregion

            protected override void ChangeImp(LJDtOperationParam param)
            {
            }

            /// <summary>
            /// For OPActivityFightEndRes, an unknown fight type returns without reporting. A null
            /// ActivityInfo removes the entry and reports at once; otherwise the entry is prepared
            /// again and OnReItemPrepared reports changeParams.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                changeParams = new List<LJDtOperationParam>();

                if (param is OPActivityFightEndRes)
                {
                    OPActivityFightEndRes p = param as OPActivityFightEndRes;

                    LJDtEveryDayFight.FightType type = (LJDtEveryDayFight.FightType)p.Res.Type;
                    // The fight is found by the reply's Type cast to FightType.
                    LJPDtEveryDayFight oldFight = pdt.everyDayFights.Find(fight => fight.Type == type);

                    if (oldFight == null)
                    {
                        return;
                    }
                    
                    OPActivityFightEndNotice notice = new OPActivityFightEndNotice();
                    changeParams.Add(notice);

                    if (p.Res.ActivityInfo == null)
                    {
                        pdt.everyDayFights.Remove(oldFight);
                        OnSetChangeResult(changeParams);
                    }
                    else
                    {
                        oldFight.Prepare(p.Res.ActivityInfo, OnReItemPrepared);
                    }
                }
                else if (param is OPActivityWipeOutRes)
                {
                    // The sweep result is reported at once, without waiting for the entry to
                    // finish preparing: first an OPWipeOutRes built from the sweep results, then
                    // the original param.
                    OPActivityWipeOutRes p = param as OPActivityWipeOutRes;

                    LJDtEveryDayFight.FightType type = (LJDtEveryDayFight.FightType)p.Res.Type;
                    LJPDtEveryDayFight oldFight = pdt.everyDayFights.Find(fight => fight.Type == type);

                    if (oldFight == null)
                    {
                        return;
                    }
                    
                    OPActivityFightEndNotice notice = new OPActivityFightEndNotice();

                    if (p.Res.ActivityInfo == null)
                    {
                        pdt.everyDayFights.Remove(oldFight);
                    }
                    else
                    {
                        oldFight.Prepare(p.Res.ActivityInfo, OnReItemPrepared);
                    }

                    List<LJDtOperationParam> paramsList = new List<LJDtOperationParam>();

                    //扫荡
                    OPWipeOutRes wipeOutRes = new OPWipeOutRes();
                    // The player's sweep results are shared with the built OPWipeOutRes.
                    pdt.sweepResults = p.Res.SweepResults;
                    wipeOutRes.Res = new Cymevel.Mercenary2.Data.Net.LJNetResWipeOut ();
                    wipeOutRes.Res.SweepResults = p.Res.SweepResults;

                    // addItems is reset to an empty list, so readers of this sweep see no items
                    // from an earlier one.
                    pdt.addItems = new List<LJGoodsInfo>();
                    wipeOutRes.Res.AddItemd = new List<LJGoodsInfo>();
                    paramsList.Add(wipeOutRes);

                    //活动战斗结束
                    paramsList.Add(p);

                    OnSetChangeResult(paramsList);
                    return;
                }
            }

            private void OnReItemPrepared()
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;
                for (int i = 0, n = pdt.everyDayFights.Count; i < n; ++i)
                {
                    if (!pdt.everyDayFights[i].Prepared)
                    {
                        return;
                    }
                }

                OnSetChangeResult(changeParams);
            }
        }

        /// <summary>
        /// Box data. The query fills boxes and, when offered, drop goods. Draws update one box, or
        /// for activity boxes only report the goods. Pickups clear goods slots.
        /// </summary>
        protected class PartBox : LJData.Part
        {
            private List<LJDtOperationParam> changeParams;

            public PartBox(LJData data)
                : base(data)
            {

            }

            #region query
            protected override void QueryImp(LJDtQueryParam param)
            {
                if (param is QPBoxInfo)
                {
                    QPBoxInfo p = param as QPBoxInfo;

                    if (p == null)
                    {
                        return;
                    }

                    Cymevel.Mercenary2.Data.Net.LJNetReqBox msg = new Cymevel.Mercenary2.Data.Net.LJNetReqBox ();
                    LJPDtPlayerMe d = ( LJPDtPlayerMe ) data;
                    d.netMgr.SendRequest ( msg );
                }
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                if (param is QPBoxInfoRes)
                {
                    QPBoxInfoRes p = param as QPBoxInfoRes;

                    if (p == null || p.Res == null)
                    {
                        return;
                    }
                    LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                    // boxes is replaced before the empty check; with no boxes, drop goods are not
                    // read at all.
                    pdt.boxes = new List<LJPDtBox>();

                    if (p.Res.CharBoxInfos == null || p.Res.CharBoxInfos.Count < 1)
                    {
                        OnSetQueryResult();
                        return;
                    }

                    //修改心爱的箱子为掉落箱子
                    if (p.Res.GoodsInfos != null && p.Res.GoodsInfos.Count != 0)
                    {
                        // Drop goods are converted only when present; otherwise GoodsInfos keeps
                        // its previous value.
                        pdt.DropBoxType = (LJDtBox.LJBoxTypeEnum)p.Res.DropBoxType;
                        pdt.AcquiredGoodsIndex = p.Res.AcquiredGoodsIndex;
                        pdt.GoodsInfos = new List<LJDtBox.LJGoodsInfo>();
                        List<LJGoodsInfo> goods = p.Res.GoodsInfos;
                        foreach (LJGoodsInfo good in goods)
                        {
                            LJDtBox.LJGoodsInfo item = new LJDtBox.LJGoodsInfo();
                            item.Id = good.ConfigId;
                            item.TypeEnum = good.TypeEnum;
                            item.Num = good.Num;
                            pdt.GoodsInfos.Add(item);
                        }                    
                    }

                    for (int i = 0, n = p.Res.CharBoxInfos.Count; i < n; ++i)
                    {
                        pdt.boxes.Add(new LJPDtBox());
                    }
                    for (int i = 0, n = pdt.boxes.Count; i < n; ++i)
                    {
                        pdt.boxes[i].Prepare(p.Res.CharBoxInfos[i], OnItemPrepared);
                    }
                }
                else if (param is OPBoxDrawRes)
                {

                }
            }

            private void OnItemPrepared()
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                for (int i = 0, n = pdt.boxes.Count; i < n; ++i)
                {
                    if (!pdt.boxes[i].Prepared)
                    {
                        return;
                    }
                }

                OnSetQueryResult();
            }
            #endregion

            protected override void ChangeImp(LJDtOperationParam param)
            {
                // Draw requests set an analytics reason for silver and gold boxes drawn 1 or 10 at
                // a time: a gold reason for silver and a diamond reason for gold. Other
                // combinations send without one.
                if (param is OPBoxDraw)
                {
                    OPBoxDraw op = param as OPBoxDraw;
                    if (op == null)
                    {
                        return;
                    }
                    if (op.Type == LJDtBox.LJBoxTypeEnum.BoxSilver && op.Count == 1)
                    {
                        UpsightSDK.Instance.lastGoldChangeType = "- silver chest (1)";
                    }
                    else if (op.Type == LJDtBox.LJBoxTypeEnum.BoxSilver && op.Count == 10)
                    {
                        UpsightSDK.Instance.lastGoldChangeType = "- silver chest (10)";
                    }
                    else if (op.Type == LJDtBox.LJBoxTypeEnum.BoxGold && op.Count == 1)
                    {
                        UpsightSDK.Instance.lastDiaChangeType = "- gold chest (1)";
                    }
                    else if (op.Type == LJDtBox.LJBoxTypeEnum.BoxGold && op.Count == 10)
                    {
                        UpsightSDK.Instance.lastDiaChangeType = "- gold chest (10)";
                    }
                    
                    Cymevel.Mercenary2.Data.Net.LJNetReqBoxDraw msg = new Cymevel.Mercenary2.Data.Net.LJNetReqBoxDraw();
                    // The data box enum is cast to the protocol enum, so both must keep matching
                    // underlying values.
                    msg.BoxType = ( Cymevel.MercenarySoldier2.Protocols.LJBoxTypeEnum ) op.Type;
                    msg.Times = op.Count;

                    LJPDtPlayerMe d = ( LJPDtPlayerMe ) data;
                    d.netMgr.SendRequest ( msg );
                }
                else if (param is OPBoxPickup)
                {
                    OPBoxPickup op = param as OPBoxPickup;
                    if (op == null)
                    {
                        return;
                    }
                    Cymevel.Mercenary2.Data.Net.LJNetReqDrawBoxPickup msg = new Cymevel.Mercenary2.Data.Net.LJNetReqDrawBoxPickup ();
                    msg.Index = op.PickUpIndex;
                    LJPDtPlayerMe d = ( LJPDtPlayerMe ) data;
                    d.netMgr.SendRequest ( msg );
                }
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                // An activity box draw is reported at once with the goods and the param's ItemId,
                // without touching boxes. Other types look up the box of the same type; if none is
                // found nothing is reported, otherwise the box is prepared again and
                // OnReItemPrepared reports.
                if (param is OPBoxDrawRes)
                {
                    LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                    OPBoxDrawRes OPBoxDraw = param as OPBoxDrawRes;
                    Cymevel.Mercenary2.Data.Net.LJNetResBoxDraw res = OPBoxDraw.Res;

                    if (res.CharBoxInfo.BoxType == LJBoxTypeEnum.BoxActivity)
                    {
                        changeParams = new List<LJDtOperationParam>();

                        OPBoxActivityDrawNotice notice = new OPBoxActivityDrawNotice();      
                        notice.LastBoxType = (LJDtBox.LJBoxTypeEnum)res.CharBoxInfo.BoxType;
                        notice.ActivityBoxID = OPBoxDraw.ItemId;
                        List<LJGoodsInfo> goods = OPBoxDraw.Res.GoodsInfos;
                        List<LJDtBox.LJGoodsInfo> goodsItems = new List<LJDtBox.LJGoodsInfo>();
                        foreach (LJGoodsInfo good in goods)
                        {
                            LJDtBox.LJGoodsInfo item = new LJDtBox.LJGoodsInfo();
                            item.Id = good.ConfigId;
                            item.TypeEnum = good.TypeEnum;
                            item.Num = good.Num;
                            goodsItems.Add(item);
                        }
                        notice.Goods = goodsItems;
                        changeParams.Add(notice);
                        OnSetChangeResult(changeParams);
                    }
                    else
                    {
                        // Box types from both enums are compared as int.
                        LJPDtBox oldBox = pdt.boxes.Find(box => (int)box.BoxType == (int)res.CharBoxInfo.BoxType);
                        if (oldBox == null)
                        {
                            return;
                        }

                        changeParams = new List<LJDtOperationParam>();

                        OPBoxDrawNotice notice = new OPBoxDrawNotice();
                        notice.ChangeBox = oldBox;
                        notice.LastBoxType = (LJDtBox.LJBoxTypeEnum)res.CharBoxInfo.BoxType;
                        List<LJGoodsInfo> goods = OPBoxDraw.Res.GoodsInfos;
                        List<LJDtBox.LJGoodsInfo> goodsItems = new List<LJDtBox.LJGoodsInfo>();
                        foreach (LJGoodsInfo good in goods)
                        {
                            LJDtBox.LJGoodsInfo item = new LJDtBox.LJGoodsInfo();
                            item.Id = good.ConfigId;
                            item.TypeEnum = good.TypeEnum;
                            item.Num = good.Num;
                            goodsItems.Add(item);
                        }
                        notice.Goods = goodsItems;
                        changeParams.Add(notice);
                        // The box is prepared again in place, and notice.ChangeBox already points
                        // at it.
                        oldBox.Prepare(res.CharBoxInfo, OnReItemPrepared);                    
                    }

                }
                else if (param is OPBoxPickupSuccessRes)
                {

                    // A negative PickupId clears all drop goods. Otherwise the picked slot is set
                    // to null, and GoodsInfos is dropped once the null slots equal the goods count
                    // minus the acquired indices: with 6 goods and 2 acquired, the fourth null
                    // drops it. A pickup notice is reported in both cases.
                    OPBoxPickupSuccessRes OP = (OPBoxPickupSuccessRes)param;

                    LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;
                    if (OP.PickupId < 0)
                    {
                        if (pdt.GoodsInfos != null && pdt.GoodsInfos.Count != 0)
                        {
                            pdt.GoodsInfos.Clear();
                            pdt.GoodsInfos = null;
                        }
                    }
                    else
                    {
                        if (pdt.GoodsInfos != null && pdt.GoodsInfos.Count != 0)
                        {
                            pdt.GoodsInfos[OP.PickupId] = null;
                            List<LJDtBox.LJGoodsInfo> goods = pdt.GoodsInfos.FindAll(good => good == null);
                            if (goods.Count == (pdt.GoodsInfos.Count - pdt.AcquiredGoodsIndex.Count))
                            {
                                pdt.GoodsInfos = null;
                            }
                        }
                    }
                    List<LJDtOperationParam> changeParams = new List<LJDtOperationParam>();
                    changeParams.Add(new OPBoxPickupSuccessNotice());
                    OnSetChangeResult(changeParams);
                }
            }

            /// <summary>
            /// Null boxes are skipped; once the rest are Prepared, the pending draw notice is
            /// reported.
            /// </summary>
            private void OnReItemPrepared()
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;
                if (pdt == null || pdt.boxes == null)
                {
                    return;
                }
                for (int i = 0, n = pdt.boxes.Count; i < n; ++i)
                {
                    if (pdt.boxes[i] == null)
                    {
                        continue;
                    }
                    if (!pdt.boxes[i].Prepared)
                    {
                        return;
                    }
                }

                OnSetChangeResult(changeParams);
            }
        }

        /// <summary>
        /// Chat and battle report handling. Subscription, sending and report fetches use the chat
        /// connection; blacklist edits and report sharing use the main one. Fetched reports are
        /// cached by id.
        /// </summary>
        protected class PartChat : LJData.Part
        {
            public PartChat(LJData data)
                : base(data)
            {

            }

            #region query
            protected override void QueryImp(LJDtQueryParam param)
            {
                QPChatInfo p = param as QPChatInfo;
                if (p == null)
                {
                    return;
                }

                Cymevel.Mercenary2.Data.Net.LJNetReqChatInfo msg = new Cymevel.Mercenary2.Data.Net.LJNetReqChatInfo ();
                LJPDtPlayerMe d = ( LJPDtPlayerMe ) data;
                d.netMgr.SendRequest ( msg );
            }

            /// <summary>
            /// Stores the blacklist and world chat usage. On the first load, marked by
            /// mIsNeedRequestChat, it subscribes to the private channel starting from the last
            /// viewed time. The query is reported without waiting for that subscription.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;
                if (param is OPChatInfoRes)
                {
                    OPChatInfoRes p = param as OPChatInfoRes;
                    if (p == null || p.Res == null)
                    {
                        return;
                    }
                    pdt.BlackList = p.Res.BlackList;
                    pdt.WorldChatTimes = p.Res.WorldUsedTimes;

                    string lastViewPrivateTime = LJPlayerSetting.Instance.LastViewPrivateTime;
                    if (pdt.mIsNeedRequestChat)
                    {
                        Cymevel.Mercenary2.Data.Net.LJNetReqChatSubscribeChannel msg = new Cymevel.Mercenary2.Data.Net.LJNetReqChatSubscribeChannel ();
                        msg.Channel = Cymevel.MercenarySoldier2.Protocols.LJChatChannelTypeEnum.Privacy;
                        if (!string.IsNullOrEmpty(lastViewPrivateTime))
                        {
                            // The stored time is parsed with long.Parse; with nothing stored, -1
                            // is sent as the history time.
                            msg.HistoryTime = long.Parse(LJPlayerSetting.Instance.LastViewPrivateTime);
                        }
                        else
                        {
                            msg.HistoryTime = -1;
                        }
                        pdt.netMgr.SendChatRequest ( msg );
                    }
                    OnSetQueryResult();
                }
            }
            #endregion

            /// <summary>
            /// A null param returns. Each branch builds one message and sends it on the chat
            /// connection or the main connection, as noted in the class comment.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
                if (param == null)
                {
                    return;
                }
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;
                if (param is OPSubscribeChannel)
                {
                    OPSubscribeChannel p = param as OPSubscribeChannel;
                    Cymevel.Mercenary2.Data.Net.LJNetReqChatSubscribeChannel msg = new Cymevel.Mercenary2.Data.Net.LJNetReqChatSubscribeChannel ();
                    msg.Channel = p.Channel;
                    msg.HistoryTime = p.HistoryTime;
                    pdt.netMgr.SendChatRequest ( msg );
                }
                else if (param is OPChatSendMessage)
                {
                    OPChatSendMessage p = param as OPChatSendMessage;
                    // The chat Param comes from the chat UI data, built with the literal string
                    // "null" for both names and an empty content.
                    string param1 = Cymevel.Mercenary2.UI.Data.LJUIDataChat.Instance.SetChatMsg(Cymevel.Mercenary2.UI.Data.LJUIDataChat.ChatType.chat, "null", "null", string.Empty);
                    Cymevel.Mercenary2.Data.Net.LJNetReqChatSendMessage msg = new Cymevel.Mercenary2.Data.Net.LJNetReqChatSendMessage ();
                    msg.Param = param1;
                    msg.Content = p.Content;
                    msg.PrivacyCharId = p.PrivacyCharId;
                    msg.PrivacyCharName = p.PrivacyCharName;
                    pdt.netMgr.SendChatRequest ( msg );
                }
                else if (param is OPAddBlackList)
                {
                    OPAddBlackList p = param as OPAddBlackList;
                    Cymevel.Mercenary2.Data.Net.LJNetReqChatAddBlacklist msg = new Cymevel.Mercenary2.Data.Net.LJNetReqChatAddBlacklist ();
                    msg.CharId = p.CharId;
                    pdt.netMgr.SendRequest ( msg );
                }
                else if (param is OPRemoveBlackList)
                {
                    OPRemoveBlackList p = param as OPRemoveBlackList;
                    Cymevel.Mercenary2.Data.Net.LJNetReqChatRemoveBlacklist msg = new Cymevel.Mercenary2.Data.Net.LJNetReqChatRemoveBlacklist ();
                    msg.CharId = p.CharId;
                    pdt.netMgr.SendRequest ( msg );
                }
                else if (param is OPReportShare)
                {
                    OPReportShare p = param as OPReportShare;
                    Cymevel.Mercenary2.Data.Net.LJNetReqReportShare msg = new Cymevel.Mercenary2.Data.Net.LJNetReqReportShare ();
                    msg.Type = p.Type;
                    msg.Id = p.DataId;
                    msg.ChannelType = p.ReportChannel;
                    msg.Content = p.ChatContent;
                    // The Param format depends on the report type. ResourceWarShare also sends
                    // empty content and id, leaving everything in Param, and other report types
                    // send Param unset.
                    if (msg.Type == LJBattleReportTypeEnum.ResourceWar)
                    {
                        msg.Param = Cymevel.Mercenary2.UI.Data.LJUIDataChat.Instance.SetChatMsg(Cymevel.Mercenary2.UI.Data.LJUIDataChat.ChatType.ResourcewarReport, p.UserNameAttack, p.UserNameDefense, p.ChatContent);
                    }
                    else if (msg.Type == LJBattleReportTypeEnum.ResourceWarShare)
                    {
                        msg.Param = Cymevel.Mercenary2.UI.Data.LJUIDataChat.Instance.SetChatMsg(Cymevel.Mercenary2.UI.Data.LJUIDataChat.ChatType.ResourceWarShareReport, p.UserNameAttack, p.UserNameDefense, p.ChatContent);
                        msg.Content = string.Empty;
                        msg.Id = string.Empty;

                    }
                    else if (msg.Type == LJBattleReportTypeEnum.Arena)
                    {
                        msg.Param = Cymevel.Mercenary2.UI.Data.LJUIDataChat.Instance.SetChatMsg(Cymevel.Mercenary2.UI.Data.LJUIDataChat.ChatType.warReport, p.UserNameAttack, p.UserNameDefense, p.ChatContent);
                    }
                    else if (msg.Type == LJBattleReportTypeEnum.Peaked)
                    {
                        msg.Param = Cymevel.Mercenary2.UI.Data.LJUIDataChat.Instance.SetChatMsg(Cymevel.Mercenary2.UI.Data.LJUIDataChat.ChatType.Peaked, p.UserNameAttack, p.UserNameDefense, p.ChatContent);
                    }
                    pdt.netMgr.SendRequest ( msg );
                }
                else if (param is OPReportGet)
                {
                    // A cached report is passed through SetChangeResultImp in a built result, so
                    // cached and fetched reports follow the same path.
                    OPReportGet p = param as OPReportGet;
                    if (pdt.Reports.ContainsKey(p.ReportId))
                    {
                        OPReportGetResult result = new OPReportGetResult();
                        result.Res = new Cymevel.Mercenary2.Data.Net.LJNetResReportGet ();
                        result.Res.BattleReportInfo = pdt.Reports[p.ReportId];
                        SetChangeResultImp(result);
                    }
                    else
                    {
                        Cymevel.Mercenary2.Data.Net.LJNetReqReportGet msg = new Cymevel.Mercenary2.Data.Net.LJNetReqReportGet ();
                        msg.Id = p.ReportId;
                        pdt.netMgr.SendChatRequest ( msg ) ;
                    }
                }
            }

            /// <summary>
            /// Builds changeParams and reports once at the end; types with no branch report an
            /// empty list.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;
                List<LJDtOperationParam> changeParams = new List<LJDtOperationParam>();

                if (param is OPSubscribeChannelRes)
                {
                    OPSubscribeChannelRes p = param as OPSubscribeChannelRes;
                    pdt.Channel = p.Res.Channel;
                    pdt.HistoryMessage = p.Res.HistoryMessage;
                    changeParams.Add(param);
                    // The first subscription reply after the login query sets HasNewChat from
                    // whether the private channel returned any history, then clears the flag so
                    // later replies skip this.
                    if (pdt.mIsNeedRequestChat)
                    {
                        if (p.Res.HistoryMessage != null && p.Res.HistoryMessage.Count > 0 && p.Res.Channel == LJChatChannelTypeEnum.Privacy)
                        {
                            Cymevel.Mercenary2.UI.Data.LJUIDataMain.Instance.SetNoticeType(Cymevel.Mercenary2.UI.Data.LJUIDataMain.NoticeType.HasNewChat, true);
                        }
                        else
                        {
                            Cymevel.Mercenary2.UI.Data.LJUIDataMain.Instance.SetNoticeType(Cymevel.Mercenary2.UI.Data.LJUIDataMain.NoticeType.HasNewChat, false);
                        }
                        pdt.mIsNeedRequestChat = false;
                    }
                }
                else if (param is OPChatSendMessageNotify)
                {
                    OPChatSendMessageNotify p = param as OPChatSendMessageNotify;
                    // The latest message's fields overwrite the previous one on the player object,
                    // where listeners read them.
                    pdt.MessageChannel = p.Res.Channel;
                    pdt.Param = p.Res.Param;
                    pdt.Content = p.Res.Content;
                    pdt.TargetContent = p.Res.TargetContent;
                    pdt.Sender = p.Res.Sender;
                    pdt.SendTime = p.Res.SendTime;
                    pdt.TargetInfo = p.Res.TargetInfo;
                    changeParams.Add(param);
                    // HasNewChat is raised for a private message from another character while the
                    // private channel is not open in the UI.
                    if (((p.Res.Channel == LJChatChannelTypeEnum.Privacy)) && (!Cymevel.Mercenary2.UI.Data.LJUIDataChat.Instance.inPrivaceChannel) && (pdt.CharId != pdt.Sender.CharId))
                    {
                        Cymevel.Mercenary2.UI.Data.LJUIDataMain.Instance.SetNoticeType(Cymevel.Mercenary2.UI.Data.LJUIDataMain.NoticeType.HasNewChat, true);
                    }
                }
                else if (param is OPAddBlackListRes)
                {
                    // Blacklist results change no local field here and are only reported.
                    changeParams.Add(param);
                }
                else if (param is OPRemoveBlackListRes)
                {
                    changeParams.Add(param);
                }
                else if ( param is OPReportGetResult)
                {
                    OPReportGetResult p = param as OPReportGetResult;
                    // Fetched reports are cached by id, so the next OPReportGet for that id is
                    // answered locally. Arena reports go to the arena data as a replay op, peaked
                    // reports to data id 205, and resource-war reports fill the fight UI data and
                    // start an auto fight.
                    if (!pdt.Reports.ContainsKey(p.Res.BattleReportInfo.Id))
                    {
                        pdt.Reports.Add(p.Res.BattleReportInfo.Id, p.Res.BattleReportInfo);
                    }
                    if (p.Res.BattleReportInfo != null && p.Res.BattleReportInfo.Type == LJBattleReportTypeEnum.Arena)
                    {
                        LJDtArena.OPArenaReplayReport arenaReplay = new LJDtArena.OPArenaReplayReport();
                        arenaReplay.ReportInfo = p.Res.BattleReportInfo;
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtArena, 
                            new LJDtOperationParam[] { arenaReplay }));
                    }

                    if ( p.Res.BattleReportInfo != null && p.Res.BattleReportInfo.Type == LJBattleReportTypeEnum.Peaked )
                    {
                        LJDtPeakedNessArena.OPPeakRecordReplayResult arenaReplay = new LJDtPeakedNessArena.OPPeakRecordReplayResult ();
                        arenaReplay.ReportInfo = p.Res.BattleReportInfo;
                        LJGame.Instance.SendMessage ( this, MsgTarget.Data, new LJMsgDtOperation ( 205,
                            new LJDtOperationParam[] { arenaReplay } ) );
                    }

                    if (p.Res.BattleReportInfo != null && p.Res.BattleReportInfo.Type == LJBattleReportTypeEnum.ResourceWar)
                    {
                        // One prepare result is created on first use and reused after that.
                        // Challenger, accepter and RandomSpeed are overwritten, with RandomSpeed
                        // parsed from a string.
                        if (Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.FightePrepareResult == null)
                        {
                            Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.FightePrepareResult = new Cymevel.MercenarySoldier2.Protocols.LJFightePrepareResultBaseProtocol();
                        }
                        Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.FightePrepareResult.Challenger =p.Res.BattleReportInfo.ChallengerWarCharInfo;
                        Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.FightePrepareResult.Accepter = p.Res.BattleReportInfo.AccepterWarCharInfo;
                        Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.FightePrepareResult.RandomSpeed = int.Parse(p.Res.BattleReportInfo.RandomSpeed);

                        // OperateMsg is JSON, read with JsonFx into the fight end record that the
                        // fight helper uses.
                        JsonFx.Json.JsonReader jsonReader = new JsonFx.Json.JsonReader(p.Res.BattleReportInfo.OperateMsg);
                        LJFighteEndBase End = jsonReader.Deserialize<LJFighteEndBase>();
                        LJUIHelperFight.Instance.FighteEndBase = End;
                        Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.IsCryptonym = p.Res.BattleReportInfo.IsCryptonym;
                        Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeroInfo = LJParsePlayerTools.ParsePlayer(Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.FightePrepareResult.Challenger);
                        Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeroInfo = LJParsePlayerTools.ParsePlayer(Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.FightePrepareResult.Accepter);
                        Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.CharId = Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeroInfo.Player.CharId;
                        // OtherPlayer is true when this character is neither the challenger nor
                        // the defender.
                        if (pdt.CharId != Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeroInfo.Player.CharId && pdt.CharId != Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeroInfo.Player.CharId)
                        {
                            Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.OtherPlayer = true;
                        }
                        else
                        {
                            Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.OtherPlayer = false;
                        }
                        // The old hero lists are cleared before being replaced by new lists from
                        // ConvertRecordHero, which may return null.
                        if (Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeros != null) Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeros.Clear();
                        Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeros = ConvertRecordHero(Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeroInfo);
                        if (Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeros != null) Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeros.Clear();
                        Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeros = ConvertRecordHero(Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeroInfo);

                        if (Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.WarItems != null)
                        {
                            Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.WarItems.Clear();
                        }
                        // War items hold the defender's UserItem ids under keys "1" and "2",
                        // skipping zero ids.
                        if (Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeroInfo.UserItem != null)
                        {
                            if (Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.WarItems == null)
                            {
                                Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.WarItems = new Dictionary<string, int>();
                            }
                            if (Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeroInfo.UserItem.ItemId1 != 0)
                            {
                                Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.WarItems["1"] = Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeroInfo.UserItem.ItemId1;
                            }
                            if (Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeroInfo.UserItem.ItemId2 != 0)
                            {
                                Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.WarItems["2"] = Cymevel.Mercenary2.UI.Data.LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeroInfo.UserItem.ItemId2;
                            }
                        }

                        // Starts the replay as a resource auto fight with an empty argument.
                        LJUIHelperFight.Instance.GoToFight(LJFightType.ResourceAutoFight, string.Empty);
                    }
                    changeParams.Add(param);
                }
                else if (param is OPReportShareRes)
                {
                    // A successful share counts as one world chat use, and the UI's world chat
                    // time and count are updated.
                    pdt.WorldChatTimes = pdt.WorldChatTimes + 1;
                    Cymevel.Mercenary2.UI.Data.LJUIDataChat.Instance.oldWorldTime = LJTime.ServerTime;
                    Cymevel.Mercenary2.UI.Data.LJUIDataChat.Instance.worldChatUseNum = pdt.WorldChatTimes;
                    changeParams.Add(param);
                }

                OnSetChangeResult(changeParams);
            }


            /// <summary>
            /// Returns null for a null player, missing hero lists or mismatched list lengths.
            /// Otherwise it builds one LJPDtHero per index, tagged with the owner's id and name,
            /// and sorts them by the tab's StandPosition in ascending order.
            /// </summary>
            public List<LJDtHero> ConvertRecordHero(LJParsePlayer parsePlayer)
            {

                if (parsePlayer == null)
                {
                    return null;
                }
                if (parsePlayer.Heroes == null || parsePlayer.HeroDetails == null)
                {
                    return null;
                }
                if (parsePlayer.Heroes.Count != parsePlayer.HeroDetails.Count)
                {
                    return null;
                }
                // Deserialize runs once for the whole player, and its dictionary is shared by
                // every ParsePlayerToDtHero call below.
                Dictionary<int, LJGameLivingAbstarct> NewHeroList = LJStringConvertPlayer.Deserialize(parsePlayer);
                List<LJDtHero> ResultList = new List<LJDtHero>();
                for (int i = 0; i < parsePlayer.Heroes.Count; i++)
                {
                    LJPDtHero item = LJParsePlayerTools.ParsePlayerToDtHero(parsePlayer, i, NewHeroList);
                    item.charID = parsePlayer.Player.CharId;
                    item.charName = parsePlayer.Player.CharName;
                    ResultList.Add(item);
                }
                ResultList.Sort(delegate(LJDtHero hero1, LJDtHero hero2)
                {
                    return hero1.Tab.StandPosition.CompareTo(hero2.Tab.StandPosition);
                });
                return ResultList;
            }
        }

        /// <summary>
        /// Exclusive-equipment materials. The query stores the material details dictionary. Compose
        /// and open-defend requests become net messages, and their results report notices built
        /// from the replies.
        /// </summary>
        protected class PartPlunder : LJData.Part
        {
            List<LJDtOperationParam> changeParams = null;
            public PartPlunder(LJData data)
                : base(data)
            {

            }
            #region query
            protected override void QueryImp(LJDtQueryParam param)
            {
                QPPlunderMaterialBag p = param as QPPlunderMaterialBag;
                if (p == null)
                {
                    return;
                }

                Cymevel.Mercenary2.Data.Net.LJNetReqLJExclusiveGetMaterialDetails msg = new Cymevel.Mercenary2.Data.Net.LJNetReqLJExclusiveGetMaterialDetails ();
                LJPDtPlayerMe d = ( LJPDtPlayerMe ) data;
                d.netMgr.SendRequest ( msg );
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                if (param is OPPlunderMaterialBagRes)
                {
                    OPPlunderMaterialBagRes p = param as OPPlunderMaterialBagRes;

                    if (p == null || p.Res == null)
                    {
                        return;
                    }
                    LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                    // The reply's dictionary replaces the old one; PartBase's
                    // OPExclusiveMaterialDetail branch later merges pushed updates into it.
                    pdt.MaterialDetails = p.Res.MaterialDetails;

                    OnSetQueryResult();
                }
            }
            #endregion

            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                if (param is OPExclusiveCompose)
                {
                    OPExclusiveCompose p = param as OPExclusiveCompose;
                    Cymevel.Mercenary2.Data.Net.LJNetReqLJExclusiveCompose msg = new Cymevel.Mercenary2.Data.Net.LJNetReqLJExclusiveCompose ();
                    msg.MaterialId = p.MaterialId;
                    pdt.netMgr.SendRequest ( msg );
                }
                if (param is OPExclusiveOpenDefend)
                {
                    OPExclusiveOpenDefend p = param as OPExclusiveOpenDefend;
                    Cymevel.Mercenary2.Data.Net.LJNetReqLJExclusiveOpenDefend msg = new Cymevel.Mercenary2.Data.Net.LJNetReqLJExclusiveOpenDefend ();
                    pdt.netMgr.SendRequest ( msg );
                }
            }

            /// <summary>
            /// changeParams is recreated for each result, and each branch reports right away.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;
                changeParams = new List<LJDtOperationParam>();

                if (param is OPExclusiveComposeRes)
                {
                    OPExclusiveComposeRes p = param as OPExclusiveComposeRes;
                    OPExclusiveComposeNotice notice = new OPExclusiveComposeNotice();
                    notice.MaterialId = p.Res.MaterialId;
                    changeParams.Add(notice);
                    OnSetChangeResult(changeParams);
                }
                if (param is OPExclusiveOpenDefendRes)
                {
                    OPExclusiveOpenDefendRes p = param as OPExclusiveOpenDefendRes;
                    OPExclusiveOpenDefendNotice notice = new OPExclusiveOpenDefendNotice();
                    notice.DefendEndTime = p.Res.DefendEndTime;
                    // The player's DefendEndTime is updated together with the notice.
                    pdt.DefendEndTime = p.Res.DefendEndTime;
                    changeParams.Add(notice);
                    OnSetChangeResult(changeParams);
                }
            }

        }


        /// <summary>
        /// Operating activities. Queries report at once with no request. Info changes add, remove
        /// and edit entries in OperatingActivities and then recompute the activity state. Reward
        /// collection sends a request and reports its result.
        /// </summary>
        protected class PartActivity : LJData.Part
        {
            public PartActivity(LJData data)
                : base(data)
            {

            }

            #region query
            protected override void QueryImp(LJDtQueryParam param)
            {
                // No request is sent; OnSetQueryResult runs at once with the activity list already
                // held.
                OnSetQueryResult();
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                OnSetQueryResult();
            }
            #endregion

            protected override void ChangeImp(LJDtOperationParam param)
            {
                // Collecting rewards sends the activity id and reward index; the result comes back
                // as OPActivitCollectRewardsResult.
                if (param is OPActivityCollectRewards)
                {
                    OPActivityCollectRewards p = param as OPActivityCollectRewards;
                    Cymevel.Mercenary2.Data.Net.LJNetReqCollectActivityRewards msg = new Cymevel.Mercenary2.Data.Net.LJNetReqCollectActivityRewards ();
                    msg.Id = p.id;
                    msg.Index = p.index;
                    ( (LJPDtPlayerMe) data ).netMgr.SendRequest ( msg );
                }
            }

            /// <summary>
            /// Activity changes must carry a changes record; a null one returns without reporting.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                if (param is OPActivityInfoChange)
                {
                    OPActivityInfoChange p = param as OPActivityInfoChange;
                    if (p.changes == null)
                    {
                        return;
                    }
                    ActivityChange(p.changes);
                    // The ActivityChange notice is toggled rather than set, so each change notice
                    // flips its current state.
                    Cymevel.Mercenary2.UI.Data.LJUIDataMain.Instance.SetNoticeType(Cymevel.Mercenary2.UI.Data.LJUIDataMain.NoticeType.ActivityChange, !Cymevel.Mercenary2.UI.Data.LJUIDataMain.Instance.GetNoticeTypeState(Cymevel.Mercenary2.UI.Data.LJUIDataMain.NoticeType.ActivityChange));

                    // When Changes has entries, a built OPActivitCollectRewardsResult with id 0 is
                    // reported.
                    if (p.changes.Changes != null && p.changes.Changes.Count > 0)
                    {
                        OPActivitCollectRewardsResult result = new OPActivitCollectRewardsResult();
                        result.id = 0;
                        List<LJDtOperationParam> changeParams = new List<LJDtOperationParam>();
                        changeParams.Add(result);
                        OnSetChangeResult(changeParams);
                    }
                }
                else if (param is OPActivitCollectRewardsResult)
                {
                    OPActivitCollectRewardsResult p = param as OPActivitCollectRewardsResult;
                    LJPDtPlayerMe pData = (LJPDtPlayerMe)data;
                    if (p.Changes != null)
                    {
                        ActivityChange(p.Changes);
                    }
                    List<LJDtOperationParam> changeParams = new List<LJDtOperationParam>();
                    changeParams.Add(p);
                    OnSetChangeResult(changeParams);
                }
            }

            /// <summary>
            /// Linear search returning the first activity with the id, or null.
            /// </summary>
            LJOperatingActivity FindActivity(long act_id)
            {
                LJPDtPlayerMe pData = (LJPDtPlayerMe)data;
                foreach (LJOperatingActivity act in pData.OperatingActivities)
                {
                    if (act.Id == act_id)
                    {
                        return act;
                    }
                }
                return null;
            }

            /// <summary>
            /// Applies additions first, replacing any entry with the same id, then deletions, then
            /// content changes. A content change can therefore target an activity added in the same
            /// batch, and a deletion can remove one. The activity state is recomputed after every
            /// batch.
            /// </summary>
            void ActivityChange(LJOperatingActivityChange changes)
            {
                LJPDtPlayerMe pData = (LJPDtPlayerMe)data;
                if (changes.News != null && changes.News.Count > 0)
                {
                    foreach (LJOperatingActivity act in changes.News)
                    {
                        LJOperatingActivity f = FindActivity(act.Id);
                        if (f != null)
                        {
                            pData.OperatingActivities.Remove(f);
                        }
                        // A replaced activity moves to the end of the list.
                        pData.OperatingActivities.Add(act);
                    }
                }

                if (changes.Deletes != null && changes.Deletes.Count > 0)
                {
                    // Deletions are collected first and removed afterwards, because removing from
                    // a List<T> during its foreach throws.
                    List<LJOperatingActivity> deletes = new List<LJOperatingActivity>();
                    foreach (LJOperatingActivity act in pData.OperatingActivities)
                    {
                        if (changes.Deletes.Contains(act.Id))
                        {
                            deletes.Add(act);
                        }
                    }
                    foreach (LJOperatingActivity act in deletes)
                    {
                        pData.OperatingActivities.Remove(act);
                    }
                }

                if (changes.Changes != null && changes.Changes.Count > 0)
                {
                    foreach (var change in changes.Changes)
                    {
                        // Change keys are activity ids as strings; long.Parse throws on any other
                        // text.
                        DoActivityChange(long.Parse(change.Key), change.Value);
                    }
                }
                pData.UpdateActivityState();
            }

            /// <summary>
            /// Replaces the Content of the first activity with this id; an unknown id is ignored.
            /// </summary>
            void DoActivityChange(long id, string change)
            {
                LJOperatingActivity operatingActivity = null;
                LJPDtPlayerMe pData = (LJPDtPlayerMe)data;
                foreach (LJOperatingActivity act in pData.OperatingActivities)
                {
                    if (act.Id == id)
                    {
                        operatingActivity = act;
                        break;
                    }
                }
                if (operatingActivity == null)
                {
                    return;
                }
                operatingActivity.Content = change;
            }
        }

        /// <summary>
        /// Ad views. The query reports at once; the view request carries no fields; the result
        /// stores the server's view count on the player.
        /// </summary>
        protected class PartUnityAds : LJData.Part
        {
            public PartUnityAds(LJData data)
                : base(data)
            {
            }

            protected List<LJDtOperationParam> changeStarParams = new List<LJDtOperationParam>();

            #region query
            protected override void QueryImp(LJDtQueryParam param)
            {
                OnSetQueryResult();
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                OnSetQueryResult();
            }
            #endregion

            /// <summary>
            /// Only OPUnityAdsView sends a request; other params do nothing.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                if (param is OPUnityAdsView)
                {
                    Cymevel.Mercenary2.Data.Net.LJNetReqViewUnityAds msg = new Cymevel.Mercenary2.Data.Net.LJNetReqViewUnityAds ();
                    pdt.netMgr.SendRequest ( msg );
                }
            }

            /// <summary>
            /// The reply's AlreadyVideoNum replaces the count set at login.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                LJPDtPlayerMe pdt = (LJPDtPlayerMe)data;

                if (param is OPUnityAdsViewResult)
                {
                    OPUnityAdsViewResult p = (OPUnityAdsViewResult)param;
                    pdt.AlreadyVideoNum = p.Res.AlreadyVideoNum;
                }
            }
        }
    }
}
