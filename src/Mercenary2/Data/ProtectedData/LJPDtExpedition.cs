/*
 * Client-side expedition data that turns expedition queries and operations into network requests
 * and folds the server's responses back into local state. The constructor maps every expedition
 * parameter type, plus LJData.QPAll, to one shared PartBase instance, and the public interface
 * methods only forward to the base *Imp methods. PartBase.QueryImp and ChangeImp send requests
 * through netMgr. The matching responses arrive through SetQueryResultImp and SetChangeResultImp,
 * which update the fought heroes, enemy data, mercenary data and the LJUIDataExpedition cache
 * before calling the base OnSetQueryResult or OnSetChangeResult. SetNetManager has to run before
 * any query or change that sends a request, since every send goes through netMgr.
 */
namespace Cymevel.Mercenary2.Data.ProtectedData
{
    using Cymevel.Mercenary2.Data;
    using Cymevel.Mercenary2.Data.Net;
    using Cymevel.Mercenary2.Load;
    using Cymevel.Mercenary2.Message;
    using Cymevel.Mercenary2.UI.Data;
    using Cymevel.MercenarySoldier2.Domain;
    using Cymevel.MercenarySoldier2.Protocols;
    using System;
    using System.Collections.Generic;

    public class LJPDtExpedition : LJDtExpedition, LJIPDtNet, LJIProtectedData
    {
        public LJPDtExpedition()
        {
            // One PartBase serves all of the registered types, so its private fields, such as
            // _heroCfg, are shared across every expedition query and operation.
            PartBase base2 = new PartBase(this);
            base.parts[typeof(LJDtExpedition.QPExpeditionInfo)] = base2;
            base.parts[typeof(LJDtExpedition.OPExpeditionInfoRes)] = base2;
            base.parts[typeof(LJDtExpedition.QPExpeditionFight)] = base2;
            base.parts[typeof(LJDtExpedition.OPExpeditionFightRes)] = base2;
            base.parts[typeof(LJDtExpedition.OPExpeditionReset)] = base2;
            base.parts[typeof(LJDtExpedition.OPExpeditionResetRes)] = base2;
            base.parts[typeof(LJDtExpedition.OPExpeditionRelive)] = base2;
            base.parts[typeof(LJDtExpedition.OPExpeditionReliveRes)] = base2;
            base.parts[typeof(LJDtExpedition.QPExpeditionFightEnd)] = base2;
            base.parts[typeof(LJDtExpedition.OPExpeditionFightEndRes)] = base2;
            base.parts[typeof(LJDtExpedition.OPExpeditionDrawReward)] = base2;
            base.parts[typeof(LJDtExpedition.OPExpeditionDrawRewardRes)] = base2;
            base.parts[typeof(LJDtExpedition.OPExpeditionDrawRewardNotice)] = base2;
            // QPAll also routes here; QueryImp has no branch for it, so such a query only triggers
            // the hero config load while that config is still missing.
            base.parts[typeof(LJData.QPAll)] = base2;
        }

        /// <summary>
        /// The interface methods below only forward to the matching base implementation.
        /// </summary>
        public void AddChangeHandler(DataChangeHandler handler)
        {
            this.AddChangeHandlerImp(handler);
        }

        public void Change(List<LJDtOperationParam> operationParams)
        {
            this.ChangeImp(operationParams);
        }

        public void DelChangeHandler(DataChangeHandler handler)
        {
            this.DelChangeHandlerImp(handler);
        }

        public void Query(List<LJDtQueryParam> queryParams, DataQueryHandler queryHandler)
        {
            this.QueryImp(queryParams, queryHandler);
        }

        public void SetChangeResult(List<LJDtOperationParam> operationParams)
        {
            this.SetChangeResultImp(operationParams);
        }

        /// <summary>
        /// Stores the manager that every PartBase request is sent through; it must be set before
        /// any query or change that sends one.
        /// </summary>
        public void SetNetManager(LJNetManager netMgr)
        {
            this.netMgr = netMgr;
        }

        public void SetQueryResult(List<LJDtOperationParam> operationParams)
        {
            this.SetQueryResultImp(operationParams);
        }

