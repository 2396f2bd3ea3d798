/*
 * Holds one battle's shared state and lifecycle. Load starts level loading and queries the data
 * layer for nine configuration tables and the player record. Every answer lands in
 * OnTabDataQueried, which stores it and, once the required ones are in, calls the OnLoadTabData
 * hook a single time. Lookup helpers read those tables, and LoadFighter turns a hero into a
 * LogicFighter while preloading effects, sounds and models by following skills, buffs, actions and
 * monsters. Update ticks the scene, level loading and shadow each frame; Unload tears these down
 * in order and clears the static Instance, and PrintScreen and GetScreenPicture capture and save a
 * screenshot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cymevel.Mercenary2.Effect;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using LogicBattleTool.Math;
using LogicBattleTool;
using Cymevel.Mercenary2.Character.Mercenary;
using Cymevel.Mercenary2.Character.Mercenary.Fighter;
using Cymevel.Mercenary2.Sound;
using Cymevel.Mercenary2.Scene;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Load;
using System.IO;


namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// Base for battle types. The static Instance points at the most recently constructed battle,
    /// and LoadFighter checks its runtime type (LJExpeditionBattle) to vary how energy is set.
    /// </summary>
    public class LJBattle
    {
        /// <summary>
        /// Registers itself as Instance at construction, so a second battle created before the
        /// first is unloaded replaces the static reference. Auto combat starts off and is turned on
        /// only by the player's VIP tab in OnTabDataQueried.
        /// </summary>
        public LJBattle()
        {
            Instance = this;

            isOpenAutoCombat = false;
            scene = new LJSceneBattle();
            levelLoading = new LJLevelLoading();
        }

        /// <summary>
        /// Set by the constructor and cleared near the end of Unload, so it is null between an
        /// Unload and the next construction.
        /// </summary>
        public static LJBattle Instance { get; protected set; }

        protected LogicBattleTool.Math.Random random;

        protected LJSceneBattle scene;

        /// <summary>
        /// The player's heroes keyed by hero Id, filled when the player record arrives.
        /// </summary>
        protected Dictionary<ushort, LJDtHero> allHeros = new Dictionary<ushort, LJDtHero>();     
        protected string PlayerMeCharId;

        public LJDtMissionCfg missionCfg { get; protected set; }
        public LJDtMonsterTeamCfg monsterTeamCfg { get; protected set; }
        
        protected LJDtMonsterCfg monsterCfg;
        protected LJDtSkillCfg skillCfg;
        protected LJDtBattleSkillCfg battleSkillCfg;
        protected LJDtBuffCfg buffCfg;
        protected LJDtSkillActionCfg skillActionCfg;
        protected LJDtHeroCfg heroCfg;
        protected LJDtPItemCfg battleItemCfg;

        /// <summary>
        /// Item1/Item2 and StartItem1/StartItem2 are all taken from the props selected in the UI
        /// when the player record arrives, so the Start pair holds the selection as it was at load.
        /// The Used flags are reset in DestroyResource.
        /// </summary>
        protected int Item1 = 0, Item2 = 0;
        protected int StartItem1 = 0, StartItem2 = 0;
        protected bool Item1Used, Item2Used;

        /// <summary>
        /// Fighters passed to AddFighter; DestroyResource destroys and clears these, while
        /// AllFighter keeps its entries.
        /// </summary>
        protected List<LJFighter> summonFighters = new List<LJFighter>();

        /// <summary>
        /// AddFighter appends here as well as to summonFighters; nothing in this class removes
        /// entries from this list.
        /// </summary>
        public List<LJFighter> AllFighter = new List<LJFighter>();

        /// <summary>
        /// 玩家每次输入
        /// </summary>
        protected List<Dictionary<ushort, byte>> playerSkillInput = new List<Dictionary<ushort, byte>>();

        protected List<List<ushort>> autoBattleInput = new List<List<ushort>>();
        //使用道具
        protected List<Dictionary<ushort, int>> playerClickItemInput = new List<Dictionary<ushort, int>>();
        //丢弃道具
        protected List<Dictionary<ushort, int>> playerClickDropItemInput = new List<Dictionary<ushort, int>>();
        //更换战士
        protected List<Dictionary<ushort, int>> playerClickChangeFighterOut = new List<Dictionary<ushort, int>>();
        protected List<Dictionary<ushort, int>> playerClickChangeFighterIn = new List<Dictionary<ushort, int>>();


        //数据资源层

        private bool missionLoad, monsterTeamLoad, monsterLoad, skillLoad, battleSkillLoad, buffLoad, actionLoad, heroLoad,heroTabLoad,battleItemLoad;
        /// <summary>
        /// Latch that makes OnLoadTabData fire once even if more table answers arrive after the
        /// gate first passes.
        /// </summary>
        private bool tabDataReady;
        public bool SceneLoad { get { return sceneLoad; } }
        protected bool sceneLoad = false;
        //是否开启自动战斗
        protected bool isOpenAutoCombat = false;

        /// <summary>
        /// 本地战斗结果
        /// </summary>
        protected BattleResult clientResult;

        /// <summary>
        /// Temporary render texture filled by PrintScreen; while it is non-null, further
        /// PrintScreen calls do nothing. Unload returns it with ReleaseTemporary.
        /// </summary>
        public RenderTexture ScreenPicture;

        protected LJLevelLoading levelLoading;




        /// <summary>
        /// 主角影子
        /// </summary>
        LJShadow ShadowMgr;             

        /// <summary>
        /// Every query uses the same callback, so the order in which tables come back does not
        /// matter; the readiness check in OnTabDataQueried waits for all required ones. Time scale
        /// is forced back to normal speed before the battle starts.
        /// </summary>
        public void Load()
        {
            levelLoading.Begin(new LevelLoadedHandler(OnLevelLoadingEnd));

            Time.timeScale = 1.0f;

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgMission, new DataQueryHandler(OnTabDataQueried), new LJDtQueryParam[] { new LJData.QPAll() }));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgMonsterTeam, new DataQueryHandler(OnTabDataQueried), new LJDtQueryParam[] { new LJData.QPAll() }));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgMonster, new DataQueryHandler(OnTabDataQueried), new LJDtQueryParam[] { new LJData.QPAll() }));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgSkill, new DataQueryHandler(OnTabDataQueried), new LJDtQueryParam[] { new LJData.QPAll() }));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgBattleSkill, new DataQueryHandler(OnTabDataQueried), new LJDtQueryParam[] { new LJData.QPAll() }));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgBuff, new DataQueryHandler(OnTabDataQueried), new LJDtQueryParam[] { new LJData.QPAll() }));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgSkillAction, new DataQueryHandler(OnTabDataQueried), new LJDtQueryParam[] { new LJData.QPAll() }));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgHero, new DataQueryHandler(OnTabDataQueried), new LJDtQueryParam[] { new LJData.QPAll() }));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgItem, new DataQueryHandler(OnTabDataQueried), new LJDtQueryParam[] { new LJData.QPAll() }));
            // The player record is queried with a hero parameter rather than QPAll; its answer
            // sets heroLoad, which the readiness gate also needs.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, new DataQueryHandler(OnTabDataQueried), new LJDtQueryParam[] { new LJDtPlayer.QPHero() }));
        }

        /// <summary>
        /// Callback from levelLoading.Begin. The shadow manager only exists from this point on, so
        /// Update skips it until then.
        /// </summary>
        public void OnLevelLoadingEnd()
        {
            ShadowMgr = new LJShadow();
            ShadowMgr.Load(159807, null);
        }

        #region 资源
        /// <summary>
        /// Dispatches each answer by its runtime type, stores the table and sets its flag. Any
        /// other type only reruns the readiness check at the end.
        /// </summary>
        protected void OnTabDataQueried(LJData data)
        {

            if (data is LJDtPlayerMe)
            {
                LJDtPlayerMe player = data as LJDtPlayerMe;

                // allHeros.Add throws if two heroes share an Id, or if the player record is
                // delivered twice to the same instance.
                PlayerMeCharId = player.CharId;

                if (player != null)
                {
                    heroLoad = true;
                    for (int i = 0;i<player.Heros.Count;i++)
                    {
                        allHeros.Add(player.Heros[i].Id,player.Heros[i]);
                    }
                    // Auto combat is enabled only when the VIP tab for the player's level exists
                    // and allows it; otherwise it stays false from the constructor.
                    LJDtVipTab Tab = LJUIUtils.Instance.GetVipTab((int)player.VipLevel);
                    if (Tab != null && Tab.AutoFight)
                    {
                        isOpenAutoCombat = true;
                    }
                }
                
                Item1 = LJUIDataProps.Instance.CurSelectProp1ItemId;
                Item2 = LJUIDataProps.Instance.CurSelectProp2ItemId;

                StartItem1 = LJUIDataProps.Instance.CurSelectProp1ItemId;
                StartItem2 = LJUIDataProps.Instance.CurSelectProp2ItemId;
              
                
                    
            }
            else if (data is LJDtMissionCfg)
            {
                missionCfg = data as LJDtMissionCfg;

                if (missionCfg != null)
                {

                    missionLoad = true;
                } 
            }
            else if (data is LJDtMonsterTeamCfg)
            {
                monsterTeamCfg = data as LJDtMonsterTeamCfg;

                if (monsterTeamCfg != null)
                {
                    monsterTeamLoad = true;
                }

            }
            else if (data is LJDtMonsterCfg)
            {
                monsterCfg = data as LJDtMonsterCfg;

                if (monsterCfg != null)
                {
                    monsterLoad = true;
                }

            }
            else if (data is LJDtSkillCfg)
            {
                skillCfg = data as LJDtSkillCfg;

                if (skillCfg != null)
                {
                    skillLoad = true;
                }
            }
            else if (data is LJDtBattleSkillCfg)
            {
                battleSkillCfg = data as LJDtBattleSkillCfg;

                if (battleSkillCfg != null)
                {
                    battleSkillLoad = true;
                }
            }
            else if (data is LJDtSkillActionCfg)
            {
                skillActionCfg = data as LJDtSkillActionCfg;

                if (skillActionCfg != null)
                {
                    actionLoad = true;
                }
            }
            else if (data is LJDtBuffCfg)
            {
                buffCfg = data as LJDtBuffCfg;

                if (buffCfg != null)
                {
                    buffLoad = true;
                }
            }
            else if (data is LJDtHeroCfg)
            {
                heroCfg = data as LJDtHeroCfg;

                if (heroCfg != null)
                {
                    heroTabLoad = true;
                }
            }
            else if (data is LJDtPItemCfg)
            {
                battleItemCfg = data as LJDtPItemCfg;

                if (battleItemCfg != null)
                {
                    battleItemLoad = true;
                }
            }

            // battleItemLoad is not part of this gate, so OnLoadTabData can run before the item
            // table arrives, and GetBattleItemTab may still return null then. Example: if the item
            // answer comes last, the gate already passed on the answer before it.
            if (!tabDataReady && missionLoad && monsterTeamLoad && monsterLoad && skillLoad && battleSkillLoad && buffLoad && actionLoad && heroTabLoad && heroLoad)
            {
                tabDataReady = true;
                OnLoadTabData();
            }
                
          
        }
        /// <summary>
        /// Hook for subclasses, run once when the required tables and the player data are present.
        /// Empty here.
        /// </summary>
        protected virtual void OnLoadTabData()
        {

        }

        /// <summary>
        /// Virtual so subclasses can add their own cleanup; Unload calls it first. Summoned
        /// fighters are destroyed one by one before the list is cleared, and each singleton is only
        /// touched if it exists.
        /// </summary>
        public virtual void DestroyResource()
        {
            Item1Used = false;
            Item2Used = false;
            for (int i = 0; i < summonFighters.Count; ++i)
            {
                summonFighters[i].Destroy();
            }
            summonFighters.Clear();

            if (LJDemageShower.Instance != null)
            {
                LJDemageShower.Instance.DestroyResource();
            }

            if (LJTimeStopManager.Instance != null)
            {
                LJTimeStopManager.Instance.DestroyResource();
            }

            if (LJSingleBattle.Instance != null)
            {
                LJSingleBattle.Instance.OnBattleEnd();
            }
        }



        /// <summary>
        /// Per-frame tick. The null checks matter because Unload sets scene, levelLoading and
        /// ShadowMgr to null, and the shadow only appears after OnLevelLoadingEnd.
        /// </summary>
        public virtual void Update()
        {
            if (scene != null)
            {
                scene.Update();
            }

            if (levelLoading != null)
            {
                levelLoading.Update();
            }

            if (ShadowMgr != null) ShadowMgr.Update();
        }

        /// <summary>
        /// Each Get method returns null until its table has arrived, and also when the lookup
        /// result is not of the expected tab type.
        /// </summary>
        public LJDtSkillTab GetSkill(int id)
        {
            if (skillLoad == false)
            {
                return null;
            }
            return skillCfg.GetTab(id) as LJDtSkillTab;
        }


        public LJDtBattleSkillTab GetBattleSkill(int id)
        {
            if (battleSkillLoad == false)
            {
                return null;
            }
            return battleSkillCfg.GetTab(id) as LJDtBattleSkillTab;
        }

        public LJDtBuffTab GetBuff(int id)
        {
            if (buffLoad == false)
            {
                return null;
            }
            return buffCfg.GetTab(id) as LJDtBuffTab;
        }

        public LJDtSkillActionTab GetSkillAction(int id)
        {
            if (actionLoad == false)
            {
                return null;
            }
            return skillActionCfg.GetTab(id) as LJDtSkillActionTab;
        }

        public LJDtMonsterTab GetMonster(int id)
        {
            if (monsterLoad == false)
            {
                return null;
            }
            return monsterCfg.GetTab(id) as LJDtMonsterTab;
        }
       
        /// <summary>
        /// Keyed by hero id; LoadFighter passes hero.Id here.
        /// </summary>
        public LJDtHeroTab GetHeroTab(int id)
        {
            if (heroTabLoad == false)
            {
                return null;
            }
            return heroCfg.GetTab(id) as LJDtHeroTab;
        }

        public LJDtPItemTab GetBattleItemTab(int id)
        {
            if (battleItemLoad == false)
            {
                return null;
            }
            return battleItemCfg.GetTab(id) as LJDtPItemTab;
        }

        /// <summary>
        /// Builds a battle fighter from a player hero. Profession and attack range come from the
        /// hero's tab, base attributes from the hero's totals, and skills and buffs from the skill
        /// tables. PreLoadSkill and PreLoadBuff use their tables without checking flags, so call
        /// this only after OnLoadTabData. A missing skill or hero row just leaves the matching
        /// SkillDate at its defaults.
        /// </summary>
        public LogicFighter LoadFighter(LJDtHero hero)
        {
            LogicFighter fighter = new LogicFighter(hero.Tab.Profession, hero.Tab.AttackRange);
            // The four ranges of the attribute array are cleared before filling. This leaves any
            // attribute the hero does not set at zero instead of a previous value.
            for (LogicBattleTool.FighterAttribute i = FighterAttribute.Strength; i < FighterAttribute.FIRST_MAX; ++i)
            {
                fighter.AttributeBase[(int)i] = 0;
            }

            for (LogicBattleTool.FighterAttribute i = FighterAttribute.MaxHp; i < FighterAttribute.SECOND_MAX; ++i)
            {
                fighter.AttributeBase[(int)i] = 0;
            }

            for (LogicBattleTool.FighterAttribute i = FighterAttribute.HitRatePhysical; i < FighterAttribute.THIRD_MAX; ++i)
            {
                fighter.AttributeBase[(int)i] = 0;
            }

            for (LogicBattleTool.FighterAttribute i = FighterAttribute.DemageConnectRatio; i < FighterAttribute.FOURTH_MAX; ++i)
            {
                fighter.AttributeBase[(int)i] = 0;
            }

            fighter.AttributeBase[(int)FighterAttribute.Strength] = hero.StrengthTotal;
            fighter.AttributeBase[(int)FighterAttribute.Agility] = hero.AgilityTotal;
            fighter.AttributeBase[(int)FighterAttribute.Intelligence] = hero.IntelligenceTotal;

            fighter.AttributeBase[(int)FighterAttribute.MaxHp] = hero.HealthTotal;
            fighter.AttributeBase[(int)FighterAttribute.Attack] = hero.PhyAttactTotal;
            fighter.AttributeBase[(int)FighterAttribute.Armor] = hero.PhyArmorTotal;
            fighter.AttributeBase[(int)FighterAttribute.Critical] = hero.PhyCriticalTotal;
            fighter.AttributeBase[(int)FighterAttribute.MagicPower] = hero.ManaAttactTotal;
            fighter.AttributeBase[(int)FighterAttribute.MagicResistance] = hero.ManaResistancesTotal;
            fighter.AttributeBase[(int)FighterAttribute.MagicCritical] = hero.ManaCriticalTotal;
            fighter.AttributeBase[(int)FighterAttribute.EpHealth] = hero.EnergyRecoveryTotal;
            fighter.AttributeBase[(int)FighterAttribute.HpHealth] = hero.HealthRecoveryTotal;
            fighter.AttributeBase[(int)FighterAttribute.ActionSpeed] = hero.AttachSpeedTotal;

            fighter.AttributeBase[(int)FighterAttribute.HitRatePhysical] = hero.PhyHitTotal;
            fighter.AttributeBase[(int)FighterAttribute.DodgePhysical] = hero.PhyDodgeTotal;
            fighter.AttributeBase[(int)FighterAttribute.HitRateMagic] = hero.ManaHitTotal;
            fighter.AttributeBase[(int)FighterAttribute.DodgeMagic] = hero.ManaDodgeTotal;
            fighter.AttributeBase[(int)FighterAttribute.ArmorIgnored] = hero.DecPhyArmorTotal;
            fighter.AttributeBase[(int)FighterAttribute.MagicResistanceIgnored] = hero.DecManaResistancesTotal;

            fighter.AttributeBase[(int)FighterAttribute.SuckBloodRatio] = hero.SuckBloodRatioTotal;
            fighter.AttributeBase[(int)FighterAttribute.SuckBloodCount] = hero.SuckBloodNumberTotal;
            fighter.AttributeBase[(int)FighterAttribute.CriticalDemage] = hero.CriticalDamageTotal;
            fighter.AttributeBase[(int)FighterAttribute.CureEffect] = hero.HealEffectTotal;
            fighter.AttributeBase[(int)FighterAttribute.SputteringRange] = hero.SputteringRangeTotal;
            fighter.AttributeBase[(int)FighterAttribute.SputteringRatio] = hero.SputteringRatioTotal;
            fighter.AttributeBase[(int)FighterAttribute.MoveSpeed] = hero.MoveSpeedTotal;
            fighter.AttributeBase[(int)FighterAttribute.EnergyExtra] = hero.EnergyExtraTotal;


            // Only in an LJExpeditionBattle does the fighter keep the hero's stored energy; every
            // other battle starts it at zero. Hp is copied from the hero in both cases.
            if (Instance is LJExpeditionBattle)
            {
                fighter.Hp = (int)hero.Hp;
                fighter.Ep = (int)hero.Ep;
            }
            else
            {
                fighter.Hp = (int)hero.Hp;
                fighter.Ep = 0;
            }
           
            fighter.Level = hero.Level;

            fighter.IsRebirth = hero.IsRebirth;

            // Each slot starts as a fresh SkillDate, so a hero without a given skill still gets an
            // entry in the same position.
            SkillDate final = new SkillDate();
            SkillDate normal = new SkillDate();
            SkillDate other1 = new SkillDate();
            SkillDate other2 = new SkillDate();
            SkillDate other3 = new SkillDate();

            // The active (final) skill is read whenever its slot exists, even with id 0. The other three
            // slots also require a positive id.
            if (hero.Skills.ContainsKey(SkillTypeEnum.Active))
            {
                // buffIds and buffLevels are parallel lists: each buff id is added at the same
                // index as the level of the skill that grants it. Example: a level 3 skill listing
                // buffs 10 and 0 adds only 10, with level 3.
                LJDtSkillTab skillTab = GetSkill(hero.Skills[SkillTypeEnum.Active].Id);
                if (skillTab != null)
                {
                    final.battleSkillId = skillTab.BattleSkillId;
                    final.skillLevel = hero.Skills[SkillTypeEnum.Active].Level;
                    if(skillTab.BuffId != null && skillTab.BuffId.Count > 0)
                    {
                        for(int i =0;i< skillTab.BuffId.Count;i++)
                        {
                            if(skillTab.BuffId[i] > 0)
                            {
                                fighter.buffIds.Add((int)skillTab.BuffId[i]);
                                fighter.buffLevels.Add((int)hero.Skills[SkillTypeEnum.Active].Level);

                                PreLoadBuff(skillTab.BuffId[i]);
                            }
                        }
                    }
                }
            }
            // Unlike the active slot, these three slots also copy bReplace from the skill tab.
            if (hero.Skills.ContainsKey(SkillTypeEnum.Skill1) && hero.Skills[SkillTypeEnum.Skill1].Id > 0)
            {
                LJDtSkillTab skillTab = GetSkill(hero.Skills[SkillTypeEnum.Skill1].Id);
                if (skillTab != null)
                {
                    other1.battleSkillId = skillTab.BattleSkillId;
                    other1.skillLevel = hero.Skills[SkillTypeEnum.Skill1].Level;
                    other1.bReplace = skillTab.bReplace;

                    if (skillTab.BuffId != null && skillTab.BuffId.Count > 0)
                    {
                        for (int i = 0; i < skillTab.BuffId.Count; i++)
                        {
                            if (skillTab.BuffId[i] > 0)
                            {
                                fighter.buffIds.Add((int)skillTab.BuffId[i]);
                                fighter.buffLevels.Add((int)hero.Skills[SkillTypeEnum.Skill1].Level);
                                PreLoadBuff(skillTab.BuffId[i]);
                            }
                        }
                    }
                }
            }
            if (hero.Skills.ContainsKey(SkillTypeEnum.Skill2) && hero.Skills[SkillTypeEnum.Skill2].Id > 0)
            {
                LJDtSkillTab skillTab = GetSkill(hero.Skills[SkillTypeEnum.Skill2].Id);
                if (skillTab != null)
                {
                    other2.battleSkillId = skillTab.BattleSkillId;
                    other2.skillLevel = hero.Skills[SkillTypeEnum.Skill2].Level;
                    other2.bReplace = skillTab.bReplace;
                    if (skillTab.BuffId != null && skillTab.BuffId.Count > 0)
                    {
                        for (int i = 0; i < skillTab.BuffId.Count; i++)
                        {
                            if (skillTab.BuffId[i] > 0)
                            {
                                fighter.buffIds.Add((int)skillTab.BuffId[i]);
                                fighter.buffLevels.Add((int)hero.Skills[SkillTypeEnum.Skill2].Level);
                                PreLoadBuff(skillTab.BuffId[i]);
                            }
                        }
                    }
                }
            }
            if (hero.Skills.ContainsKey(SkillTypeEnum.Skill3) && hero.Skills[SkillTypeEnum.Skill3].Id > 0)
            {
                LJDtSkillTab skillTab = GetSkill(hero.Skills[SkillTypeEnum.Skill3].Id);
                if (skillTab != null)
                {
                    other3.battleSkillId = skillTab.BattleSkillId;
                    other3.skillLevel = hero.Skills[SkillTypeEnum.Skill3].Level;
                    other3.bReplace = skillTab.bReplace;
                    if (skillTab.BuffId != null && skillTab.BuffId.Count > 0)
                    {
                        for (int i = 0; i < skillTab.BuffId.Count; i++)
                        {
                            if (skillTab.BuffId[i] > 0)
                            {
                                fighter.buffIds.Add((int)skillTab.BuffId[i]);
                                fighter.buffLevels.Add((int)hero.Skills[SkillTypeEnum.Skill3].Level);
                                PreLoadBuff(skillTab.BuffId[i]);
                            }
                        }
                    }
                }
            }

            // The hero tab supplies the normal attack, whose level is always 0, and the Sex value
            // cast from Camp.
            LJDtHeroTab heroTab = GetHeroTab(hero.Id);
            if (heroTab != null)
            {
                LJDtSkillTab skillTab = GetSkill(heroTab.NormalSkill);
                if (skillTab != null)
                {
                    normal.battleSkillId = skillTab.BattleSkillId;
                    normal.skillLevel = 0;
                }
                fighter.Sex = (ESex)heroTab.Camp;
            }

            fighter.NormalAttack = normal;
            fighter.FinalSkill = final;
            // OtherSkills receives the three slots in the order Skill1, Skill2, Skill3, which is
            // the order the preloads below read by index.
            fighter.OtherSkills.Add(other1);
            fighter.OtherSkills.Add(other2);
            fighter.OtherSkills.Add(other3);

            // Buffs stored on the hero are appended after the skill buffs, with the key as id and
            // the value as level, which keeps the two lists aligned.
            if(hero.Buffs != null && hero.Buffs.Count > 0)
            {
                foreach(KeyValuePair<int,int> pair in hero.Buffs)
                {
                    fighter.buffIds.Add(pair.Key);
                    fighter.buffLevels.Add(pair.Value);
                    PreLoadBuff(pair.Key);
                }
            }
         


            // Empty slots carry the default battle skill id, and PreLoadSkill does nothing when
            // the table has no row for it.
            PreLoadSkill(fighter.NormalAttack.battleSkillId);
            PreLoadSkill(fighter.FinalSkill.battleSkillId);
            PreLoadSkill(fighter.OtherSkills[0].battleSkillId);
            PreLoadSkill(fighter.OtherSkills[1].battleSkillId);
            PreLoadSkill(fighter.OtherSkills[2].battleSkillId);


            return fighter;
        }

        //预加载技能资源
        public void PreLoadSkill(int id)
        {
            // Follows a battle skill to everything it can bring into play: its action, summoned
            // monsters, extra move actions and buffs. It reads battleSkillCfg without checking
            // battleSkillLoad. No set of visited ids is kept, so a reference reached twice is
            // preloaded twice.
            LJDtBattleSkillTab specialSkill = battleSkillCfg.GetTab(id) as LJDtBattleSkillTab;
            if (specialSkill != null)
            {
                PreLoadAction(specialSkill.ActionId);
                if (specialSkill.SpecialEvent != null)
                {
                    // SpecialEvent and SpecialEventArgument are indexed alike: position [i][j] of
                    // the first gives the event type, and the same position of the second holds
                    // its '|'-separated arguments.
                    for (int i = 0; i < specialSkill.SpecialEvent.Count; i++)
                    {
                        for (int j = 0; j < specialSkill.SpecialEvent[i].Count; j++)
                        {
                            if (specialSkill.SpecialEvent[i][j] == (int)SkillSpecialEventType.SOMMON)
                            {
                                // Field 0 is always a monster id. Eight fields add a second
                                // monster at field 4, and sixteen add monsters at fields 4, 8 and
                                // 12; any other count preloads only field 0. Example: with 12
                                // fields only field 0 is loaded. int.Parse throws on a non-numeric
                                // field.
                                string[] summonStr = specialSkill.SpecialEventArgument[i][j].Split('|');
                                int summonChar = int.Parse(summonStr[0]);
                                PreLoadMonster(summonChar);
                                if (summonStr.Length == 8)
                                {
                                    PreLoadMonster(int.Parse(summonStr[4]));
                                }
                                else if (summonStr.Length == 16)
                                {
                                    PreLoadMonster(int.Parse(summonStr[4]));
                                    PreLoadMonster(int.Parse(summonStr[8]));
                                    PreLoadMonster(int.Parse(summonStr[12]));
                                }
                            }
                            if (specialSkill.SpecialEvent[i][j] == (int)SkillSpecialEventType.MOVE)
                            {
                                string[] ActionStr = specialSkill.SpecialEventArgument[i][j].Split('|');
                                // Field 9 names a further action; it is skipped when there are
                                // fewer than ten fields or when it is empty.
                                if (ActionStr.Length > 9 && !string.IsNullOrEmpty(ActionStr[9]))
                                {
                                    PreLoadAction(int.Parse(ActionStr[9]));
                                }
                            }
                            if (specialSkill.SpecialEvent[i][j] == (int)SkillSpecialEventType.BUFF)
                            {
                                // Every field is a buff id. int.Parse throws on an empty or
                                // non-numeric field, so a trailing '|' stops the preload with an
                                // exception.
                                string[] Buffs = specialSkill.SpecialEventArgument[i][j].Split('|');
                                for (int k = 0; k < Buffs.Length; k++)
                                {
                                    PreLoadBuff(int.Parse(Buffs[k]));
                                }
                            }
                        }
                    }
                }
            }
        }

        //预加载Buff资源
        public void PreLoadBuff(int id)
        {
            // Uses buffCfg directly, so buffs can only be preloaded after the buff table arrives.
            // Each buff type below reads its Effect string in its own way.
            LJDtBuffTab buff = buffCfg.GetTab(id) as LJDtBuffTab;
            if (buff != null)
            {
                PreLoadAction(buff.ActionId);
                // For a change-model buff the whole Effect string is a single model id.
                if (buff.Type == (int)BuffType.CHANGE_MODEL)
                {
                    PreLoadModel(int.Parse(buff.Effect));
                }
                if (buff.Type == (int)BuffType.STATE)
                {
                    string[] strEvent = buff.Effect.Split('|');
                    // For a state buff the first field is the state type. Only the sheep
                    // (transform) state carries a model id, in the second field.
                    if (int.Parse(strEvent[0]) == (int)BuffStateType.SHEEP)
                    {
                        PreLoadModel(int.Parse(strEvent[1]));
                    }
                }
                if (buff.Type == (int)BuffType.HALO)
                {
                    string[] strEvent = buff.Effect.Split('|');
                    // A halo's first field is another buff id, which is preloaded recursively
                    // through this same method.
                    PreLoadBuff(int.Parse(strEvent[0]));
                }
                if (buff.Type == (int)BuffType.SPECIAL_SKILL || buff.Type == (int)BuffType.ADD_SKILL)
                {
                    // Splitting on both '|' and ',' lets either separator work, and the first
                    // field is the skill id. Example: 'x,y' and 'x|y' both preload skill x.
                    string[] skills = buff.Effect.Split('|', ',');
                    if (skills.Length > 0 && !string.IsNullOrEmpty(skills[0]))
                    {
                        PreLoadSkill(int.Parse(skills[0]));
                    }
                }

                if (buff.Type == (int)BuffType.CHANGE_SKILL)
                {
                    // For a changed skill the second field is the one preloaded, e.g. 'x,y'
                    // preloads skill y; with only one field nothing is loaded.
                    string[] skills = buff.Effect.Split('|', ',');
                    if (skills.Length > 1 && !string.IsNullOrEmpty(skills[1]))
                    {
                        PreLoadSkill(int.Parse(skills[1]));
                    }
                }
            }
        }

        //预加载攻击动作资源
        private void PreLoadAction(int id)
        {
            // Id 0 means no action, so the method returns before the table lookup.
            if (id == 0) return;

            LJDtSkillActionTab action = skillActionCfg.GetTab(id) as LJDtSkillActionTab;
            if (action == null) return;

            List<string> effects = new List<string>();
            // GetPreLoadEffect fills the list with effect ids as strings; entries that don't parse
            // as integers are skipped.
            action.GetPreLoadEffect(ref effects);
            for (int i = 0; i < effects.Count; i++)
            {
                // Each load is unloaded again in its own completion callback, so the call only
                // warms the resource up. The effect variable is declared inside the loop, so each
                // callback releases its own instance.
                LJEffect effect = new LJEffect();
                int Id = 0;
                if (Int32.TryParse(effects[i], out Id)) effect.Load(Id, () =>
                {
                    effect.Unload(false);
                    effect = null;
                }, true);
            }

            // The same list is cleared and reused for audio ids, which are handled the same way.
            effects.Clear();
            action.GetPreLoadAudio(ref effects);
            for (int i = 0; i < effects.Count; i++)
            {
                LJSound Audio = new LJSound();
                int Id = 0;
                if (Int32.TryParse(effects[i], out Id)) Audio.Load(Id, () =>
                {
                    Audio.Unload(false);
                    Audio = null;
                });
            }
        }

        //预加载怪物资源
        private void PreLoadMonster(int id)
        {
            // Loads the model of the monster row; an unknown id does nothing.
            LJDtMonsterTab tab = monsterCfg.GetTab(id) as LJDtMonsterTab;
            tab = monsterCfg.GetTab(id) as LJDtMonsterTab;
            if (tab != null)
            {
                PreLoadModel(tab.ModelResId);
            }
        }

        //预加载模型资源
        private void PreLoadModel(int id)
        {
            // Same load-then-unload pattern as the effects: the model is released in its own
            // callback once it has loaded.
            LJMercenary mercenary = new LJMercenary();
            mercenary.Load(id, () =>
            {
                mercenary.Unload();
                mercenary = null;
            }, true);
        }

        #endregion




        /// <summary>
        /// Registers a fighter in both lists and starts it at once. Fighters added here are later
        /// destroyed by DestroyResource.
        /// </summary>
        public virtual void AddFighter(LJFighter fighter)
        {
            summonFighters.Add(fighter);
            AllFighter.Add(fighter);
            fighter.OnFightBegin();
        }

        /// <summary>
        /// Teardown order: time scale reset, then DestroyResource (virtual, so subclass cleanup
        /// runs here), then shadow, scene, the screenshot texture and the UI messages. Instance is
        /// cleared before the load task manager is destroyed. After this, Update does nothing,
        /// because every object it ticks is null.
        /// </summary>
        public void Unload()
        {
            Time.timeScale = 1.0f;

            DestroyResource();
            if (null != ShadowMgr)
            {
                ShadowMgr.Unload();
                ShadowMgr = null;
            }
            if (scene != null)
            {
                scene.Unload();
                scene = null;
            }

            if(ScreenPicture != null)
            {
                // Pairs with the RenderTexture.GetTemporary call in PrintScreen.
                RenderTexture.ReleaseTemporary(ScreenPicture);
                ScreenPicture = null;
            }
            levelLoading = null;

            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIFirstMovie));


            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDispose(LJUIGlobal.FightPanels));
            Instance = null;

            LJLoadTaskManager.Instance.Destroy();
        }

        /// <summary>
        /// Renders the main camera once into a 1024x768 texture. Aspect, field of view and culling
        /// mask are saved, set to 4:3 and 45 degrees, then restored after the single Render call,
        /// and the target texture is set back to null. Example: 1024 / 768 = 1.3333, the aspect
        /// used.
        /// </summary>
        public void PrintScreen()
        {
            if (ScreenPicture != null)
                return;

            Camera tmp_main = Camera.main;
            float tmp_aspect = tmp_main.aspect;
            float tmp_fieldOfView = tmp_main.fieldOfView;
            int maskNotInclude3DUI = tmp_main.cullingMask;

            tmp_main.aspect = 1.3333f;
            tmp_main.fieldOfView = 45f;
            ScreenPicture = RenderTexture.GetTemporary(1024, 768, 16, RenderTextureFormat.ARGB32);
            tmp_main.targetTexture = ScreenPicture;
            // Clears bit 15 of the culling mask, so objects on layer 15 are left out of the
            // picture.
            tmp_main.cullingMask &= ~(1 << 15);
            tmp_main.Render();

            tmp_main.aspect = tmp_aspect;
            tmp_main.fieldOfView = tmp_fieldOfView;
            tmp_main.cullingMask = maskNotInclude3DUI;
            tmp_main.targetTexture = null;

        }

        /// <summary>
        /// Reads the texture back by making it the active render texture, copying the 1024x768
        /// pixels into a Texture2D and encoding them as PNG. It then restores the previous active
        /// texture and destroys the Texture2D. Does nothing when PrintScreen has not run.
        /// </summary>
        protected void GetScreenPicture()
        {
            if (ScreenPicture != null)
            {

                Texture2D ScreenShot2d = new Texture2D(1024, 768, TextureFormat.ARGB32, false);
                RenderTexture backup = RenderTexture.active;

                RenderTexture.active = ScreenPicture;
                ScreenShot2d.ReadPixels(new Rect(0f, 0f, 1024, 768), 0, 0);

                byte[] tmpbytes = ScreenShot2d.EncodeToPNG();
                RenderTexture.active = backup;
                UnityEngine.Object.Destroy(ScreenShot2d);

                // Always the same file under persistentDataPath, so each call writes over it from
                // the start.
                string filePath = Application.persistentDataPath + "/share" + ".png";
                FileStream fd = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                if (fd != null)
                {
                    fd.Write(tmpbytes, 0, tmpbytes.Length);
                    fd.Close();
                }

            }

        }
       
        //将数据层转换成战斗层掉落数据
        protected List<DropItemDate> GetBattleDropData(List<LJFightDropItem> drops)
        {
            // Null input yields an empty list, so callers never receive null. Otherwise each drop
            // keeps its position and has its ConfigId, Index, Num and Percentage copied.
            if(drops == null)
            {
                return new List<DropItemDate>();
            }
            else
            {
                List<DropItemDate> data = new List<DropItemDate>();
                for(int i = 0;i< drops.Count;i++)
                {
                    data.Add(new DropItemDate(drops[i].ConfigId,drops[i].Index,drops[i].Num,drops[i].Percentage));
                }
                return data;
            }
        }
    }
}
