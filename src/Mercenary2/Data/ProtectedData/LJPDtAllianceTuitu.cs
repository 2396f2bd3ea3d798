/*
 * Keeps the alliance war state and turns its queries and operations into network requests. The
 * constructor keys each query, operation and reply param type to a Part object: one PartInfo for
 * chapters and chapter actions, one PartGoods for goods, and a separate PartList or PartFight
 * instance for each list and each fight step, so each instance has its own state field. Each
 * part's QueryImp or ChangeImp sends a request through netMgr. The reply param handed to
 * SetQueryResult or SetChangeResult writes the data fields and reaches handlers through
 * OnSetQueryResult or OnSetChangeResult. A fight end depends on the fight begin query having run
 * first, because it reads the map id and hero lineup that the begin query stored.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.MercenarySoldier2.Protocols;
using JsonFx.Json;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    /// <summary>
    /// Alliance war ("tuitu"): the chapters, their current fighter and damage lists, the goods
    /// the chapters drop and their distribution, and the fights themselves. Each kind of data
    /// is its own part, so each list is fetched once and answered from cache afterwards.
    /// </summary>
    public class LJPDtAllianceTuitu : LJDtAllianceTuitu, LJIPDtNet, LJIProtectedData
    {
        /// <summary>
        /// Each reply type shares a part with its request type, so one part instance handles both
        /// halves of an exchange.
        /// </summary>
        public LJPDtAllianceTuitu()
        {
            Part partInfo = new PartInfo(this);
            parts[typeof(QPAllianceTuitu)] = partInfo;
            parts[typeof(QPAllianceTuituRes)] = partInfo;
            parts[typeof(OPAllianceTuituReset)] = partInfo;
            parts[typeof(OPAllianceTuituResetRes)] = partInfo;
            parts[typeof(OPAllianceTuituOpen)] = partInfo;
            parts[typeof(OPAllianceTuituOpenRes)] = partInfo;
            parts[typeof(OPAllianceTuituEnter)] = partInfo;
            parts[typeof(OPAllianceTuituEnterRes)] = partInfo;
            parts[typeof(OPAllianceTuituCurFightPlayer)] = partInfo;
            parts[typeof(OPAllianceTuituCurFightPlayerRes)] = partInfo;

            // A new PartList is created for each list rather than one shared instance, so each
            // list's state is tracked apart.
            Part partDamage = new PartList(this);
            parts[typeof(QPAllianceTuituDamage)] = partDamage;
            parts[typeof(QPAllianceTuituDamageRes)] = partDamage;

            // This damage list and the one above both write FighterDamageInfos, so readers see
            // whichever reply arrived last.
            Part partWarDamage = new PartList(this);
            parts[typeof(QPAllianceWarDamage)] = partWarDamage;
            parts[typeof(QPAllianceWarDamageRes)] = partWarDamage;

            Part partGoods = new PartGoods(this);
            parts[typeof(QPAllianceTuituGoodInfo)] = partGoods;
            parts[typeof(QPAllianceTuituGoodInfoRes)] = partGoods;
            parts[typeof(OPAllianceTuituApplyGood)] = partGoods;
            parts[typeof(QPAllianceTuituApplyGoodRes)] = partGoods;
            parts[typeof(OPAllianceTuituAssignGood)] = partGoods;
            parts[typeof(OPAllianceTuituAssignGoodRes)] = partGoods;

            Part partApplyQueue = new PartList(this);
            parts[typeof(QPAllianceTuituApplyGoodQueue)] = partApplyQueue;
            parts[typeof(QPAllianceTuituApplyGoodQueueRes)] = partApplyQueue;

            Part partAssignRecord = new PartList(this);
            parts[typeof(QPAllianceTuituAssignRecord)] = partAssignRecord;
            parts[typeof(QPAllianceTuituAssignRecordRes)] = partAssignRecord;

            // Begin, end and replay each get their own PartFight, so their states stay separate.
            Part partFightBegin = new PartFight(this);
            parts[typeof(QPAllianceTuituFightBegin)] = partFightBegin;
            parts[typeof(QPAllianceTuituFightBeginRes)] = partFightBegin;

            Part partFightEnd = new PartFight(this);
            parts[typeof(QPAllianceTuituFightEnd)] = partFightEnd;
            parts[typeof(QPAllianceTuituFightEndRes)] = partFightEnd;

            Part partFightRecord = new PartFight(this);
            parts[typeof(QPAllianceFightRecord)] = partFightRecord;
            parts[typeof(QPAllianceFightRecordRes)] = partFightRecord;
        }

        /// <summary>
        /// Must be called before any query or change, because every part sends through this netMgr.
        /// </summary>
        public void SetNetManager(LJNetManager netMgr)
        {
            this.netMgr = netMgr;
        }

        public void Query(List<LJDtQueryParam> queryParams, DataQueryHandler queryHandler)
        {
            this.QueryImp(queryParams, queryHandler);
        }

        public void SetQueryResult(List<LJDtOperationParam> operationParams)
        {
            this.SetQueryResultImp(operationParams);
        }

        public void Change(List<LJDtOperationParam> operationParams)
        {
            this.ChangeImp(operationParams);
        }

        public void SetChangeResult(List<LJDtOperationParam> operationParams)
        {
            this.SetChangeResultImp(operationParams);
        }

        public void AddChangeHandler(DataChangeHandler handler)
        {
            this.AddChangeHandlerImp(handler);
        }

        public void DelChangeHandler(DataChangeHandler handler)
        {
            this.DelChangeHandlerImp(handler);
        }

        /// <summary>
        /// Replaces the chapter with the same id, or adds it.
        /// </summary>
        protected void UpdateWarInfo(LJAllianceWarInfo info)
        {
            // A null chapter is ignored, and the list stays as it was.
            if (info == null)
            {
                return;
            }
            if (AllianceWarInfos == null)
            {
                AllianceWarInfos = new List<LJAllianceWarInfo>();
            }
            // Chapters are matched by ChapterId. With chapters 1 and 2 stored, an update for 2
            // overwrites that entry in place, and an update for 3 is appended.
            int index = AllianceWarInfos.FindIndex(x => x.ChapterId == info.ChapterId);
            if (index >= 0)
            {
                AllianceWarInfos[index] = info;
            }
            else
            {
                AllianceWarInfos.Add(info);
            }
        }

        protected class PartInfo : Part
        {
            public PartInfo(LJData data) : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtAllianceTuitu p = (LJPDtAllianceTuitu)this.data;
                // One request without params fetches every chapter, whatever the query param
                // holds.
                p.netMgr.SendRequest(new LJNetReqAllianceTuitu());
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtAllianceTuitu p = (LJPDtAllianceTuitu)this.data;
                if (param is QPAllianceTuituRes)
                {
                    LJNetResAllianceTuitu res = ((QPAllianceTuituRes)param).res;
                    // The whole chapter list is replaced by the reply's list, or by an empty list
                    // when the reply has none.
                    p.AllianceWarInfos = res.AllianceWarInfos != null ? res.AllianceWarInfos : new List<LJAllianceWarInfo>();
                    // Challenge counts are rebuilt from scratch on each reply.
                    p.ChallengeTimes = new Dictionary<int, int>();
                    if (res.ChallengeTimes != null)
                    {
                        foreach (KeyValuePair<string, int> pair in res.ChallengeTimes)
                        {
                            int chapterId;
                            // The reply keys chapters by string. A key such as "3" becomes chapter
                            // 3, and a key that does not parse as an int is dropped.
                            if (int.TryParse(pair.Key, out chapterId))
                            {
                                p.ChallengeTimes[chapterId] = pair.Value;
                            }
                        }
                    }
                    p.NextAssignTime = res.NextAssignTime;
                    p.NextAutoAssignTime = res.NextAutoAssignTime;
                    this.OnSetQueryResult();
                }
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJPDtAllianceTuitu p = (LJPDtAllianceTuitu)this.data;
                // Reset, open, enter and current-fighter requests all carry only the chapter id;
                // any other param type sends nothing.
                if (param is OPAllianceTuituReset)
                {
                    LJNetReqAllianceTuituReset req = new LJNetReqAllianceTuituReset();
                    req.ChapterId = ((OPAllianceTuituReset)param).ChapterId;
                    p.netMgr.SendRequest(req);
                }
                else if (param is OPAllianceTuituOpen)
                {
                    LJNetReqOpenAllianceTuitu req = new LJNetReqOpenAllianceTuitu();
                    req.ChapterId = ((OPAllianceTuituOpen)param).ChapterId;
                    p.netMgr.SendRequest(req);
                }
                else if (param is OPAllianceTuituEnter)
                {
                    LJNetReqAllianceTuituEnter req = new LJNetReqAllianceTuituEnter();
                    req.ChapterId = ((OPAllianceTuituEnter)param).ChapterId;
                    p.netMgr.SendRequest(req);
                }
                else if (param is OPAllianceTuituCurFightPlayer)
                {
                    LJNetReqAllianceTuituCurFightPlayer req = new LJNetReqAllianceTuituCurFightPlayer();
                    req.ChapterId = ((OPAllianceTuituCurFightPlayer)param).ChapterId;
                    p.netMgr.SendRequest(req);
                }
            }

            /// <summary>
            /// A reset or an opened chapter replaces that chapter and is announced as a reset
            /// notice with the contribution spent.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                LJPDtAllianceTuitu p = (LJPDtAllianceTuitu)this.data;
                List<LJDtOperationParam> opList = new List<LJDtOperationParam>();
                // Set only for reset and open replies; enter and current-fighter replies leave it
                // null, so no notice is added for them.
                LJAllianceWarInfo changed = null;
                int contribution = 0;
                if (param is OPAllianceTuituResetRes)
                {
                    LJNetResAllianceTuituReset res = ((OPAllianceTuituResetRes)param).res;
                    changed = res.AllianceWarInfo;
                    contribution = res.Contribution;
                }
                else if (param is OPAllianceTuituOpenRes)
                {
                    LJNetResOpenAllianceTuitu res = ((OPAllianceTuituOpenRes)param).res;
                    changed = res.AllianceWarInfo;
                    contribution = res.Contribution;
                }
                else if (param is OPAllianceTuituEnterRes)
                {
                    // Read from the reply param itself rather than from a protocol object.
                    p.FirstEnterTime = ((OPAllianceTuituEnterRes)param).FirstEnterTime;
                }
                else if (param is OPAllianceTuituCurFightPlayerRes)
                {
                    LJNetResAllianceTuituCurFightPlayer res = ((OPAllianceTuituCurFightPlayerRes)param).res;
                    // The current-fighter reply also overwrites Accepter, which the fight replies
                    // write too.
                    p.CurPlayerInfo = res.CurPlayerInfo;
                    p.Accepter = res.Accepter;
                }
                // The reply param goes first, so handlers get it before the notice built below.
                opList.Add(param);
                if (changed != null)
                {
                    // The stored chapter is updated before handlers run, so the notice and
                    // AllianceWarInfos agree when they are read.
                    p.UpdateWarInfo(changed);
                    OPAllianceTuituResetResNotice notice = new OPAllianceTuituResetResNotice();
                    notice.ChangeWarInfo = changed;
                    notice.Contribution = contribution;
                    opList.Add(notice);
                }
                this.OnSetChangeResult(opList);
            }
        }

        /// <summary>
        /// Lists fetched on demand: damage ranking, one mission's damage, a good's applicants and
        /// the distribution record. Each query asks again, since the lists change during the war.
        /// </summary>
        protected class PartList : Part
        {
            public PartList(LJData data) : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtAllianceTuitu p = (LJPDtAllianceTuitu)this.data;
                // Each list query sends its own request with the keys it needs; the assign record
                // request takes none.
                if (param is QPAllianceTuituDamage)
                {
                    LJNetReqAllianceTuituDamage req = new LJNetReqAllianceTuituDamage();
                    req.ChapterId = ((QPAllianceTuituDamage)param).ChapterId;
                    p.netMgr.SendRequest(req);
                }
                else if (param is QPAllianceWarDamage)
                {
                    QPAllianceWarDamage qp = (QPAllianceWarDamage)param;
                    LJNetReqAllianceWarDamage req = new LJNetReqAllianceWarDamage();
                    req.ChapterId = qp.ChapterId;
                    // The param's field is spelled MissonId; it fills the request's MissionId.
                    req.MissionId = qp.MissonId;
                    p.netMgr.SendRequest(req);
                }
                else if (param is QPAllianceTuituApplyGoodQueue)
                {
                    LJNetReqAllianceTuituApplyGoodQueue req = new LJNetReqAllianceTuituApplyGoodQueue();
                    req.GoodsId = ((QPAllianceTuituApplyGoodQueue)param).GoodsId;
                    p.netMgr.SendRequest(req);
                }
                else if (param is QPAllianceTuituAssignRecord)
                {
                    p.netMgr.SendRequest(new LJNetReqAllianceTuituAssignRecord());
                }
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtAllianceTuitu p = (LJPDtAllianceTuitu)this.data;
                if (param is QPAllianceTuituDamageRes)
                {
                    p.FighterDamageInfos = ((QPAllianceTuituDamageRes)param).res.FighterDamageInfos;
                }
                else if (param is QPAllianceWarDamageRes)
                {
                    p.FighterDamageInfos = ((QPAllianceWarDamageRes)param).res.FighterDamageInfos;
                }
                else if (param is QPAllianceTuituApplyGoodQueueRes)
                {
                    LJNetResAllianceTuituApplyGoodQueue res = ((QPAllianceTuituApplyGoodQueueRes)param).res;
                    // GoodsId is taken from the reply, so it names the good whose applicants
                    // FighterInfos now holds.
                    p.GoodsId = res.GoodsId;
                    p.FighterInfos = res.GoodsApplyList;
                }
                else if (param is QPAllianceTuituAssignRecordRes)
                {
                    // The record list is replaced on each reply, and it stays empty when the reply
                    // has none.
                    p.GoodsAssignRecord = new List<LJGoodsAssignRecord>();
                    List<string> records = ((QPAllianceTuituAssignRecordRes)param).res.GoodsAssignRecord;
                    if (records != null)
                    {
                        foreach (string record in records)
                        {
                            // Each record arrives as a JSON string and is read into
                            // LJGoodsAssignRecord with JsonFx; a string that gives null through
                            // the as cast is skipped.
                            LJGoodsAssignRecord item = new JsonReader(record).Deserialize(typeof(LJGoodsAssignRecord)) as LJGoodsAssignRecord;
                            if (item != null)
                            {
                                p.GoodsAssignRecord.Add(item);
                            }
                        }
                    }
                }
                else
                {
                    // An unlisted reply type returns here, before OnSetQueryResult and the state
                    // reset.
                    return;
                }
                this.OnSetQueryResult();
                // Set after OnSetQueryResult, so it overrides any state that call left on this
                // part.
                this.state = StateEnum.None;
            }

            /// <summary>
            /// Lists are only queried, so these parts ignore change operations.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
            }
        }

        protected class PartGoods : Part
        {
            public PartGoods(LJData data) : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtAllianceTuitu p = (LJPDtAllianceTuitu)this.data;
                // Goods info is fetched with one request without params.
                p.netMgr.SendRequest(new LJNetReqAllianceTuituGoodInfo());
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtAllianceTuitu p = (LJPDtAllianceTuitu)this.data;
                if (param is QPAllianceTuituGoodInfoRes)
                {
                    LJNetResAllianceTuituGoodInfo res = ((QPAllianceTuituGoodInfoRes)param).res;
                    p.GoodsInfo = res.GoodsInfos;
                    p.ApplyNum = res.ApplyNum;
                    p.GoodsId = res.GoodsId;
                    p.ApplyRank = res.ApplyRanking;
                    this.OnSetQueryResult();
                }
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJPDtAllianceTuitu p = (LJPDtAllianceTuitu)this.data;
                if (param is OPAllianceTuituApplyGood)
                {
                    OPAllianceTuituApplyGood op = (OPAllianceTuituApplyGood)param;
                    LJNetReqAllianceTuituApplyGood req = new LJNetReqAllianceTuituApplyGood();
                    req.ChapterId = op.ChapterId;
                    req.GoodsId = op.GoodId;
                    // GoodsId is set when the apply is sent, before any reply arrives, so it names
                    // the good just applied for.
                    p.GoodsId = op.GoodId;
                    p.netMgr.SendRequest(req);
                }
                else if (param is OPAllianceTuituAssignGood)
                {
                    OPAllianceTuituAssignGood op = (OPAllianceTuituAssignGood)param;
                    LJNetReqAllianceTuituAssignGood req = new LJNetReqAllianceTuituAssignGood();
                    // The request carries the character id as a string, so it is converted here.
                    req.CharId = op.CharId.ToString();
                    req.GoodsId = op.GoodId;
                    p.netMgr.SendRequest(req);
                }
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                LJPDtAllianceTuitu p = (LJPDtAllianceTuitu)this.data;
                List<LJDtOperationParam> opList = new List<LJDtOperationParam>();
                if (param is OPAllianceTuituAssignGoodRes)
                {
                    // An assign reply replaces NextAssignTime with the server's value; apply
                    // replies change no field.
                    p.NextAssignTime = ((OPAllianceTuituAssignGoodRes)param).res.NextAssignTime;
                }
                // Every reply is forwarded to handlers, whatever its type.
                opList.Add(param);
                this.OnSetChangeResult(opList);
            }
        }

        /// <summary>
        /// A fight's start, end or recorded replay. Each is asked with Refresh by the battle, and
        /// the battle reads the stored fight when the query completes.
        /// </summary>
        protected class PartFight : Part
        {
            public PartFight(LJData data) : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtAllianceTuitu p = (LJPDtAllianceTuitu)this.data;
                if (param is QPAllianceTuituFightBegin)
                {
                    QPAllianceTuituFightBegin qp = (QPAllianceTuituFightBegin)param;
                    LJNetReqAllianceTuituFightBegin req = new LJNetReqAllianceTuituFightBegin();
                    // The query's MapId is sent as the request's ChapterId.
                    req.ChapterId = qp.MapId;
                    req.LineupHeroIds = qp.LineupHeroIds;
                    req.Friends = qp.Friends;
                    req.Pos1ConfigId = qp.Props1Id;
                    req.Pos2ConfigId = qp.Props2Id;
                    // Map id, mission id and lineup are stored before the request goes out,
                    // because the fight end query and FillFightEnd read them later.
                    p.CurMapId = qp.MapId;
                    p.CurReqMissionId = qp.MissionId;
                    // Copies of the lineup lists are kept, with empty lists in place of null, so
                    // FillFightEnd can index LineupHeros without a null check.
                    p.LineupHeros = qp.LineupHeroIds != null ? new List<int>(qp.LineupHeroIds) : new List<int>();
                    p.LineupFriends = qp.Friends != null ? new List<LJPveFriend>(qp.Friends) : new List<LJPveFriend>();
                    p.netMgr.SendRequest(req);
                }
                else if (param is QPAllianceTuituFightEnd)
                {
                    QPAllianceTuituFightEnd qp = (QPAllianceTuituFightEnd)param;
                    LJNetReqAllianceTuituFightEnd req = new LJNetReqAllianceTuituFightEnd();
                    // The chapter comes from the map id stored by the begin query, not from the
                    // end query.
                    req.ChapterId = p.CurMapId;
                    // The round is narrowed to short for the request.
                    req.CurAccepterIndex = (short)qp.CurRound;
                    // Fills in the result, rank, fighters and recorded inputs from the end query.
                    p.FillFightEnd(req, qp);
                    p.netMgr.SendRequest(req);
                }
                else if (param is QPAllianceFightRecord)
                {
                    QPAllianceFightRecord qp = (QPAllianceFightRecord)param;
                    LJNetReqAllianceFightRecord req = new LJNetReqAllianceFightRecord();
                    req.ChapterId = qp.ChapterId;
                    req.MissionId = qp.MissionId;
                    req.Ranking = qp.Ranking;
                    p.netMgr.SendRequest(req);
                }
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtAllianceTuitu p = (LJPDtAllianceTuitu)this.data;
                if (param is QPAllianceTuituFightBeginRes)
                {
                    LJNetResAllianceTuituFightBegin res = ((QPAllianceTuituFightBeginRes)param).res;
                    // The reply's RandomSpeed field is stored as RandomSeed.
                    p.RandomSeed = res.RandomSpeed;
                    p.FightItems = res.FightItems;
                    p.Challenger = res.Challenger;
                    p.Accepter = res.Accepter;
                    p.PlayerDropItemList = res.PlayerDropItems;
                    p.GuildDropItemList = res.GuildDropItems;
                }
                else if (param is QPAllianceTuituFightEndRes)
                {
                    LJNetResAllianceTuituFightEnd res = ((QPAllianceTuituFightEndRes)param).res;
                    p.WarResult = res.WarResult;
                    p.Damage = res.DamageValue;
                    p.GetMoney = res.Gold;
                    // Accepter is overwritten by each fight reply, so it holds the state from the
                    // latest one.
                    p.Accepter = res.Accepter;
                }
                else if (param is QPAllianceFightRecordRes)
                {
                    LJNetResAllianceFightRecord res = ((QPAllianceFightRecordRes)param).Res;
                    p.RandomSeed = res.RandomSpeed;
                    p.Challenger = res.Challenger;
                    p.Accepter = res.Accepter;
                    // The replay arrives as a JSON fight end report; null or empty text leaves
                    // FightRecordInfo null.
                    p.FightRecordInfo = string.IsNullOrEmpty(res.FightEnd) ? null : new JsonReader(res.FightEnd).Deserialize(typeof(LJFighteEndBase)) as LJFighteEndBase;
                    // Without a record the three input fields are not touched and keep whatever
                    // they held before.
                    if (p.FightRecordInfo != null)
                    {
                        p.FireSkillInfo = p.FightRecordInfo.FireSkillInfo;
                        p.AutoBattleInfo = p.FightRecordInfo.AutoBattleInfo;
                        p.ClickItemInput = p.FightRecordInfo.ClickItemInput;
                    }
                }
                else
                {
                    // Unlisted reply types return without calling OnSetQueryResult.
                    return;
                }
                this.OnSetQueryResult();
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
            }
        }

        /// <summary>
        /// Same report as a PVE fight end: heroes and monsters by original index, with the
        /// recorded input per round.
        /// </summary>
        protected void FillFightEnd(LJFighteEndBase req, QPAllianceTuituFightEnd qp)
        {
            // Any star count above zero counts as a win.
            bool win = qp.StarCount > 0;
            req.WarResult = win ? LJWarResult.Success : LJWarResult.Fail;
            // Win ranks grow with stars, capped at 3: one star gives One, two give One + 1, and
            // five give One + 2. A loss is Timeout when the fight timed out, otherwise None.
            req.WarRank = win ? LJWarRankEnum.One + (Math.Min((int)qp.StarCount, 3) - 1) : (qp.IsTimeOut ? LJWarRankEnum.Timeout : LJWarRankEnum.None);
            req.Challenger = new List<LJFighterInfo>();
            if (qp.HeroIndex != null)
            {
                for (int i = 0; i < qp.HeroIndex.Count; i++)
                {
                    LJFighterInfo info = new LJFighterInfo();
                    info.Index = qp.HeroIndex[i];
                    // HeroIndex values index the stored lineup. With LineupHeros [101, 102, 103]
                    // and HeroIndex [2, 0], the first entry gets Index 2 and Id 103. An index past
                    // the lineup's end leaves Id unset.
                    if (qp.HeroIndex[i] < LineupHeros.Count) info.Id = LineupHeros[qp.HeroIndex[i]];
                    // HP, energy, rebirth and damage are read by position i in HeroIndex, not by
                    // the hero's index; a list that is null or too short leaves that field at its
                    // default.
                    if (qp.HeroHp != null && i < qp.HeroHp.Count) info.CurHealth = qp.HeroHp[i];
                    if (qp.HeroEp != null && i < qp.HeroEp.Count) info.CurEnergy = qp.HeroEp[i];
                    if (qp.HeroRebirth != null && i < qp.HeroRebirth.Count) info.IsReborn = qp.HeroRebirth[i];
                    if (qp.Damage != null && i < qp.Damage.Count) info.AttackDemage = qp.Damage[i];
                    req.Challenger.Add(info);
                }
            }
            // Monsters get no Id, only their index, HP and energy, read by position in the same
            // way as heroes.
            req.Accepter = new List<LJFighterInfo>();
            if (qp.MonsterIndex != null)
            {
                for (int i = 0; i < qp.MonsterIndex.Count; i++)
                {
                    LJFighterInfo info = new LJFighterInfo();
                    info.Index = qp.MonsterIndex[i];
                    if (qp.MonsterHp != null && i < qp.MonsterHp.Count) info.CurHealth = qp.MonsterHp[i];
                    if (qp.MonsterEp != null && i < qp.MonsterEp.Count) info.CurEnergy = qp.MonsterEp[i];
                    req.Accepter.Add(info);
                }
            }
            // Each round's dictionary becomes one list of LJFireSkillInput built from its key and
            // value pairs, in the order the dictionary enumerates them.
            req.FireSkillInfo = new List<List<LJFireSkillInput>>();
            if (qp.FireSkillInput != null)
            {
                foreach (Dictionary<ushort, byte> round in qp.FireSkillInput)
                {
                    List<LJFireSkillInput> inputs = new List<LJFireSkillInput>();
                    // A null round still adds an empty list, so round positions stay aligned.
                    if (round != null)
                    {
                        foreach (KeyValuePair<ushort, byte> pair in round)
                        {
                            inputs.Add(new LJFireSkillInput(pair.Key, pair.Value));
                        }
                    }
                    req.FireSkillInfo.Add(inputs);
                }
            }
            // Null input lists are sent as empty lists.
            req.AutoBattleInfo = qp.AutoBattleInput != null ? qp.AutoBattleInput : new List<List<ushort>>();
            req.ClickItemInput = qp.ClickItemInput != null ? qp.ClickItemInput : new List<Dictionary<ushort, int>>();
            req.ClickDropItemInput = qp.ClickDropItemInput != null ? qp.ClickDropItemInput : new List<Dictionary<ushort, int>>();
            // The item slot flags are copied as they are, with no default applied.
            req.UsePos1 = qp.UsePos1;
            req.UsePos2 = qp.UsePos2;
        }
    }
}