        protected class PartBase : LJData.Part
        {
            private int _preparedHeroCount = 0;
            /// <summary>
            /// Hero configuration, loaded on demand through a data query message and needed by
            /// GetHeroSkillId.
            /// </summary>
            private LJDtHeroCfg _heroCfg = null;

            public PartBase(LJData data) : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtExpedition p = this.data as LJPDtExpedition;
                // While the config is still null, each query sends another load request, because
                // nothing marks a request as pending until OnDataQuery stores the result.
                if (this._heroCfg == null)
                {
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgHero, new DataQueryHandler(this.OnDataQuery), new LJDtQueryParam[] { new LJData.QPAll() }));
                }
                if (param is LJDtExpedition.QPExpeditionInfo)
                {
                    LJNetReqExpeditionInfo req = new LJNetReqExpeditionInfo();
                    p.netMgr.SendRequest(req);
                }
                if (param is LJDtExpedition.QPExpeditionFight)
                {
                    LJDtExpedition.QPExpeditionFight fight = param as LJDtExpedition.QPExpeditionFight;
                    LJNetReqExpeditionPrepare prepare = new LJNetReqExpeditionPrepare();
                    prepare.LineupHeroIds = fight.LineupHeroIds;
                    prepare.Pos1ConfigId = fight.Props1Id;
                    prepare.Pos2ConfigId = fight.Props2Id;
                    p.netMgr.SendRequest(prepare);
                    // Remembers on the data object the lineup that was sent with the prepare
                    // request.
                    p._lineupHeros = fight.LineupHeroIds;
                }
                if (param is LJDtExpedition.QPExpeditionFightEnd)
                {
                    LJDtExpedition.QPExpeditionFightEnd fight2 = param as LJDtExpedition.QPExpeditionFightEnd;
                    LJNetReqExpeditionEnd end = new LJNetReqExpeditionEnd();
                    end.WarRank = fight2.WarRank;
                    end.Challenger = fight2.MyFightHeroInfos;
                    end.Accepter = fight2.EnemyFightHeroInfos;
                    // Each of the four input collections is rebuilt into new containers in the
                    // shape the end request expects. Fire skill pairs become LJFireSkillInput
                    // items, while auto-battle lists and click dictionaries are copied entry by
                    // entry. Index i of each result matches index i of its source, and all four
                    // sources must be non-null. For example, FireSkillInput [{5:1}] becomes
                    // [[LJFireSkillInput(5, 1)]].
                    List<List<LJFireSkillInput>> list = new List<List<LJFireSkillInput>>();
                    for (int i = 0; i < fight2.FireSkillInput.Count; i++)
                    {
                        list.Add(new List<LJFireSkillInput>());
                        foreach (KeyValuePair<ushort, byte> pair in fight2.FireSkillInput[i])
                        {
                            list[i].Add(new LJFireSkillInput(pair.Key, pair.Value));
                        }
                    }
                    List<List<ushort>> list2 = new List<List<ushort>>();
                    for (int j = 0; j < fight2.AutoBattleInput.Count; j++)
                    {
                        list2.Add(new List<ushort>());
                        for (int m = 0; m < fight2.AutoBattleInput[j].Count; m++)
                        {
                            list2[j].Add(fight2.AutoBattleInput[j][m]);
                        }
                    }
                    List<Dictionary<ushort, int>> list3 = new List<Dictionary<ushort, int>>();
                    for (int n = 0; n < fight2.ClickItemInput.Count; n++)
                    {
                        list3.Add(new Dictionary<ushort, int>());
                        foreach (KeyValuePair<ushort, int> pair2 in fight2.ClickItemInput[n])
                        {
                            list3[n].Add(pair2.Key, pair2.Value);
                        }
                    }
                    List<Dictionary<ushort, int>> list4 = new List<Dictionary<ushort, int>>();
                    for (int num5 = 0; num5 < fight2.ClickDropItemInput.Count; num5++)
                    {
                        list4.Add(new Dictionary<ushort, int>());
                        foreach (KeyValuePair<ushort, int> pair3 in fight2.ClickDropItemInput[num5])
                        {
                            list4[num5].Add(pair3.Key, pair3.Value);
                        }
                    }
                    end.FireSkillInfo = list;
                    end.AutoBattleInfo = list2;
                    end.ClickItemInput = list3;
                    end.ClickDropItemInput = list4;
                    end.UsePos1 = fight2.UsePos1;
                    end.UsePos2 = fight2.UsePos2;
                    p.netMgr.SendRequest(end);
                }
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJPDtExpedition p = this.data as LJPDtExpedition;
                // Each change only sends a request; local state is updated later, when the
                // response comes back through SetChangeResultImp.
                if (param is LJDtExpedition.OPExpeditionReset)
                {
                    LJNetReqExpeditionReset reset = new LJNetReqExpeditionReset();
                    p.netMgr.SendRequest(reset);
                }
                if (param is LJDtExpedition.OPExpeditionRelive)
                {
                    LJDtExpedition.OPExpeditionRelive relive = param as LJDtExpedition.OPExpeditionRelive;
                    LJNetReqExpeditionRelive req = new LJNetReqExpeditionRelive();
                    // IsLansquenet chooses between reviving the mercenary and reviving one of the
                    // player's own heroes, identified by HeroId; ReliveHero applies the same split
                    // to the response.
                    req.IsLansquenet = relive.IsLansquenet;
                    req.HeroId = relive.HeroId;
                    p.netMgr.SendRequest(req);
                }
                if (param is LJDtExpedition.OPExpeditionDrawReward)
                {
                    LJDtExpedition.OPExpeditionDrawReward reward = param as LJDtExpedition.OPExpeditionDrawReward;
                    LJNetReqExpeditionDrawReward reward2 = new LJNetReqExpeditionDrawReward();
                    reward2.MissionId = reward.MissionId;
                    p.netMgr.SendRequest(reward2);
                }
            }

            /// <summary>
            /// Callback for the hero config request sent from QueryImp; any other data type passed
            /// in is ignored.
            /// </summary>
            private void OnDataQuery(LJData data)
            {
                if (data is LJDtHeroCfg)
                {
                    this._heroCfg = data as LJDtHeroCfg;
                }
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                // Results to forward through OnSetChangeResult; a param that matches none of the
                // branches still leads to a call, with an empty list.
                List<LJDtOperationParam> operationParams = new List<LJDtOperationParam>();
                if (param is LJDtExpedition.OPExpeditionResetRes)
                {
                    operationParams.Add(param);
                }
                if (param is LJDtExpedition.OPExpeditionReliveRes)
                {
                    LJDtExpedition.OPExpeditionReliveRes res = param as LJDtExpedition.OPExpeditionReliveRes;
                    this.ReliveHero(res.Res.IsLansquenet, res.Res.HeroInfo);
                    operationParams.Add(param);
                }
                // The draw reward response is not forwarded itself; a new
                // OPExpeditionDrawRewardNotice carrying the drawn items goes out in its place.
                if (param is LJDtExpedition.OPExpeditionDrawRewardRes)
                {
                    LJDtExpedition.OPExpeditionDrawRewardRes res2 = param as LJDtExpedition.OPExpeditionDrawRewardRes;
                    LJDtExpedition.OPExpeditionDrawRewardNotice item = new LJDtExpedition.OPExpeditionDrawRewardNotice();
                    item.DrownItems = res2.Res.DrownItems;
                    operationParams.Add(item);
                }
                base.OnSetChangeResult(operationParams);
            }

            private void ReliveHero(bool isMercenary, LJFighterInfo hero)
            {
                LJPDtExpedition p = this.data as LJPDtExpedition;
                // Mercenary revival sets IsRelive and copies energy and health into the first hero
                // of the mercenary player, so that player must have at least one hero.
                if (isMercenary)
                {
                    p._mercenaryData.IsRelive = true;
                    p._mercenaryData.Player.Heroes[0].CurEnergy = hero.CurEnergy;
                    p._mercenaryData.Player.Heroes[0].CurHealth = hero.CurHealth;
                }
                else
                {
                    // Own-hero revival replaces the entry with the same Id; unlike
                    // UpdateMyHeroInfo, a hero not already in the list is not added.
                    for (int i = 0; i < p._myFightedHeros.Count; i++)
                    {
                        if (p._myFightedHeros[i].Id == hero.Id)
                        {
                            p._myFightedHeros[i] = hero;
                            return;
                        }
                    }
                }
            }

            /// <summary>
            /// Replaces the fought hero with the same Id, or appends it when none matches, so each
            /// Id appears at most once as long as the list held no duplicates before.
            /// </summary>
            private void UpdateMyHeroInfo(LJFighterInfo hero)
            {
                LJPDtExpedition p = this.data as LJPDtExpedition;
                for (int i = 0; i < p._myFightedHeros.Count; i++)
                {
                    if (p._myFightedHeros[i].Id == hero.Id)
                    {
                        p._myFightedHeros[i] = hero;
                        return;
                    }
                }
                p._myFightedHeros.Add(hero);
            }

            private void UpdateEnemyHeroInfo(LJFighterInfo hero)
            {
                LJPDtExpedition p = this.data as LJPDtExpedition;
                // Only health and energy are passed on; the other fields of the response's hero
                // info are not used for enemies.
                p._enemyData.UpdateHeroHpMp(hero.Id, hero.CurHealth, hero.CurEnergy);
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtExpedition p = this.data as LJPDtExpedition;
                List<LJDtOperationParam> operationParams = new List<LJDtOperationParam>();
                if (param is LJDtExpedition.OPExpeditionInfoRes)
                {
                    // Full state refresh: the reset count, rewards, current mission and enemy
                    // icons are overwritten, and the fought-hero list is cleared and rebuilt from
                    // HeroInfos.
                    LJDtExpedition.OPExpeditionInfoRes res = param as LJDtExpedition.OPExpeditionInfoRes;
                    p._resetTimes = res.Res.ResetTimes;
                    p._rewards = res.Res.Rewards;
                    p._currentMission = res.Res.CurrentMission;
                    // Each enemy base info string is parsed with int.Parse, so any value that is
                    // not an integer string throws FormatException.
                    p.EnemyIconIds = res.Res.EnemyBaseInfos.ConvertAll<int>(x => int.Parse(x));
                    p._myFightedHeros.Clear();
                    for (int i = 0; i < res.Res.HeroInfos.Count; i++)
                    {
                        p._myFightedHeros.Add(res.Res.HeroInfos[i]);
                    }
                    p._enemyData.Clear();
                    if ((res.Res.EnemyCharInfos != null) && (res.Res.EnemyCharInfos.Count > 0))
                    {
                        // The current enemy is looked up by the mission number as a string; for
                        // example, CurrentMission 3 reads key "3", and that key has to be present
                        // for the lookup to succeed.
                        string str = res.Res.EnemyCharInfos[res.Res.CurrentMission.ToString()];
                        LJParsePlayer player = LJParsePlayerTools.ParsePlayer(str);
                        this.SetNewEnemyData(player, (byte) res.Res.CurEnemyVip, res.Res.CurEnemyIcon);
                        // The UI cache keeps the first enemy table it receives, and later info
                        // responses don't replace it; vip level and icon, by contrast, are
                        // refreshed every time.
                        if (LJUIDataExpedition.Instance.EnemyCharInfos == null)
                        {
                            LJUIDataExpedition.Instance.EnemyCharInfos = res.Res.EnemyCharInfos;
                        }
                        LJUIDataExpedition.Instance.CurEnemyVip = res.Res.CurEnemyVip;
                        LJUIDataExpedition.Instance.CurEnemyIcon = res.Res.CurEnemyIcon;
                    }
                    // Mercenary data is cleared on every info response and refilled only when the
                    // response carries a non-empty mercenary string.
                    p._mercenaryData.Clear();
                    if (!string.IsNullOrEmpty(res.Res.LansquenetCharInfo))
                    {
                        p._mercenaryData.Player = LJParsePlayerTools.ParsePlayer(res.Res.LansquenetCharInfo);
                        p._mercenaryData.HistoryMercenaryPlayerIds.Clear();
                        // Owner ids are split on commas, so "a,b" gives two ids; an empty owner
                        // string still yields one empty id.
                        string[] strArray = res.Res.LansquenetOwnerInfo.Split(new char[] { ',' });
                        for (int j = 0; j < strArray.Length; j++)
                        {
                            p._mercenaryData.HistoryMercenaryPlayerIds.Add(strArray[j]);
                        }
                        this.SetNewMercenaryData(p._mercenaryData.Player);
                    }
                    base.OnSetQueryResult();
                }
                if (param is LJDtExpedition.OPExpeditionFightRes)
                {
                    LJDtExpedition.OPExpeditionFightRes res2 = param as LJDtExpedition.OPExpeditionFightRes;
                    // Stores the fight setup from the prepare response: the random seed (read from
                    // the RandomSpeed field), the fight items and both sides' fighters.
                    p._randomSeed = res2.Res.RandomSpeed;
                    p.FightItems = res2.Res.FightItems;
                    p.Challenger = res2.Res.Challenger;
                    p.Accepter = res2.Res.Accepter;
                    base.OnSetQueryResult();
                }
                if (param is LJDtExpedition.OPExpeditionFightEndRes)
                {
                    LJDtExpedition.OPExpeditionFightEndRes res3 = param as LJDtExpedition.OPExpeditionFightEndRes;
                    // Each side's list is optional: own heroes are merged in with
                    // UpdateMyHeroInfo, and enemy heroes have their health and energy updated.
                    if (res3.Res.Challenger != null)
                    {
                        for (int k = 0; k < res3.Res.Challenger.Count; k++)
                        {
                            this.UpdateMyHeroInfo(res3.Res.Challenger[k]);
                        }
                    }
                    if (res3.Res.Accepter != null)
                    {
                        for (int m = 0; m < res3.Res.Accepter.Count; m++)
                        {
                            this.UpdateEnemyHeroInfo(res3.Res.Accepter[m]);
                        }
                    }
                    // A changed mission number means the stage advanced: the new mission and
                    // challenger list are stored, and the next enemy is parsed when its info
                    // string is non-empty.
                    if (p._currentMission != res3.Res.CurrentMission)
                    {
                        p._currentMission = res3.Res.CurrentMission;
                        p.Challengers = res3.Res.Challenger;
                        if (!string.IsNullOrEmpty(res3.Res.CurEnemyCharInfo))
                        {
                            LJParsePlayer player2 = LJParsePlayerTools.ParsePlayer(res3.Res.CurEnemyCharInfo);
                            this.SetNewEnemyData(player2, (byte) res3.Res.CurEnemyVip, res3.Res.CurEnemyIcon);
                        }
                    }
                    // Merges new enemy entries into the UI cache without overwriting existing
                    // keys, and only when that cache is already non-null.
                    if ((LJUIDataExpedition.Instance.EnemyCharInfos != null) && (res3.Res.EnemyCharInfo != null))
                    {
                        foreach (KeyValuePair<string, string> pair in res3.Res.EnemyCharInfo)
                        {
                            if (!LJUIDataExpedition.Instance.EnemyCharInfos.ContainsKey(pair.Key))
                            {
                                LJUIDataExpedition.Instance.EnemyCharInfos[pair.Key] = pair.Value;
                            }
                        }
                    }
                    base.OnSetQueryResult();
                }
            }

            private void SetNewMercenaryData(LJParsePlayer parsePlayer)
            {
                LJPDtExpedition p = this.data as LJPDtExpedition;
                // The mercenary hero is built only when the parsed player has as many hero details
                // as heroes; otherwise the Hero field is left untouched. Only hero index 0 is
                // converted.
                if (((parsePlayer.Heroes != null) && (parsePlayer.HeroDetails != null)) && (parsePlayer.Heroes.Count == parsePlayer.HeroDetails.Count))
                {
                    Dictionary<int, LJGameLivingAbstarct> dictionary = LJStringConvertPlayer.Deserialize(parsePlayer);
                    LJPDtHero hero = LJParsePlayerTools.ParsePlayerToDtHero(parsePlayer, 0, dictionary);
                    p._mercenaryData.Hero = hero;
                }
            }

            private void SetNewEnemyData(LJParsePlayer parsePlayer, byte vip, int icon)
            {
                LJPDtExpedition p = this.data as LJPDtExpedition;
                p._enemyData._player = parsePlayer;
                p._enemyData.VipLevel = vip;
                p._enemyData.IconId = icon;
                // Player, vip and icon are stored before this check, so when the hero lists don't
                // match, the new player is kept while _heros keeps its previous contents.
                if (((p._enemyData._player.Heroes == null) || (p._enemyData._player.HeroDetails == null)) || (p._enemyData._player.Heroes.Count != p._enemyData._player.HeroDetails.Count))
                {
                    return;
                }
                Dictionary<int, LJGameLivingAbstarct> dictionary = LJStringConvertPlayer.Deserialize(parsePlayer);
                p._enemyData._heros.Clear();
                // Builds one LJPDtHero per parsed hero index, all sharing the single deserialized
                // dictionary.
                for (int index = 0; index < parsePlayer.Heroes.Count; index++)
                {
                    LJPDtHero hero = LJParsePlayerTools.ParsePlayerToDtHero(parsePlayer, index, dictionary);
                    p._enemyData._heros.Add(hero);
                }
            }

            /// <summary>
            /// Builds a robot hero from parsed data. Equipment and skills are keyed by the enum's
            /// byte value as a decimal string, so a position with value 2 gets key "2". When Equips
            /// or Skills is null, the matching dictionary is left empty.
            /// </summary>
            private LJPDtHero ConvertEnemyHero(LJParseHero parseHero, LJParseHeroDetail parseHeroDetail)
            {
                int heroId = parseHero.Id;
                LJPDtHero hero = new LJPDtHero();
                hero.IsRobot = true;
                LJHeroInfo hero2 = new LJHeroInfo();
                hero2.HeroId = parseHero.Id;
                hero2.Quality = parseHero.Quality;
                hero2.Star = parseHero.Star;
                hero2.StarPiece = parseHero.StartFloor;
                hero2.Level = parseHero.Level;
                hero2.EquipInfos = new Dictionary<string, LJHeroEquipInfo>();
                if (parseHeroDetail.Equips != null)
                {
                    foreach (KeyValuePair<LJEquipmentPositionEnum, LJParseHeroEquip> pair in parseHeroDetail.Equips)
                    {
                        LJHeroEquipInfo info = new LJHeroEquipInfo();
                        info.Position = pair.Key;
                        info.Config = pair.Value.EquipId;
                        info.EnhanceExp = pair.Value.Exp;
                        hero2.EquipInfos.Add(((byte) pair.Key).ToString(), info);
                    }
                }
                hero2.SkillInfos = new Dictionary<string, LJHeroSkillInfo>();
                if (parseHeroDetail.Skills != null)
                {
                    foreach (KeyValuePair<LJSkillTypeEnum, LJParseSkill> pair2 in parseHeroDetail.Skills)
                    {
                        LJHeroSkillInfo info2 = new LJHeroSkillInfo();
                        info2.Level = pair2.Value.Level;
                        // Skill config ids come from the hero config table, so _heroCfg must have
                        // been loaded by this point.
                        info2.ConfigId = this.GetHeroSkillId(heroId, pair2.Key, pair2.Value.Level);
                        hero2.SkillInfos.Add(((byte) pair2.Key).ToString(), info2);
                    }
                }
                hero.Prepare(hero2, (DataPreparedHandler) null);
                return hero;
            }

            private int GetHeroSkillId(int heroId, LJSkillTypeEnum skillType, short Level)
            {
                // _heroCfg must be non-null here, and a hero id without a tab yields 0 instead of
                // a skill id.
                LJDtHeroTab tab = this._heroCfg.GetTab(heroId) as LJDtHeroTab;
                if (tab == null)
                {
                    return 0;
                }
                return tab.GetSkillByType((byte) skillType, Level);
            }
        }
    }
}
