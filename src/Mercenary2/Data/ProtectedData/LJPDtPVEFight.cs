/*
 * Carries one PVE or activity fight from setup to report over two server queries that share state
 * on this object. The begin query stores MapId, MissionId and a copied lineup, and asks the data
 * layer for the mission and monster team tables. The end query reads all of these back, so it must
 * follow a begin query. FillFightEnd maps each reported fighter index to a hero id from the lineup
 * and, for monsters, to an id from those tables, and leaves monster ids out if the tables have not
 * arrived.
 */
using System.Collections.Generic;
using System.Linq;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    /// <summary>
    /// PVE and activity fights: the begin part sends the prepare request and keeps the battle
    /// setup; the end part sends the fight report and keeps the server's verdict.
    /// </summary>
    public class LJPDtPVEFight : LJDtPVEFight, LJIPDtNet, LJIProtectedData
    {
        public LJPDtPVEFight()
        {
            // One part answers both the PVE and activity begin types and their results; PartEnd
            // does the same for the end types.
            Part partBegin = new PartBegin(this);
            parts[typeof(QPBegin)] = partBegin;
            parts[typeof(OPBeginRes)] = partBegin;
            parts[typeof(QPActivityFightBegin)] = partBegin;
            parts[typeof(OPActivityFightBeginRes)] = partBegin;

            Part partEnd = new PartEnd(this);
            parts[typeof(QPEnd)] = partEnd;
            parts[typeof(OPEndRes)] = partEnd;
            parts[typeof(QPActivityFightEnd)] = partEnd;
            parts[typeof(OPActivityFightEndRes)] = partEnd;
        }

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

        protected class PartBegin : Part
        {
            public PartBegin(LJData data) : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtPVEFight p = (LJPDtPVEFight)this.data;
                // The mission and monster team tables give the end report its monster ids.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgMission, p.OnCfgQueried, new LJData.QPAll()));
                // This query and the one above are sent on every begin of either kind, whatever
                // the parameter type; OnCfgQueried keeps each answer according to its type.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgMonsterTeam, p.OnCfgQueried, new LJData.QPAll()));
                if (param is QPBegin)
                {
                    QPBegin qp = (QPBegin)param;
                    LJNetReqPVEFightPrepare req = new LJNetReqPVEFightPrepare();
                    req.MapId = qp.MapId;
                    req.MissionId = qp.MissionId;
                    req.LineupHeroIds = qp.HeroIds;
                    req.Friends = qp.Friends;
                    req.Pos1ConfigId = qp.Props1Id;
                    req.Pos2ConfigId = qp.Props2Id;
                    // MapId and MissionId are kept because the end request copies them from this
                    // object instead of from QPEnd.
                    p.MapId = qp.MapId;
                    p.MissionId = qp.MissionId;
                    // SetLineup copies the lists, so later edits by the caller do not shift the
                    // hero ids used in the report.
                    p.SetLineup(qp.HeroIds, qp.Friends);
                    p.netMgr.SendRequest(req);
                }
                else if (param is QPActivityFightBegin)
                {
                    QPActivityFightBegin qp = (QPActivityFightBegin)param;
                    LJNetReqActivityFight req = new LJNetReqActivityFight();
                    // The activity request carries type and level instead of map and mission, but
                    // the parameter's map and mission are still stored for the report's monster
                    // lookup.
                    req.ActivityType = (int)qp.FightType;
                    req.HardLevel = qp.Level;
                    req.LineupHeroIds = qp.HeroIds;
                    req.Friends = qp.Friends;
                    req.Pos1ConfigId = qp.Props1Id;
                    req.Pos2ConfigId = qp.Props2Id;
                    p.MapId = qp.MapId;
                    p.MissionId = qp.MissionId;
                    p.SetLineup(qp.HeroIds, qp.Friends);
                    p.netMgr.SendRequest(req);
                }
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtPVEFight p = (LJPDtPVEFight)this.data;
                LJFightePrepareResultBaseProtocol res = null;
                if (param is OPBeginRes)
                {
                    res = ((OPBeginRes)param).Res;
                }
                else if (param is OPActivityFightBeginRes)
                {
                    res = ((OPActivityFightBeginRes)param).Res;
                }
                // A result of neither type returns before OnSetQueryResult.
                if (res == null)
                {
                    return;
                }
                // Both sides, the seed and the per-wave items are stored exactly as the server
                // sent them.
                p.ChallengerDetail = res.Challenger;
                p.DefenderDetail = res.Accepter;
                p.RandomSeed = res.RandomSpeed;
                p.FightItems = res.FightItems;
                // The per-wave drops are the fight's goods too: an equipment id or else an item id,
                // as the alliance fight reads its drops.
                p.dropGoods = (res.FightItems ?? new List<List<LJFightDropItem>>()).Where(w => w != null).SelectMany(w => w)
                    .Select(d => new LJPDtDropGood(UI.Utils.LJUIUtils.Instance.GetEquipTab(d.ConfigId) != null ? DropGoodTypeEnum.Equipment : DropGoodTypeEnum.Item, (ushort)d.ConfigId, d.Num)).ToList();
                // For example, waves [[{ConfigId 101, Num 2}], null, [{ConfigId 7, Num 1}]] give
                // two drop goods: the null wave is skipped, and 101 becomes Equipment only if an
                // equipment tab exists for it. The query is reported only after dropGoods is
                // built.
                this.OnSetQueryResult();
            }

            /// <summary>
            /// Begin changes do nothing; this part acts only through queries.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
            }
        }

        protected class PartEnd : Part
        {
            public PartEnd(LJData data) : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtPVEFight p = (LJPDtPVEFight)this.data;
                if (param is QPEnd)
                {
                    QPEnd qp = (QPEnd)param;
                    LJNetReqPVEFightEnd req = new LJNetReqPVEFightEnd();
                    // The map and mission come from the last begin query, not from QPEnd.
                    req.MapId = p.MapId;
                    req.MissionId = p.MissionId;
                    // Hero damage goes in as qp.Damage and monster damage as null, so monsters get
                    // no AttackDemage in a PVE report.
                    p.FillFightEnd(req, qp.StarCount, qp.IsTimeOut, qp.HeroIndex, qp.HeroHp, qp.HeroEp, qp.HeroRebirth, qp.Damage,
                        qp.MonsterIndex, qp.MonsterHp, qp.MonsterEp, null, qp.FireSkillInput, qp.AutoBattleInput, qp.ClickItemInput, qp.ClickDropItemInput);
                    req.UsePos1 = qp.UsePos1;
                    req.UsePos2 = qp.UsePos2;
                    p.netMgr.SendRequest(req);
                }
                else if (param is QPActivityFightEnd)
                {
                    QPActivityFightEnd qp = (QPActivityFightEnd)param;
                    LJNetReqActivityFightEnd req = new LJNetReqActivityFightEnd();
                    // The activity report names no map or mission; its monster ids still come from
                    // the MissionId stored at begin.
                    req.ActivityType = (int)qp.FightType;
                    req.HardLevel = qp.Level;
                    // Both sides' total damages are passed here.
                    p.FillFightEnd(req, qp.StarCount, qp.IsTimeOut, qp.HeroIndex, qp.HeroHp, qp.HeroEp, qp.HeroRebirth, qp.HeroTotalDemages,
                        qp.MonsterIndex, qp.MonsterHp, qp.MonsterEp, qp.MonsterTotalDemages, qp.FireSkillInput, qp.AutoBattleInput, qp.ClickItemInput, qp.ClickDropItemInput);
                    req.UsePos1 = qp.UsePos1;
                    req.UsePos2 = qp.UsePos2;
                    p.netMgr.SendRequest(req);
                }
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtPVEFight p = (LJPDtPVEFight)this.data;
                if (param is OPEndRes)
                {
                    OPEndRes op = (OPEndRes)param;
                    p.WarResult = op.WarResult;
                    // The PVE result takes the star count from the server; the activity branch
                    // below leaves StarCount unchanged.
                    p.StarCount = op.StarCount;
                    this.OnSetQueryResult();
                }
                else if (param is OPActivityFightEndRes)
                {
                    OPActivityFightEndRes op = (OPActivityFightEndRes)param;
                    p.WarResult = op.Res.WarResult;
                    this.OnSetQueryResult();
                }
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
            }
        }

        /// <summary>
        /// Null until the table query sent at begin is answered; until then WaveMonsterIds returns
        /// no ids.
        /// </summary>
        private LJDtMissionCfg missionCfg;

        private LJDtMonsterTeamCfg monsterTeamCfg;

        private void OnCfgQueried(LJData data)
        {
            // Any other data type is ignored; a later answer of the same type replaces the stored
            // table.
            if (data is LJDtMissionCfg) missionCfg = (LJDtMissionCfg)data;
            else if (data is LJDtMonsterTeamCfg) monsterTeamCfg = (LJDtMonsterTeamCfg)data;
        }

        /// <summary>
        /// The monsters of the mission's wave in the order the battle places them (Monster1..5,
        /// empty places skipped), so a monster's index is its place here.
        /// </summary>
        private List<int> WaveMonsterIds(int wave)
        {
            List<int> ids = new List<int>();
            LJDtMissionTab mission = missionCfg != null ? missionCfg.GetTab(MissionId) as LJDtMissionTab : null;
            // The wave picks an entry of MonsterGroupID; a missing mission, table or tab, or a
            // wave beyond the list, leaves team null and the result empty.
            LJDtMonsterTeamTab team = mission != null && mission.MonsterGroupID != null && wave < mission.MonsterGroupID.Count && monsterTeamCfg != null
                ? monsterTeamCfg.GetTab(mission.MonsterGroupID[wave]) as LJDtMonsterTeamTab : null;
            if (team != null)
            {
                // For example, Monster1..5 of 7, 0, 9, 0, 0 give [7, 9], so index 1 means monster
                // 9.
                ids.AddRange(new int[] { team.Monster1, team.Monster2, team.Monster3, team.Monster4, team.Monster5 }.Where(id => id > 0));
            }
            return ids;
        }

        protected void SetLineup(List<int> heroIds, List<LJPveFriend> friends)
        {
            // Null inputs become empty lists; non-null ones are copied.
            LineupHeros = heroIds != null ? new List<int>(heroIds) : new List<int>();
            LineupFriends = friends != null ? new List<LJPveFriend>(friends) : new List<LJPveFriend>();
        }

        /// <summary>
        /// Writes the battle report: stars give the rank (3 stars Three ... 1 star One, none is a
        /// loss, Timeout when time ran out), fighters are listed by their original index, and the
        /// recorded player input is copied per round.
        /// </summary>
        protected void FillFightEnd(LJFighteEndBase req, byte starCount, bool isTimeOut,
            List<ushort> heroIndex, List<int> heroHp, List<ushort> heroEp, List<bool> heroRebirth, List<int> heroDamage,
            List<ushort> monsterIndex, List<int> monsterHp, List<ushort> monsterEp, List<int> monsterDamage,
            List<Dictionary<ushort, byte>> fireSkillInput, List<List<ushort>> autoBattleInput,
            List<Dictionary<ushort, int>> clickItemInput, List<Dictionary<ushort, int>> clickDropItemInput)
        {
            // Example: starCount 2 gives One + (2 - 1) = Two with Success; a count of 0 or
            // anything above 3 takes the else branch and reports a loss.
            if (starCount >= 1 && starCount <= 3)
            {
                req.WarRank = LJWarRankEnum.One + (starCount - 1);
                req.WarResult = LJWarResult.Success;
            }
            else
            {
                req.WarRank = isTimeOut ? LJWarRankEnum.Timeout : LJWarRankEnum.None;
                req.WarResult = LJWarResult.Fail;
            }
            // Only the heroes carry rebirth flags; monsters are passed null for them below.
            req.Challenger = ToFighters(heroIndex, heroHp, heroEp, heroRebirth, heroDamage, LineupHeros);
            // The battle records the input once per wave fought, so the last of them is the wave
            // whose monsters are reported.
            req.CurAccepterIndex = (short)(fireSkillInput != null && fireSkillInput.Count > 0 ? fireSkillInput.Count - 1 : 0);
            // Example: three rounds of fire-skill input give CurAccepterIndex 2, so monster ids
            // come from the third wave; no input at all gives wave 0.
            req.Accepter = ToFighters(monsterIndex, monsterHp, monsterEp, null, monsterDamage, WaveMonsterIds(req.CurAccepterIndex));
            req.FireSkillInfo = new List<List<LJFireSkillInput>>();
            // A null round becomes an empty list rather than being dropped, so the number of
            // rounds sent matches the number recorded.
            if (fireSkillInput != null)
            {
                foreach (Dictionary<ushort, byte> round in fireSkillInput)
                {
                    List<LJFireSkillInput> inputs = new List<LJFireSkillInput>();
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
            // The remaining inputs are passed on as the same list objects, and a null one becomes
            // an empty list.
            req.AutoBattleInfo = autoBattleInput != null ? autoBattleInput : new List<List<ushort>>();
            req.ClickItemInput = clickItemInput != null ? clickItemInput : new List<Dictionary<ushort, int>>();
            req.ClickDropItemInput = clickDropItemInput != null ? clickDropItemInput : new List<Dictionary<ushort, int>>();
        }

        private static List<LJFighterInfo> ToFighters(List<ushort> index, List<int> hp, List<ushort> ep, List<bool> reborn, List<int> damage, List<int> ids)
        {
            List<LJFighterInfo> fighters = new List<LJFighterInfo>();
            // No index list means no fighters, even if the other lists have entries.
            if (index == null)
            {
                return fighters;
            }
            for (int i = 0; i < index.Count; i++)
            {
                LJFighterInfo info = new LJFighterInfo();
                info.Index = index[i];
                // The id is looked up by the fighter's index value, not by its position; an index
                // past the end of ids leaves Id unset.
                if (ids != null && index[i] < ids.Count)
                {
                    info.Id = ids[index[i]];
                }
                // The stat lists are read by position i, and a shorter or null list leaves that
                // field unset. Example: index [2, 0], ids [11, 12, 13] and hp [50, 80] give
                // fighters (Index 2, Id 13, 50 hp) and (Index 0, Id 11, 80 hp).
                if (hp != null && i < hp.Count) info.CurHealth = hp[i];
                if (ep != null && i < ep.Count) info.CurEnergy = ep[i];
                if (reborn != null && i < reborn.Count) info.IsReborn = reborn[i];
                if (damage != null && i < damage.Count) info.AttackDemage = damage[i];
                fighters.Add(info);
            }
            return fighters;
        }
    }
}
