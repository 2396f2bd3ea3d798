/*
 * Presents one battle fighter on screen by mirroring a LogicFighter: handlers subscribed to the
 * logic object's events turn damage, skills, buffs, deaths, energy and model swaps into
 * animations, action-player calls, floating text, UI data and a head blood bar parented to the
 * main camera. Per-frame work is split between UpdateLogic and UpdateGame. UpdateLogic advances
 * the three action players, animation speed and pause, facing and skill buttons. UpdateGame
 * interpolates position and drives the Time.time-based bar fade, hit flash, blow arc and death
 * fade. UpdateBattleEnd and UpdateEditor run reduced sets after a fight or in the editor, and
 * Destroy removes the handlers added by SetLogicFighterNotifyEvent and releases the bar, sound and
 * text. Shader overrides go through per-name stacks, so several callers can push and undo changes
 * independently.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Entity;
using Cymevel.Mercenary2.Entity.DemageTexture;
using Cymevel.Mercenary2.UI.Utils;
using LogicBattleTool;
using Cymevel.Mercenary2.Logic.Battle;
using Cymevel.Mercenary2.Logic.Configuration;
using Cymevel.Mercenary2.Skill;
using Cymevel.Mercenary2.Entity.Character;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Effect;
using Cymevel.Mercenary2.Sound;
using FightNumber = LogicBattleTool.Math.FightNumber;

namespace Cymevel.Mercenary2.Character.Mercenary.Fighter
{
    public class LJFighter : LJMercenary
    {
        /// <summary>
        /// Bar quad sizing: InitHeadBloodBar multiplies these by 2·tan(fov/2), so a quad's height
        /// is 0.015 of the view height at distance 1. The front and back quads are 8 and 8.4
        /// heights wide, which leaves the back 5% wider than the front.
        /// </summary>
        private const float screenScale = 0.015f;
        private const float backAsp = 8.4f;
        private const float barAsp = 8f;


        //二次延迟
        private const float demageWaitTime = 0.15f;

        //HIT的时间
        private const float hitColorTime = 0.1f;

        //死亡褪色的时间
        private const float deadAlphaTime = 1.5f;

        public ushort StandPosition;

        public bool IsDead { get; protected set; }

        /// <summary>
        /// Logic-side fighter whose events and state (position, HP, speeds, death state) drive this
        /// view; every constructor sets it, and Destroy unsubscribes from it.
        /// </summary>
        LogicFighter _LogicFighterDate;
        public LogicFighter LogicFighterDate
        {
            get
            {
                return _LogicFighterDate;
            }
            set
            {
                _LogicFighterDate = value;
            }
        }

        /// <summary>
        /// Skill action player. The parameterless constructor creates only this one, so
        /// BuffActionPlayer and SpecialDemageEventActionPlayer are null for fighters built that
        /// way, and Destroy checks each for null.
        /// </summary>
        LJSkillActionPlayer _ActionPlayer;

        public LJSkillActionPlayer ActionPlayer
        {
            get
            {
                return _ActionPlayer;
            }
            private set
            {
                _ActionPlayer = value;
            }
        }

        LJBuffActionPlayer _BuffActionPlayer;

        public LJBuffActionPlayer BuffActionPlayer
        {
            get
            {
                return _BuffActionPlayer;
            }
            private set
            {
                _BuffActionPlayer = value;
            }
        }

        LJSpecialDemageEventActionPlayer _SpecialDemageEventActionPlayer;

        public LJSpecialDemageEventActionPlayer SpecialDemageEventActionPlayer
        {
            get
            {
                return _SpecialDemageEventActionPlayer;
            }
            private set
            {
                _SpecialDemageEventActionPlayer = value;
            }
        }

        /// <summary>
        /// One-based slot number: constructors set it to the logic index plus one (index 0 gives
        /// 1), and OnIndexChange recomputes it when the logic index changes.
        /// </summary>
        public int PositionId = 1;
        /// <summary>
        /// Set by OnLoadFighter. InitMonster reads it so that the table scale takes effect once,
        /// applied at once if the model has already loaded, otherwise by OnLoadFighter.
        /// </summary>
        bool isLoadOver;

        /// <summary>
        /// Time.time at which the current turn toward targetDirection started; UpdateGame slerps
        /// over 0.3 s from it.
        /// </summary>
        float rotationBeginTime;
        /// <summary>
        /// Time.time of death. float.MaxValue makes Time.time minus it hugely negative, so
        /// UpdateDead does nothing until OnFighterDead sets it; UpdateDead puts it back once the
        /// fade finishes.
        /// </summary>
        float deadTime = float.MaxValue;

        /// <summary>
        /// forward is where a turn starts and targetDirection where it ends; OnFightBegin sets both
        /// to the model's facing and UpdateDirect changes them.
        /// </summary>
        Vector3 forward = Vector3.one;
        Vector3 targetDirection = Vector3.one;
        /// <summary>
        /// Monster scale from the table, multiplied into the model's first child. It is separate
        /// from the root scale that UpdateScale drives, so the two combine.
        /// </summary>
        float fighterScale = 1.0f;

        /// <summary>
        /// 为血条使用的变量
        /// </summary>
        public float curHp = 1.0f;
        /// <summary>
        /// Bar endpoints as fractions of max HP: curHp feeds the front bar (_Hp) and lastHp the
        /// middle bar (_MiddleHp). The *Now fields are the values drawn this frame, lerped toward
        /// the endpoints by UpdateBloodBar.
        /// </summary>
        public float lastHp = 1.0f;
        public float curHpNow = 1.0f;
        public float lastHpNow = 1.0f;
        /// <summary>
        /// True when the last HP change was a loss (negative amount): the front bar jumps and the
        /// middle bar slides. False for a heal, where the middle bar jumps and the front bar slides
        /// up to it.
        /// </summary>
        bool demageOrCure = true;

        /// <summary>
        /// headHeight is the head's height above the model root (halved for bosses), used for the
        /// bar and text anchors. hpChangeTime starts the bar's show window, and middleTime is how
        /// long the sliding bar takes.
        /// </summary>
        float headHeight;
        float hpChangeTime;
        float middleTime = 0;

        /// <summary>
        /// Monster table flags read in InitMonster: dontRotation skips facing updates and dontMove
        /// skips position sync in UpdateGame.
        /// </summary>
        bool dontRotation;
        bool dontMove;

        /// <summary>
        /// 血条图片资源
        /// </summary>
        bool loadBloodBarBackTexture;
        /// <summary>
        /// UpdateBloodBar and OnFighterDemage touch the bar materials only after all four of these
        /// flags are set by their load callbacks.
        /// </summary>
        bool loadBloodBarMiddleTexture;
        bool loadBloodBarTexture;
        bool loadBloodBarMiddleTextureCure;
        LJEntityDemageTexture bloodBarBackTexture;
        LJEntityDemageTexture bloodBarMiddleTexutre;
        LJEntityDemageTexture bloodBarMiddleTexutreCure;
        LJEntityDemageTexture bloodBarTexture;
        GameObject bloodBarBackGameObject;
        GameObject bloodBarGameObject;
        GameObject shieldBarBackGameObject;
        GameObject shieldBarGameObject;

        float demageCurWaitTime;
        /// <summary>
        /// With the defaults the bar stays fully visible for 2 s after the last HP change, then
        /// fades over 0.5 s; OnFighterDead shortens both to 0.5 s.
        /// </summary>
        bool needActiveBloodBar = true;
        float barShowTime = 2f;
        float barDisappearTime = 0.5f;

        bool isFightEnd;
        /// <summary>
        /// Hit flash, death shader and fade state. hitColor's alpha carries the flash strength
        /// written to _HitColor, and mainColor's alpha carries the fade written to _Color.
        /// </summary>
        bool needUpdateHitColor;
        bool changeDeadShader;
        float hitStartTime;
        Color hitColor = new Color(0.3f, 0.72f, 0.78f, 0f);
        Color mainColor = new Color(1f, 1f, 1f, 1f);
        /// <summary>
        /// Seconds after death before the fade begins; OnFighterDead sets 1 s for SELFKILL.
        /// </summary>
        float deadWaitTime = 4f;
        LJBattleEffect killEffect;
        LJSound deadSound;

        /// <summary>
        /// Scale pulse state, read by UpdateScale in logic ActionTime; StartScale and EndScale
        /// overwrite these defaults.
        /// </summary>
        bool needUpdateScale;
        float scaleStartTime;
        float targetScale = 1.3f;
        float bigTime = 0.5f;
        float smallTime = 0.5f;
        float scaleTime = 0.8f;

        //锁内容数据
        int changeShaderId = 1;
        /// <summary>
        /// Override stacks keyed by property name, or by "shader" for shader swaps; entry 0 of each
        /// stack is the baseline. changeKeyDate maps each returned id to its key. Ids come from
        /// changeShaderId, which is incremented before use, so they count up from 2 and stay apart
        /// from the baseline id 0.
        /// </summary>
        Dictionary<string, List<FighterMaterialInfo>> changeMaterialInfoDate = new Dictionary<string, List<FighterMaterialInfo>>();
        Dictionary<int, string> changeKeyDate = new Dictionary<int, string>();

        //冻结数据
        bool changeTimeStopShader;

        /// <summary>
        /// Model id loaded at construction; OnRechangeModel loads it again to undo a model change.
        /// </summary>
        int modelId;
        /// <summary>
        /// Icons spawned as reward boxes around the body when a fighter that is not summoned dies.
        /// </summary>
        public List<LJRewardBoxIcon> dropIcons = new List<LJRewardBoxIcon>();
        public Dictionary<float, LJRewardBoxIcon> allianceDropIcons = new Dictionary<float, LJRewardBoxIcon>();

        //下落动画
        bool needUpdataBlow;
        float blowStartTime;
        float blowTime;
        float blowStartY;
        float blowHeight;
        //死亡语音
        public int DeadVoiceId;
        /// <summary>
        /// Amount reported to a PVE battle on death when it is above zero.
        /// </summary>
        public uint dropMoney = 0;

        //掉落中心
        public LogicBattleTool.EDropCenter dropAtCenter = LogicBattleTool.EDropCenter.DEAD_POS;

        /// <summary>
        /// Last final-skill availability pushed to the UI; UpdateCanUseSkill sends a new state only
        /// when this flips.
        /// </summary>
        public bool canUseSkill = false;

        //是否属于玩家
        public bool IsPlayer = true;

        //用来保存或者恢复原始位置
        Vector3 changeOrgPosition;

        //表数据
        public int TabId = 0;

        /// <summary>
        /// Instance materials touched by the last SetShaderFloat, kept so that RefreshMaterial can
        /// set a float again without walking the hierarchy.
        /// </summary>
        List<Material> listMaterial = new List<Material>();

        /// <summary>
        /// Floating text component, created on the first SetHudTextDemage or SetHudTextKeyWord call
        /// and destroyed in Destroy.
        /// </summary>
        LJHUDText mHudText = null;

        /// <summary>
        /// Main runtime constructor: creates all three action players, records the slot and model,
        /// and subscribes to the logic events. It then starts the model load, passing
        /// OnLoadFighter, which applies the scale and the awake action.
        /// </summary>
        public LJFighter(LogicFighter logic, int modelid, int index)
        {
            ActionPlayer = new LJSkillActionPlayer(this);
            BuffActionPlayer = new LJBuffActionPlayer(this);
            SpecialDemageEventActionPlayer = new LJSpecialDemageEventActionPlayer(this);

            IsDead = false;
            PositionId = index + 1;

            aniState = FighterAnimationState.STAND;
            modelId = modelid;
            ActionSpeed = 1.0f;
            LogicFighterDate = logic;

            SetLogicFighterNotifyEvent(logic);
            this.Load(modelId, OnLoadFighter);
        }

        /// <summary>
        /// Sets LeftIsAttacker after the chained constructor, so this call, not the default of
        /// true, chooses which side's HP, energy and death go to the hero UI.
        /// </summary>
        public LJFighter(LogicFighter logic, int modelid, int index, bool isAttacker) : this(logic, modelid, index)
        {
            LeftIsAttacker = isAttacker;
        }

        /// <summary>
        /// Builds a placeholder with a fresh LogicFighter(true, 0) and only a skill action player.
        /// No events are subscribed, and this constructor loads no model.
        /// </summary>
        public LJFighter()
        {
            LogicFighterDate = new LogicFighter(true, 0);
            ActionPlayer = new LJSkillActionPlayer(this);
            BattleMoveSpeed = 1.0f;
            ActionSpeed = 1.0f;
        }

        //编辑器专用
        public LJFighter(LogicFighter logic, GameObject go)
        {
            // Editor constructor: wraps an existing GameObject as the entity instead of loading
            // one, and subscribes to no logic events (SetLogicFighterNotifyEventEditor can do that
            // separately). This path does not call OnLoadFighter, so isLoadOver stays false.
            LogicFighterDate = logic;
            ActionPlayer = new LJSkillActionPlayer(this);
            BuffActionPlayer = new LJBuffActionPlayer(this);
            SpecialDemageEventActionPlayer = new LJSpecialDemageEventActionPlayer(this);
            IsDead = false;
            PositionId = LogicFighterDate.Index + 1;

            entity = new LJEntityCharacter();
            entity.SetGameObject(go);
            entity.SetAnimationController();

            aniState = FighterAnimationState.STAND;

            ActionSpeed = 1.0f;
        }

        //LOGIC使用
        public LJFighter(LogicFighter logic)
        {
            // Logic-only constructor: subscribes to events but neither loads a model nor sets an
            // entity here, so methods that check entity for null return early.
            LogicFighterDate = logic;
            ActionPlayer = new LJSkillActionPlayer(this);
            BuffActionPlayer = new LJBuffActionPlayer(this);
            SpecialDemageEventActionPlayer = new LJSpecialDemageEventActionPlayer(this);
            IsDead = false;
            PositionId = LogicFighterDate.Index + 1;

            SetLogicFighterNotifyEvent(logic);
            aniState = FighterAnimationState.STAND;

            ActionSpeed = 1.0f;
        }

        /// <summary>
        /// 绑定battle层的操作
        /// </summary>
        public void SetLogicFighterNotifyEvent(LogicFighter logic)
        {
            // Every handler added here has a matching removal in Destroy. Calling this twice adds
            // each handler twice, and one Destroy then removes only one copy of each.
            logic.OnFighterBuff += OnFighterBuff;
            logic.OnFighterDead += OnFighterDead;
            logic.OnFighterDemage += OnFighterDemage;
            logic.OnFighterDemageImm += OnFighterDemageImm;
            logic.OnFighterSkillAoeHit += OnFighterSkillAoeHit;
            logic.OnFighterSkillBegin += OnFighterSkillBegin;
            logic.OnFighterSkillEnd += OnFighterSkillEnd;
            logic.OnFighterSkillMap += OnFighterSkillMap;
            logic.OnFighterSuffer += OnFighterSuffer;
            logic.OnFighterTeleport += OnFighterTeleport;
            logic.OnFighterEnergyChange += OnFighterEnergyChange;
            logic.OnFighterEnergyChangeValue += OnFighterEnergyChangeValue;
            logic.OnFighterMiss += OnFighterMiss;
            logic.OnFighterKill += OnFighterKill;
            logic.OnFighterChangeModel += OnChangeModel;
            logic.OnFighterRechangeModel += OnRechangeModel;
            logic.OnFighterSpecialDemageEvent += OnSpecialDemageEvent;
            logic.OnFighterReboundShoot += OnReboundShootEvent;
            logic.OnFighterIndexChange += OnIndexChange;
            logic.OnWaiterEnergyChange += OnWaiterEnergyChange;
            logic.OnFighterSuckDamage += OnFighterSuckDamage;
        }

        /// <summary>
        /// 怪物有这个数据
        /// </summary>
        public void InitMonster(LJDtMonsterTab tab)
        {
            // Copies per-monster display settings. The scale is multiplied into the model's first
            // child only if the model has already loaded; otherwise OnLoadFighter applies it.
            fighterScale = tab.Scale;
            dontRotation = tab.DontRotation;
            dropAtCenter = (LogicBattleTool.EDropCenter)tab.DropAtCenter;
            dontMove = tab.DontMove;
            if (isLoadOver)
            {
                Transform trans = entity.GameObj.transform.GetChild(0).transform;
                trans.localScale *= fighterScale;
            }
        }

        public void NeedConvertToFloatHp()
        {
            // Turns HP values held as absolute points into fractions of max HP, e.g. curHp 3000
            // with max 6000 gives 0.5. Max HP is rounded to an int first; if that is 0, the float
            // divisions give infinity or NaN.
            int sum = (int)Math.Round((double)LogicFighterDate.AttributeFinal[(int)FighterAttribute.MaxHp]);
            curHp = curHp / sum;
            curHpNow = curHpNow / sum;
            lastHp = lastHp / sum;
            lastHpNow = lastHpNow / sum;

            // Alliance boss battles, and the index-0 boss in alliance normal battles, also push
            // the converted HP to the boss HP display.
            if (LogicFighterDate.BattleInstance.BattleType == BattleType.AllianceBoss || (LogicFighterDate.IsBoss && LogicFighterDate.Index == 0 && LogicFighterDate.BattleInstance.BattleType == BattleType.AllianceNormal))
            {
                LJUIDataFight.Instance.SetBossHp(0, curHp);
            }
        }

        /// <summary>
        /// 设置血条是否显示
        /// </summary>
        public void SetBloodBarVis(bool vis)
        {
            // Turning the bar off hides both quads now and makes UpdateBloodBar skip. Turning it
            // back on lets UpdateBloodBar show them again while a show window is open.
            needActiveBloodBar = vis;
            if (needActiveBloodBar == false)
            {
                if (bloodBarBackGameObject != null)
                {
                    bloodBarBackGameObject.SetActive(false);
                }
                if (bloodBarGameObject != null)
                {
                    bloodBarGameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 战斗开始后需要初始化一些东西
        /// </summary>
        public void OnFightBegin()
        {
            // Resets per-fight state: clears isFightEnd, plays the stand animation, and sets both
            // forward and targetDirection to the current facing so no turn is in progress.
            isFightEnd = false;

            PlayAnimation(FighterAnimation.Stand, 2, ActionSpeed, 1);
            forward = entity.GetForward().normalized;
            targetDirection = forward;
            // headHeight is the head object's height above the model root; a boss uses half of it,
            // e.g. a head 4 units up gives 2. If no head object is found, the previous value is
            // kept (0 at first).
            GameObject head = entity.FindGameObject("head");
            if (head != null)
            {
                headHeight = head.transform.position.y - entity.GetPosition().y;
            }

            if (LogicFighterDate.IsBoss)
            {
                headHeight = headHeight / 2;
            }
            // Bosses in dungeon, boss, elite and alliance boss battles get no head bar; these
            // bosses report HP through the boss displays in OnFighterDemage. Every other fighter
            // gets a bar built for its starting side.
            if (!LogicFighterDate.IsBoss || (LogicFighterDate.BattleInstance.BattleType != LogicBattleTool.BattleType.DUNGEON
                && LogicFighterDate.BattleInstance.BattleType != LogicBattleTool.BattleType.BOSS
                && LogicFighterDate.BattleInstance.BattleType != LogicBattleTool.BattleType.EliteFuben
                && LogicFighterDate.BattleInstance.BattleType != LogicBattleTool.BattleType.AllianceBoss))
            {
                InitHeadBloodBar(LogicFighterDate.IsBornLeft);
            }

            // Zero hit-colour alpha clears any flash left on the materials.
            ChangeHitColorShader(0);
        }

        /// <summary>
        /// 一场战斗结束后，显示结束后的状态
        /// </summary>
        public void OnFightEnd()
        {
            // Ends the fight view: unpauses, runs the skill-end path back to standing, tears down
            // buff actions, hides the bar, clears the flash and returns any scale pulse to 1.
            isFightEnd = true;

            //消除僵直
            SetPause(false);
            //上一个技能没有结束调用技能结束，播放待机动作
            OnFighterSkillEnd();
            BuffActionPlayer.OnDestroy();

            //隐藏血条
            hpChangeTime = Time.time - barShowTime - barDisappearTime;
            // hpChangeTime was just back-dated by the whole show-plus-fade window, e.g. to 7.5 at
            // Time.time 10 with 2 + 0.5 s. This call therefore finds the window over, or at most
            // draws alpha 0 this frame, and the quads are deactivated once Time.time passes it.
            UpdateBloodBar();

            //闪光效果
            ChangeHitColorShader(0);

            EndScale();
        }

        /// <summary>
        /// 战斗结束后，角色就被删除了
        /// </summary>
        public void Destroy()
        {
            //删除文字
            if (null != mHudText)
            {
                // The text object lives under the HUD root, not under the model, so it is
                // destroyed here explicitly.
                GameObject.Destroy(mHudText.gameObject);
                mHudText = null;
            }

            Unload();
            // Removes every handler added by SetLogicFighterNotifyEvent. An event still holding
            // them would keep this object alive and keep calling into it after its objects are
            // gone.
            LogicFighterDate.OnFighterBuff -= OnFighterBuff;
            LogicFighterDate.OnFighterDead -= OnFighterDead;
            LogicFighterDate.OnFighterDemage -= OnFighterDemage;
            LogicFighterDate.OnFighterDemageImm -= OnFighterDemageImm;
            LogicFighterDate.OnFighterSkillAoeHit -= OnFighterSkillAoeHit;
            LogicFighterDate.OnFighterSkillBegin -= OnFighterSkillBegin;
            LogicFighterDate.OnFighterSkillEnd -= OnFighterSkillEnd;
            LogicFighterDate.OnFighterSkillMap -= OnFighterSkillMap;
            LogicFighterDate.OnFighterSuffer -= OnFighterSuffer;
            LogicFighterDate.OnFighterTeleport -= OnFighterTeleport;
            LogicFighterDate.OnFighterEnergyChange -= OnFighterEnergyChange;
            LogicFighterDate.OnFighterEnergyChangeValue -= OnFighterEnergyChangeValue;
            LogicFighterDate.OnFighterMiss -= OnFighterMiss;
            LogicFighterDate.OnFighterKill -= OnFighterKill;
            LogicFighterDate.OnFighterChangeModel -= OnChangeModel;
            LogicFighterDate.OnFighterRechangeModel -= OnRechangeModel;
            LogicFighterDate.OnFighterSpecialDemageEvent -= OnSpecialDemageEvent;
            LogicFighterDate.OnFighterReboundShoot -= OnReboundShootEvent;
            LogicFighterDate.OnFighterIndexChange -= OnIndexChange;
            LogicFighterDate.OnWaiterEnergyChange -= OnWaiterEnergyChange;
            LogicFighterDate.OnFighterSuckDamage -= OnFighterSuckDamage;

            if (ActionPlayer != null)
            {
                ActionPlayer.OnDestroy();
            }
            if (BuffActionPlayer != null)
            {
                BuffActionPlayer.OnDestroy();
            }
            if (SpecialDemageEventActionPlayer != null)
            {
                SpecialDemageEventActionPlayer.OnDestroy();
            }


            // The bar quads are parented to the main camera, not the model, so they are destroyed
            // separately; their textures are unloaded after.
            if (bloodBarGameObject != null)
            {
                GameObject.Destroy(bloodBarGameObject);
                bloodBarGameObject = null;
            }
            if (bloodBarBackGameObject != null)
            {
                GameObject.Destroy(bloodBarBackGameObject);
                bloodBarBackGameObject = null;
            }
            if (bloodBarBackTexture != null)
            {
                bloodBarBackTexture.Unload();
            }
            if (bloodBarTexture != null)
            {
                bloodBarTexture.Unload();
            }
            if (bloodBarMiddleTexutre != null)
            {
                bloodBarMiddleTexutre.Unload();
            }
            if (bloodBarMiddleTexutreCure != null)
            {
                bloodBarMiddleTexutreCure.Unload();
            }
            if (deadSound != null)
            {
                deadSound.Unload(false);
                deadSound = null;
            }

            listMaterial.Clear();
        }

        void OnLoadFighter()
        {
            // Runs when the initial model load completes and multiplies the table scale into the
            // first child. If InitMonster ran first it only stored the scale, so the table scale
            // takes effect once whichever comes first.
            isLoadOver = true;
            Transform trans = entity.GameObj.transform.GetChild(0).transform;
            trans.localScale *= fighterScale;

            PlayAwakeAction();
        }

        /// <summary>
        /// Compared with the logic fighter's IsBornLeft to decide whether this fighter's HP, energy
        /// and death are reported to the hero UI.
        /// </summary>
        public bool LeftIsAttacker = true;
        /// <summary>
        /// 当战斗停止后不需要更新动画
        /// </summary>
        public void UpdateGame(float t)
        {
            // t blends between the previous and current logic positions for smooth movement
            // between logic steps. Visual timers run first and keep running after death so the
            // fade and bar finish; movement and turning stop once dead.
            if (entity == null)
            {
                return;
            }

            UpdateBloodBar();
            UpdateDemageWait();
            UpdateHitColor();
            UpdateScale();
            UpdataBlow();
            UpdateDead();

            if (IsDead || LogicFighterDate.RevivalState == DeadState.Dead)
            {
                return;
            }

            if (dontMove == false)
            {
                // Moving means the logic position changed by more than about 0.032 units (squared
                // length above 0.001). While moving, height is taken from the model so a running
                // blow arc is not overwritten. When still, the model snaps to the logic position
                // and its ground height unless a blow is running.
                if ((LogicFighterDate.Position - LogicFighterDate.LastPosition).SqrLength() > 0.001f)
                {
                    Vector3 lastpos = LJSingleBattle.Instance.GetPosition((float)LogicFighterDate.LastPosition.x, (float)LogicFighterDate.LastPosition.y);
                    Vector3 curpos = LJSingleBattle.Instance.GetPosition((float)LogicFighterDate.Position.x, (float)LogicFighterDate.Position.y);
                    curpos = Vector3.Lerp(lastpos, curpos, t);
                    entity.SetPosition(curpos.x, entity.Trans.position.y, curpos.z);
                }
                else
                {
                    Vector3 lastpos = LJSingleBattle.Instance.GetPosition((float)LogicFighterDate.Position.x, (float)LogicFighterDate.Position.y);
                    entity.SetPosition(lastpos.x, needUpdataBlow ? entity.Trans.position.y : lastpos.y, lastpos.z);
                }
            }
            if (dontRotation == false)
            {
                // Turns over 0.3 s: e.g. 0.15 s after a new target the facing is halfway along the
                // slerp; afterwards it is held exactly on targetDirection.
                if (Time.time - rotationBeginTime < 0.3f)
                {
                    Vector3 curForward = Vector3.Slerp(forward, targetDirection, (Time.time - rotationBeginTime) / 0.3f).normalized;
                    entity.SetForward(curForward.x, curForward.y, curForward.z);
                }
                else
                {
                    entity.SetForward(targetDirection.x, targetDirection.y, targetDirection.z);
                }
            }
        }

        /// <summary>
        /// 需要每帧调用
        /// </summary>
        public void UpdateLogic()
        {
            // Advances the skill, buff and special-damage action players, then animation speed and
            // pause, facing, and the final-skill button state.
            ActionPlayer.OnUpdate();
            BuffActionPlayer.OnUpdate();
            SpecialDemageEventActionPlayer.OnUpdate();
            UpdateAnimation();
            UpdateDirect();
            UpdateCanUseSkill();
        }

        /// <summary>
        /// Advances only the skill action player.
        /// </summary>
        public void UpdateLogicItemUser()
        {
            ActionPlayer.OnUpdate();
        }

        /// <summary>
        /// Post-fight update: keeps actions, bar fade, flash, scale, blow and death fade running,
        /// but skips movement, turning and animation speed control.
        /// </summary>
        public void UpdateBattleEnd()
        {
            if (entity == null)
            {
                return;
            }
            ActionPlayer.OnUpdate();
            BuffActionPlayer.OnUpdate();
            SpecialDemageEventActionPlayer.OnUpdate();
            UpdateBloodBar();
            UpdateHitColor();
            UpdateScale();
            UpdataBlow();
            UpdateDead();
        }

        /// <summary>
        /// 编辑器用的更新函数
        /// </summary>
        public void UpdateEditor()
        {
            // Steps the logic fighter by the real frame time, converted to the logic number type,
            // then the skill actions and the scale and blow animations.
            LogicFighterDate.UpdateEditor((FightNumber)Time.deltaTime);
            ActionPlayer.OnUpdate();
            UpdateScale();
            UpdataBlow();
        }

        #region  动画相关信息

        /// <summary>
        /// Copied from the logic fighter in each UpdateAnimation. Run animation speed is
        /// BattleMoveSpeed / 3, and other animations use 1 / ActionSpeed.
        /// </summary>
        public float BattleMoveSpeed { get; private set; }
        public float ActionSpeed { get; private set; }

        public bool IsPlayingAnimation(string ani)
        {
            if (entity == null)
            {
                return false;
            }
            return entity.IsPlaying(ani);
        }

        public void PlayAnimation(string ani, byte mode, float speed, int layer)
        {
            // Rejects infinite or NaN speeds, e.g. 1 / ActionSpeed with ActionSpeed 0 from
            // OnFighterSuffer, so the call is dropped rather than passed on.
            if (float.IsInfinity(speed) || float.IsNaN(speed))
            {
                return;
            }
            if (entity == null)
            {
                return;
            }
            entity.PlayAnim(ani, mode, speed, layer);
        }

        public void StopAllAnimation()
        {
            if (entity == null)
            {
                return;
            }
            entity.StopAnim();
        }

        public void StopAnimation(string ani)
        {
            if (entity == null)
            {
                return;
            }
            entity.StopAnim(ani);
        }

        public void SetAniSpeed(float speed)
        {
            if (entity == null)
            {
                return;
            }
            entity.SetAnimSpeed(speed);
        }

        public void SetAniTime(float t)
        {
            // Same guard as PlayAnimation, for times computed from the logic delta time.
            if (float.IsInfinity(t) || float.IsNaN(t))
            {
                return;
            }
            if (entity == null)
            {
                return;
            }
            entity.SetAnimTime(t);
        }

        public float GetAniTime()
        {
            // Returns 0 without an entity; UpdateAnimation stores this value as the resume point.
            if (entity == null)
            {
                return 0;
            }
            return entity.GetAnimTime();
        }

        public void SetPause(bool p)
        {
            if (entity == null)
            {
                return;
            }
            entity.SetAnimPause(p);
        }

        float lastMoveSpeed = 1f;
        float lastActionSpeed = 1f;
        /// <summary>
        /// Starting lastDeltaTime at the battle tool's frame time means the first comparison is
        /// against that frame time rather than 0.
        /// </summary>
        float lastDeltaTime = (float)BattleTool.Instance.FrameTime;
        FighterAnimationState aniState = FighterAnimationState.STAND;
        public void SetLogicFighterNotifyEventEditor(LogicFighter logic)
        {
            SetLogicFighterNotifyEvent(logic);
        }

        /// <summary>
        /// Previous frame's moving flag and animation time. UpdateAnimation uses them to start or
        /// stop the run animation on transitions and to resume from the saved time after a pause.
        /// </summary>
        bool lastFrameMove;
        float lastAnimationTime;

        void UpdateAnimation()
        {
            // Dead fighters keep whatever animation their death handler started.
            if (entity == null || IsDead || LogicFighterDate.RevivalState == DeadState.Dead)
            {
                return;
            }

            BattleMoveSpeed = (float)LogicFighterDate.MoveSpeed;
            ActionSpeed = (float)LogicFighterDate.ActionSpeed;

            // Each change test uses a 0.01 threshold. The last values are stored right after the
            // tests, so the next frame compares against this one.
            bool moveSpeedChanged = LJMathf.Abs(BattleMoveSpeed - lastMoveSpeed) > 0.01f;
            bool actionSpeedChanged = LJMathf.Abs(ActionSpeed - lastActionSpeed) > 0.01f;
            bool deltaTimeChanged = LJMathf.Abs((float)((FightNumber)lastDeltaTime - LogicFighterDate.DeltaTime)) > 0.01f;

            lastDeltaTime = (float)LogicFighterDate.DeltaTime;
            lastMoveSpeed = BattleMoveSpeed;
            lastActionSpeed = ActionSpeed;
            float speed = ActionSpeed;

            // Speed is reapplied only on a change. While running it follows move speed, e.g. 6
            // gives 2; otherwise it is 1 / ActionSpeed, e.g. ActionSpeed 0.5 gives 2 and 2 gives
            // 0.5. Outside the run case speed stays ActionSpeed, and it feeds the delta-time step
            // below.
            if (moveSpeedChanged && aniState == FighterAnimationState.RUN)
            {
                speed = BattleMoveSpeed / 3f;
                SetAniSpeed(speed);
            }
            else if (actionSpeedChanged && aniState != FighterAnimationState.RUN)
            {
                SetAniSpeed(1 / speed);
            }

            // A zero or negative logic delta pauses the animation; it is unpaused only when the
            // fighter is not under a time stop.
            if (LogicFighterDate.DeltaTime <= 0 && entity.GetPause() == false)
            {
                SetPause(true);
            }
            else if (LogicFighterDate.IsTimeStop == false && entity.GetPause() == true)
            {
                SetPause(false);
            }

            // When the logic delta changes, the animation is stepped by hand: t = delta × speed,
            // e.g. 0.05 × 1 = 0.05 s added to the time saved last frame. Below 0.01 it stays
            // paused; otherwise a skill end deferred by OnFighterSkillEnd is replayed now.
            if (deltaTimeChanged)
            {
                float t = (float)(LogicFighterDate.DeltaTime * (FightNumber)speed);
                if (t < 0.01f)
                {
                    SetPause(true);
                }
                else
                {
                    SetPause(false);
                    SetAniTime(lastAnimationTime + t);
                    if (pauseSkillEnd)
                    {
                        pauseSkillEnd = false;

                        OnFighterSkillEnd();
                    }
                }
            }
            lastAnimationTime = GetAniTime();

            // Run starts on the first moving frame unless the logic flags the fighter as being
            // moved (IfBeMoved). Standing resumes on the first still frame, except in a frame
            // where the delta time changed.
            bool curFrameMove = (LogicFighterDate.Position - LogicFighterDate.LastPosition).SqrLength() > 0.001f;
            if (curFrameMove && !lastFrameMove && !LogicFighterDate.IfBeMoved)
            {
                StopAllAnimation();
                PlayAnimation(FighterAnimation.Run, 2, BattleMoveSpeed / 3f, FighterAnimationLayer.Run);
                aniState = FighterAnimationState.RUN;
            }
            if (!curFrameMove && lastFrameMove && !deltaTimeChanged)
            {
                OnStand();
            }
            lastFrameMove = curFrameMove;
        }

        void UpdateDirect()
        {
            // Facing target: the movement direction while AiController.CurChangeFighter is set,
            // otherwise the direction to the main target. With neither, the vector stays zero and
            // the facing is left as it is.
            if (LogicFighterDate.IsDead || dontRotation || LogicFighterDate.RevivalState == DeadState.Dead)
            {
                return;
            }
            Vector3 curTarget = Vector3.zero;
            if (LogicFighterDate.AiController.CurChangeFighter != null)
            {
                LogicBattleTool.Math.Vector2 rotateDir = LogicFighterDate.Position - LogicFighterDate.LastPosition;
                curTarget = LJSingleBattle.Instance.GetVector((float)rotateDir.x, (float)rotateDir.y);
            }
            else if (LogicFighterDate.AiController.MainTarget != null)
            {
                LogicBattleTool.Math.Vector2 rotateDir = LogicFighterDate.AiController.MainTarget.Position - LogicFighterDate.Position;
                curTarget = LJSingleBattle.Instance.GetVector((float)rotateDir.x, (float)rotateDir.y);
            }
            curTarget = new Vector3(curTarget.x, 0, curTarget.z).normalized;
            float dot = Vector3.Dot(curTarget, targetDirection);
            // A new turn starts only for a nonzero target that differs from the current one by
            // more than about 2.6 degrees (dot below 0.999). It begins from the model's actual
            // facing, so an interrupted turn continues from where it was.
            if ((curTarget - Vector3.zero).sqrMagnitude > 0.0001f && dot < 0.999f)
            {
                forward = entity.GetForward().normalized;
                targetDirection = curTarget;

                rotationBeginTime = Time.time;
            }
        }
        #endregion

        #region 战斗逻辑层的回调函数
        void OnFighterTeleport()
        {
        }

        void OnFighterSkillBegin(LogicSkill skill)
        {
            if (IsDead)
            {
                return;
            }

            // Unpauses so the skill's animation can play. A skill with ActionId 0 keeps the
            // current animation instead of resetting to stand.
            SetPause(false);

            if (LogicFighterDate.RevivalState != DeadState.Dead && skill.ActionId != 0)
            {
                StopAllAnimation();
                PlayAnimation(FighterAnimation.Stand, 2, ActionSpeed, FighterAnimationLayer.Stand);
            }
            ActionPlayer.PlayAction((int)skill.ActionId, skill.SkillTarget);

            aniState = FighterAnimationState.ATTACK;
            // Final skills notify the UI. In a virtual battle, skills used by a fighter not born
            // on the left are recorded with the guide time manager.
            if (skill.SkillUseType == SkillType.FINAL_SKILL)
            {
                LJUIDataFight.Instance.SetSkillRelease(LogicFighterDate.Index);
            }
            LJVirtaulBattle battle2 = LJBattle.Instance as LJVirtaulBattle;
            if (battle2 != null && LogicFighterDate.IsBornLeft == false)
            {
                LJVirtualGuideTimeManager.Instance.AddVirtualData(skill.Id);
            }
        }

        /// <summary>
        /// Set when a skill ends while the logic delta is below 0.01; UpdateAnimation calls
        /// OnFighterSkillEnd again once stepped time resumes.
        /// </summary>
        bool pauseSkillEnd = false;
        /// <summary>
        /// 当技能结束后，播放待机动作
        /// </summary>
        public void OnFighterSkillEnd()
        {
            if (entity == null || IsDead)
            {
                return;
            }

            // During a pause or time stop the skill end is deferred through pauseSkillEnd, so the
            // frozen pose is not replaced by the stand animation.
            if (LogicFighterDate.DeltaTime < 0.01f)
            {
                pauseSkillEnd = true;
                return;
            }

            ActionPlayer.EndAction();

            StopAllAnimation();
            PlayAnimation(FighterAnimation.Stand, 2, ActionSpeed, FighterAnimationLayer.Stand);
        }

        void OnStand()
        {
            if (IsDead || LogicFighterDate.RevivalState == DeadState.Dead)
            {
                return;
            }

            // Stops only the run animation, so other layers keep playing, and marks the state as
            // standing for UpdateAnimation's speed choice.
            StopAnimation(FighterAnimation.Run);
            PlayAnimation(FighterAnimation.Stand, 2, ActionSpeed, FighterAnimationLayer.Stand);
            aniState = FighterAnimationState.STAND;
        }

        void OnFighterSkillMap(LogicBattleTool.Math.Vector2 pos, LogicBattleTool.Math.Vector2 forward, LogicSkill skill)
        {
            ActionPlayer.PlayActionMapEffect(pos, forward, skill);
        }

        void OnFighterSkillAoeHit(LogicSkill skill, LogicFighter attacker)
        {
            ActionPlayer.playActionAoeHit(skill, attacker);
        }

        void OnFighterBuff(LogicBuff buff, bool begin)
        {
            // Buff actions are keyed by the buff's ActionId: begin plays the action and end stops
            // it.
            if (begin)
            {
                BuffActionPlayer.PlayAction(buff.ActionId);
            }
            else
            {
                BuffActionPlayer.EndAction(buff.ActionId);
            }
        }
        #endregion
        #region 自持的属性修改

        void OnFighterDemage(int demage, bool critical, DemageShowType showtype)
        {
            //0伤害，GG
            if (demage == 0)
            {
                return;
            }

            // HP fraction used for all displays, with max HP rounded as in NeedConvertToFloatHp,
            // e.g. 750 of 1000 gives 0.75.
            float bphp = LogicFighterDate.Hp / (float)Math.Round((double)LogicFighterDate.AttributeFinal[(int)FighterAttribute.MaxHp]);

            //发送血的
            if (LogicFighterDate.IsBornLeft == LeftIsAttacker && LogicFighterDate.SummonMaster == null && LogicFighterDate.AiController.CurChangeFighter == null)
            {
                LJUIDataFight.Instance.SetHeroHp(LogicFighterDate.Index, bphp);
            }
            //发送boss的
            if (LogicFighterDate.IsBornLeft == false && LogicFighterDate.IsBoss && LogicFighterDate.Index == 0)
            {
                // Enemy index-0 bosses report to the boss bar in boss, dungeon and both alliance
                // battle types. Bosses in elite battles use the elite display below, at any index.
                if (LogicFighterDate.BattleInstance.BattleType == LogicBattleTool.BattleType.BOSS
                    || LogicFighterDate.BattleInstance.BattleType == LogicBattleTool.BattleType.DUNGEON
                    || LogicFighterDate.BattleInstance.BattleType == LogicBattleTool.BattleType.AllianceBoss
                    || LogicFighterDate.BattleInstance.BattleType == LogicBattleTool.BattleType.AllianceNormal)
                {
                    LJUIDataFight.Instance.SetBossHp(0, bphp);
                }
            }
            if (LogicFighterDate.IsBornLeft == false && LogicFighterDate.IsBoss && LogicFighterDate.BattleInstance.BattleType == LogicBattleTool.BattleType.EliteFuben)
            {
                LJUIDataFight.Instance.SetEliteBossHp(bphp);
            }

            // After the fight ends the bar values freeze, but floating numbers still show.
            // Negative amounts are HP loss and positive ones are heals, matching the + prefix in
            // SetHudTextDemage.
            if (isFightEnd == false)
            {
                //hp变化为3份 延时->被攻击（前两份） 强制变化（回复时刻播放回复动画）
                demageOrCure = demage < 0;
                //设置变后前的血量
                if (demage < 0)
                {
                    lastHp = lastHpNow;
                }
                else if (demage > 0)
                {
                    curHp = curHpNow;
                }
                // With all bar textures loaded, the shader is first given the pre-change values,
                // then the target moves. A loss sets curHp and uses the damage middle texture; a
                // heal sets lastHp and uses the cure one. Before the textures load, only the start
                // values are updated.
                if (loadBloodBarBackTexture && loadBloodBarTexture && loadBloodBarMiddleTexture && loadBloodBarMiddleTextureCure)
                {
                    //设置目标
                    bloodBarGameObject.renderer.sharedMaterial.SetFloat("_Hp", curHp);
                    bloodBarGameObject.renderer.sharedMaterial.SetFloat("_MiddleHp", lastHp);

                    if (demage < 0)
                    {
                        curHp = bphp;
                        bloodBarGameObject.renderer.sharedMaterial.SetTexture("_MiddleTex", bloodBarMiddleTexutre.texture);
                    }
                    else if (demage > 0)
                    {
                        lastHp = bphp;
                        bloodBarGameObject.renderer.sharedMaterial.SetTexture("_MiddleTex", bloodBarMiddleTexutreCure.texture);
                    }

                    // Slide time is twice the HP fraction changed, with a minimum of 0.5 s: 1.0 to
                    // 0.75 gives 0.5 s, and 1.0 to 0.4 gives 1.2 s.
                    middleTime = Mathf.Abs(lastHp - curHp) * 2;

                    if (middleTime < 0.5f)
                    {
                        middleTime = 0.5f;
                    }
                }
                // Restarts the show window even when the textures have not loaded yet.
                hpChangeTime = Time.time;
            }

            // Buff-sourced changes move the bar but show no floating number.
            if (showtype != DemageShowType.BUFF)
            {
                SetHudTextDemage(demage, showtype, critical);
            }
        }

        void OnFighterDemageImm(ImmShowType showType)
        {
            // Each immunity kind maps to a language key; other kinds show nothing.
            if (showType == ImmShowType.PHY)
            {
                SetHudTextKeyWord("PhysicalImmunity");
            }
            else if (showType == ImmShowType.MAGIC)
            {
                SetHudTextKeyWord("SpellImmunity");
            }
            else if (showType == ImmShowType.CONTROL)
            {
                SetHudTextKeyWord("ControlImmunity");
            }
        }

        void OnFighterMiss()
        {
            SetHudTextKeyWord("Dodge");
        }

        void OnFighterSuckDamage(string strKey)
        {
            SetHudTextKeyWord(strKey);
        }

        void OnFighterEnergyChange()
        {
            if (LogicFighterDate.IsBornLeft == LeftIsAttacker && LogicFighterDate.SummonMaster == null && LogicFighterDate.AiController.CurChangeFighter == null)
            {
                // Energy is shown as a fraction of the final-skill cost, e.g. 50 of 100 gives 0.5.
                LJUIDataFight.Instance.SetHeroMp(LogicFighterDate.Index, (float)LogicFighterDate.Ep / (float)LogicBattle.BattleTool.FinalSkillEnergy);
            }
        }

        void OnWaiterEnergyChange()
        {
            // Unlike the other energy handlers, this one checks IsDead and not summon or
            // transformation state.
            if (LogicFighterDate.IsBornLeft == LeftIsAttacker && !IsDead)
            {
                LJUIDataFight.Instance.SetWaitHeroMp(LogicFighterDate.Index, (float)LogicFighterDate.Ep / (float)LogicBattle.BattleTool.FinalSkillEnergy);
            }
        }

        void OnFighterEnergyChangeValue(int Energy)
        {
            if (LogicFighterDate.IsBornLeft == LeftIsAttacker && LogicFighterDate.SummonMaster == null && LogicFighterDate.AiController.CurChangeFighter == null)
            {
                LJUIDataFight.Instance.SetHeroMp(LogicFighterDate.Index, (float)LogicFighterDate.Ep / (float)LogicBattle.BattleTool.FinalSkillEnergy);
            }

            // The same filter also shows the energy amount as floating text in the ENERGYITEM
            // style, e.g. 20 shows as "+20".
            if (LogicFighterDate.IsBornLeft == LeftIsAttacker && LogicFighterDate.SummonMaster == null && LogicFighterDate.AiController.CurChangeFighter == null)
            {
                SetHudTextDemage(Energy, DemageShowType.ENERGYITEM, false);
            }
        }
        #endregion
        #region 自身状态转换
        void OnFighterSuffer()
        {
            // The suffer animation plays at 1 / ActionSpeed only when not paused. The state change
            // and the 0.2 s flash (0.1 s up, 0.1 s down) happen either way.
            if (entity != null && entity.GetPause() == false)
            {
                PlayAnimation(FighterAnimation.Suffer, 1, 1 / ActionSpeed, FighterAnimationLayer.Suffer);
            }
            aniState = FighterAnimationState.SUFFER;

            needUpdateHitColor = true;
            hitStartTime = Time.time;
        }

        public void OnFighterDead(int id, DeadType deadType)
        {
            //死亡3个动画 缩小回复死亡
            SetPause(false);
            BuffActionPlayer.OnDestroy();
            // WAITREVIVAL only plays the revival-wait animation and returns: IsDead stays false,
            // so no fade, drops or UI death notice follow.
            if (deadType == DeadType.WAITREVIVAL)
            {
                PlayAnimation(FighterAnimation.Reborn, 3, 1f, FighterAnimationLayer.Dead);
                return;
            }
            else if (deadType == DeadType.BEKILL)
            {
                PlayAnimation(FighterAnimation.Die, 3, 1f, FighterAnimationLayer.Dead);
            }
            else if (deadType == DeadType.SELFKILL)
            {
                // Self-kill holds the stand pose and starts the fade after 1 s instead of 4 s.
                // Other death types play no new animation but follow the same path below.
                deadWaitTime = 1f;
                PlayAnimation(FighterAnimation.Stand, 2, ActionSpeed, FighterAnimationLayer.Stand);
            }

            // From here each non-waiting death ends the skill action, starts the fade clock, hides
            // particle children, and plays any special effect and death voice.
            ActionPlayer.EndAction();
            IsDead = true;
            deadTime = Time.time;
            CloseParticle();

            SpecialDeadEffect(id);

            DeadVoice();

            // Shorter bar window and slide for the final HP drop: visible for 0.5 s, then fading
            // for 0.5 s.
            barShowTime = 0.5f;
            barDisappearTime = 0.5f;
            middleTime = 0.2f;

            // Summoned fighters stop here: no money, drops or UI death notice.
            if (LogicFighterDate.SummonMaster != null)
            {
                return;
            }
            if (dropMoney > 0)
            {
                var battle = LJBattle.Instance as LJPVEBattle;
                if (battle != null)
                {
                    battle.OnDropMoney((int)dropMoney);
                }
            }
            if (dropIcons != null && dropIcons.Count > 0)
            {
                for (int i = 0; i < dropIcons.Count; ++i)
                {
                    // Each box starts at the body, at the pre-blow ground height if the body is
                    // mid-air, or at a battle center chosen by dropAtCenter, then is scattered up
                    // to 2 units on x and z. CENTER uses the midpoint of the left and right
                    // centers.
                    Vector3 pos = entity.GameObj.transform.position;
                    if (needUpdataBlow)
                    {
                        pos = new Vector3(pos.x, blowStartY, pos.z);
                    }
                    if (dropAtCenter == LogicBattleTool.EDropCenter.RIGHT_CENTER)
                    {
                        pos = LJSingleBattle.Instance.GetPosition((float)LogicBattleTool.BattleTool.Instance.RightCenter.x, (float)LogicBattleTool.BattleTool.Instance.RightCenter.y);
                    }
                    else if (dropAtCenter == LogicBattleTool.EDropCenter.LEFT_CENTER)
                    {
                        pos = LJSingleBattle.Instance.GetPosition((float)LogicBattleTool.BattleTool.Instance.LeftCenter.x, (float)LogicBattleTool.BattleTool.Instance.LeftCenter.y);
                    }
                    else if (dropAtCenter == LogicBattleTool.EDropCenter.CENTER)
                    {
                        pos = LJSingleBattle.Instance.GetPosition((float)((LogicBattleTool.BattleTool.Instance.RightCenter.x + LogicBattleTool.BattleTool.Instance.LeftCenter.x) * (FightNumber)0.5f),
                    (float)((LogicBattleTool.BattleTool.Instance.RightCenter.y + LogicBattleTool.BattleTool.Instance.LeftCenter.y) * (FightNumber)0.5f));
                    }
                    LJRewardBoxManager.Instance.ShowBox(dropIcons[i].Id, dropIcons[i].Quality, dropIcons[i].IsFull, pos + Vector3.right * UnityEngine.Random.Range(-2f, 2f) + Vector3.forward * UnityEngine.Random.Range(-2f, 2f), dropIcons[i].ItemId);
                }
            }

            // Only the side matching LeftIsAttacker reports the death to the hero UI.
            if (LogicFighterDate.IsBornLeft == LeftIsAttacker)
            {
                LJUIDataFight.Instance.SetHeroDead(LogicFighterDate.Index);
            }
        }

        public void OnFighterRebirth()
        {
            // A fighter that died while transformed reloads its own model first.
            if (IsDead && LogicFighterDate.changeModelIds.Count > 0)
            {
                OnRechangeModel();
            }

            // Clearing changeDeadShader lets the next death swap to the dead shader again. The
            // shader swap back and full alpha undo the previous fade.
            IsDead = false;
            changeDeadShader = false;
            StopAllAnimation();
            PlayAnimation(FighterAnimation.Stand, 3, 1f, FighterAnimationLayer.Stand);
            if (entity != null)
            {
                ChangeAlphaShader(false);
                ChangeAlpha(1f);
            }
        }

        void OnLoadKillEffect()
        {
            if (killEffect == null || killEffect.entity == null)
            {
                return;
            }
            // Initialises the effect with 5f, the logic fighter and this view, and places it at
            // the body; SpecialDeadEffect hid the fighter before starting this load.
            killEffect.Init(5f, LogicFighterDate, this);
            killEffect.entity.GameObj.transform.position = entity.GetPosition();
        }

        void OnLoadKillEffectBody()
        {
            if (killEffect == null || killEffect.entity == null)
            {
                return;
            }
            killEffect.Init(5f, LogicFighterDate, this);
            killEffect.entity.GameObj.transform.position = entity.GetPosition();

            // Copies the fighter's skinned mesh texture onto every mesh in the effect, creating
            // instance materials, then hides the fighter so only the textured effect remains.
            MeshRenderer[] bm = killEffect.entity.GameObj.GetComponentsInChildren<MeshRenderer>();
            SkinnedMeshRenderer sm = entity.GameObj.GetComponentInChildren<SkinnedMeshRenderer>();
            if (sm != null)
            {
                for (int i = 0; i < bm.Length; ++i)
                {
                    if (bm[i] == null)
                    {
                        continue;
                    }
                    bm[i].material.mainTexture = sm.sharedMaterial.mainTexture;
                }
            }
            entity.GameObj.SetActive(false);
        }
        #endregion
        #region 编辑器专用的功能
        void OnLoadSound()
        {
            // Plays the death voice once its load finishes; Destroy unloads it.
            if (deadSound != null)
            {
                deadSound.Play();
            }
        }

        public void OnFighterSkillEndEditor()
        {
            OnFighterSkillEnd();
        }

        public void OnFighterSufferEditor()
        {
            OnFighterSuffer();
        }
        #endregion
        #region 数字HUD
        //增加HUD数据
        public void SetHudTextDemage(int d, DemageShowType showtype, bool bCritical)
        {
            if (null == mHudText)
            {
                // Lazy text setup: NGUITools.AddChild instantiates a copy of this temporary object
                // under the HUD root, and the temporary is then destroyed. The text follows an
                // anchor placed 0.5 above the head on the current model, projected through the
                // battle and UI cameras.
                GameObject go = new GameObject("HudText");
                go.layer = 8;

                GameObject go2 = NGUITools.AddChild(LJHUDRoot.go, go);
                go2.transform.localPosition = Vector3.zero;
                GameObject.Destroy(go);
                go = null;
                mHudText = go2.AddComponent<LJHUDText>();

                GameObject target = new GameObject("Target");
                target.transform.parent = entity.GameObj.transform;
                target.transform.localPosition = Vector3.up * (headHeight + 0.5f);
                target.transform.localRotation = Quaternion.identity;
                LJUIFollowTarget followTarget = go2.AddComponent<LJUIFollowTarget>();
                followTarget.target = target.transform;
                followTarget.gameCamera = GameObject.Find("BattleCamera").GetComponent<Camera>();
                followTarget.uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
            }
            int hudType = 22;
            // The text is the signed number plus the show-type name for the five listed types,
            // e.g. -120 with CONNECT gives "-120CONNECT". Positive values get a + and style 23, or
            // 24 for ENERGYITEM; everything else uses 22.
            string str = d.ToString();
            switch (showtype)
            {
                case DemageShowType.CONNECT:
                    str = str + DemageShowType.CONNECT.ToString();
                    break;
                case DemageShowType.REBOUND:
                    str = str + DemageShowType.REBOUND.ToString();
                    break;
                case DemageShowType.REFRACTION:
                    str = str + DemageShowType.REFRACTION.ToString();
                    break;
                case DemageShowType.SPUTTERING:
                    str = str + DemageShowType.SPUTTERING.ToString();
                    break;
                case DemageShowType.SOULCONNECT:
                    str = str + DemageShowType.SOULCONNECT.ToString();
                    break;
            }
            if (d > 0)
            {
                hudType = showtype == DemageShowType.ENERGYITEM ? 24 : 23;
                str = "+" + str;
            }
            mHudText.Add(str, Color.blue, .3f, hudType, bCritical);
        }

        private void ChangeHudTextTarget(Transform Target)
        {
            if (mHudText == null)
            {
                return;
            }
            // Makes a new anchor under the current model's root and points the existing follower
            // at it; both model-change callbacks call this after loading.
            LJUIFollowTarget followtarget = mHudText.gameObject.GetComponent<LJUIFollowTarget>();
            if (followtarget == null)
            {
                return;
            }
            GameObject target = new GameObject("Target");
            target.transform.parent = entity.GameObj.transform;
            target.transform.localPosition = Vector3.up * (headHeight + 0.5f);
            target.transform.localRotation = Quaternion.identity;
            followtarget.target = target.transform;
        }

        public void SetHudTextKeyWord(string strKeyWord)
        {
            if (null == mHudText)
            {
                GameObject go = new GameObject("HudText");
                go.layer = 8;

                GameObject go2 = NGUITools.AddChild(LJHUDRoot.go, go);
                go2.transform.localPosition = Vector3.zero;
                GameObject.Destroy(go);
                go = null;
                mHudText = go2.AddComponent<LJHUDText>();

                GameObject target = new GameObject("Target");
                target.transform.parent = entity.GameObj.transform;
                target.transform.localPosition = Vector3.up * (headHeight + 0.5f);
                target.transform.localRotation = Quaternion.identity;
                LJUIFollowTarget followTarget = go2.AddComponent<LJUIFollowTarget>();
                followTarget.target = target.transform;
                followTarget.gameCamera = GameObject.Find("BattleCamera").GetComponent<Camera>();
                followTarget.uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
            }
            // Keys are looked up in the language table, and a missing key shows nothing. Found
            // text goes through SetArabicLang and uses the table's ExampleID as its style.
            LJDtCLanguageCnTab mTapTab = LJUIUtils.Instance.GetLanTab(strKeyWord);
            if (mTapTab != null)
            {
                string strTemp = mTapTab.KeyShow;
                strTemp = LJLanguageSetting.Instance.SetArabicLang(strTemp);
                mHudText.Add(strTemp, Color.blue, .3f, mTapTab.ExampleID, false);
            }
        }

        public void OnFighterKill()
        {
            // Shows a different energy keyword for left-born fighters than for the others.
            if (LogicFighterDate.IsBornLeft)
            {
                SetHudTextKeyWord("EnergySelf");
            }
            else
            {
                SetHudTextKeyWord("EnergyEnemy");
            }
        }
        #endregion
        #region 改变模型处理
        public void OnChangeModel(int id)
        {
            if (entity != null)
            {
                // The world position is saved before loading so the load callback can put the new
                // model where the old one stood.
                changeOrgPosition = entity.GameObj.transform.position;
                Load(id, OnChangeModelLoaded);
                entity.SetForward(targetDirection.x, targetDirection.y, targetDirection.z);
            }
        }
        public void OnRechangeModel()
        {
            if (entity != null)
            {
                changeOrgPosition = entity.GameObj.transform.position;
                // Reloads the original modelId; OnReChangeModelLoaded restores the position.
                Load(modelId, OnReChangeModelLoaded);
                entity.SetForward(targetDirection.x, targetDirection.y, targetDirection.z);
            }
        }

        private void OnReChangeModelLoaded()
        {
            if (entity != null)
            {
                // Unlike OnChangeModelLoaded, this reapplies the monster scale to the first child,
                // as the initial load does.
                Transform trans = entity.GameObj.transform.GetChild(0).transform;
                trans.localScale *= fighterScale;
                entity.GameObj.transform.position = changeOrgPosition;
                PlayAwakeAction();
                ChangeHudTextTarget(entity.GameObj.transform);
            }
        }

        private void OnChangeModelLoaded()
        {
            if (entity != null)
            {
                entity.GameObj.transform.position = changeOrgPosition;
                PlayAwakeAction();
                ChangeHudTextTarget(entity.GameObj.transform);
            }
        }

        private void PlayAwakeAction()
        {
            // Models may carry an LJFighterAwakeAction component; when one is present, its action
            // plays through the buff player with the Editor action type.
            LJFighterAwakeAction awakeaction = entity.GameObj.GetComponent<LJFighterAwakeAction>();
            if (awakeaction != null)
            {
                BuffActionPlayer.PlayAction(awakeaction.AwakeActionId, LJSkillAction.ActionTypeEnum.Editor);
            }
        }
        #endregion

        public void OnSpecialDemageEvent(LogicFighter target, SpecialDemageEventType type)
        {
            // Each special-damage type plays a fixed action id against the other fighter, and the
            // two parry types also show a resistance keyword. Unlisted types do nothing.
            switch (type)
            {
                case SpecialDemageEventType.SPUTTERING:
                    SpecialDemageEventActionPlayer.PlaySpecialDemageEventAction(20001, target);
                    break;
                case SpecialDemageEventType.REBOUND:
                    SpecialDemageEventActionPlayer.PlaySpecialDemageEventAction(20002, target);
                    break;
                case SpecialDemageEventType.PARRY_PHYSICAL:
                    SetHudTextKeyWord("PhysicalResistance");
                    SpecialDemageEventActionPlayer.PlaySpecialDemageEventAction(20003, target);
                    break;
                case SpecialDemageEventType.PARRY_MAGIC:
                    SetHudTextKeyWord("SpellResistance");
                    SpecialDemageEventActionPlayer.PlaySpecialDemageEventAction(20004, target);
                    break;
                case SpecialDemageEventType.REFRACTION:
                    SpecialDemageEventActionPlayer.PlaySpecialDemageEventAction(20005, target);
                    break;
                case SpecialDemageEventType.SUCK_BLOOD:
                    SpecialDemageEventActionPlayer.PlaySpecialDemageEventAction(20006, target);
                    break;
                case SpecialDemageEventType.DEMAGE_CONNECT:
                    SpecialDemageEventActionPlayer.PlaySpecialDemageEventAction(20007, target);
                    break;
                case SpecialDemageEventType.SOUL_CONNECT:
                    SpecialDemageEventActionPlayer.PlaySpecialDemageEventAction(20008, target);
                    break;
            }
        }

        public void OnReboundShootEvent(LogicFighter target, int id)
        {
            // Uses the action id supplied by the logic layer directly.
            SpecialDemageEventActionPlayer.PlaySpecialDemageEventAction(id, target);
        }

        public void OnIndexChange()
        {
            PositionId = LogicFighterDate.Index + 1;
        }

        public void UpdateCanUseSkill()
        {
            // Only left-born fighters drive the skill buttons, and the UI is updated only when
            // availability changes.
            if (LogicFighterDate.IsBornLeft == false)
            {
                return;
            }

            bool flag = LogicFighterDate.AiController.CanUseFinalSkill();
            if (canUseSkill != flag)
            {
                //开启技能
                if (flag)
                {
                    LJUIDataFight.Instance.SetSkillState(LogicFighterDate.Index, LJUISkillState.Enable);
                    var battle2 = LJBattle.Instance as LJDungeonsBattle;
                    // In a virtual dungeon battle, becoming available also sends the energy-full
                    // guide trigger with the fighter index.
                    if (battle2 != null && battle2.IsVirtualBattle)
                    {
                        LJUIUtils.Instance.SendMsgToGuideManager(GuideTriggerType.EmergyFull, LogicFighterDate.Index.ToString());
                    }
                }
                //关闭技能
                else
                {
                    LJUIDataFight.Instance.SetSkillState(LogicFighterDate.Index, LJUISkillState.Disable);
                }
                canUseSkill = flag;
            }
        }


        /// <summary>
        /// 切换角色的时停shader
        /// </summary>
        public void ChangeHighLightShader(bool highLight)
        {
            if (entity != null && entity.GameObj != null)
            {
                // Recording the flag makes later SetShader calls pick the _TimeStop variant too.
                changeTimeStopShader = highLight;
                Renderer[] re = entity.GameObj.transform.GetComponentsInChildren<Renderer>();

                for (int i = 0; i < re.Length; ++i)
                {
                    if (re[i] != null && re[i].sharedMaterial != null)
                    {
                        // Highlight looks for a shader named with the current name plus
                        // "_TimeStop". Removal cuts the name at "_TimeStop", e.g.
                        // "Cymevel/LJNoLightColor_TimeStop" becomes "Cymevel/LJNoLightColor". If
                        // Shader.Find returns null, the renderer keeps its shader; assigning
                        // through material gives each renderer its own instance.
                        Shader s = null;
                        if (highLight)
                        {
                            s = Shader.Find(string.Format("{0}{1}", re[i].sharedMaterial.shader.name, "_TimeStop"));
                        }
                        else
                        {
                            string ssname = re[i].sharedMaterial.shader.name;
                            int index = ssname.IndexOf("_TimeStop");
                            if (index != -1)
                            {
                                string nextshader = ssname.Substring(0, index);
                                s = Shader.Find(nextshader);
                            }
                        }
                        if (s != null)
                        {
                            re[i].material.shader = s;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 修改角色闪烁颜色
        /// </summary>
        public void ChangeHitColorShader(float power)
        {
            // The alpha of _HitColor carries the flash strength from 0 to 1. It is written to
            // every renderer under the model, including the root, with no shader filter.
            hitColor.a = power;
            if (entity != null && entity.GameObj != null)
            {
                Renderer[] re = entity.GameObj.transform.GetComponentsInChildren<Renderer>();

                for (int i = 0; i < re.Length; ++i)
                {
                    if (re[i] != null && re[i].sharedMaterial != null)
                    {
                        re[i].material.SetColor("_HitColor", hitColor);
                    }
                }
            }
        }

        void ChangeHitColorShaderTransform(Transform t)
        {
            for (int i = 0; i < t.childCount; ++i)
            {
                Transform ct = t.GetChild(i);
                if (ct.renderer != null && ct.renderer.sharedMaterial != null)
                {
                    ct.renderer.material.SetColor("_HitColor", hitColor);
                }

                ChangeHitColorShaderTransform(ct);
            }
        }


        void ChangeAlpha(float power)
        {
            // Writes the fade alpha into _Color on every renderer below the model root; the root's
            // own renderer is not visited.
            mainColor.a = power;
            if (entity.GameObj != null)
            {
                ChangeAlphaTransform(entity.GameObj.transform);
            }
        }

        public bool IsFadeOver()
        {
            // During the 1.5 s fade, alpha drops below 0.1 about 1.35 s in.
            return IsDead && mainColor.a < 0.1;
        }

        void ChangeAlphaTransform(Transform t)
        {
            for (int i = 0; i < t.childCount; ++i)
            {
                Transform ct = t.GetChild(i);
                if (ct.renderer != null && ct.renderer.sharedMaterial != null)
                {
                    ct.renderer.material.SetColor("_Color", mainColor);
                }

                ChangeAlphaTransform(ct);
            }
        }

        void ChangeAlphaShader(bool dead)
        {
            // Swaps only renderers whose shader name is exactly Cymevel/LJNoLightColor or its
            // _Dead form. Other shaders, including _TimeStop variants, are left as they are.
            if (entity.GameObj != null)
            {
                ChangeAlphaShaderTransform(entity.GameObj.transform, dead);
            }
        }

        void ChangeAlphaShaderTransform(Transform t, bool dead)
        {
            for (int i = 0; i < t.childCount; ++i)
            {
                Transform ct = t.GetChild(i);
                if (dead)
                {
                    if (ct.renderer != null && ct.renderer.sharedMaterial != null && ct.renderer.sharedMaterial.shader.name == "Cymevel/LJNoLightColor")
                    {
                        ct.renderer.material.shader = Shader.Find("Cymevel/LJNoLightColor_Dead");
                    }
                }
                else
                {
                    if (ct.renderer != null && ct.renderer.sharedMaterial != null && ct.renderer.sharedMaterial.shader.name == "Cymevel/LJNoLightColor_Dead")
                    {
                        ct.renderer.material.shader = Shader.Find("Cymevel/LJNoLightColor");
                    }
                }

                ChangeAlphaShaderTransform(ct, dead);
            }
        }




        void CloseParticle()
        {
            // Hides descendants that hold a ParticleEmitter or ParticleSystem or sit on layer 10;
            // the recursion continues under hidden nodes.
            if (entity != null && entity.GameObj != null)
            {
                CloseParticleTransform(entity.GameObj.transform);
            }
        }

        void SpecialDeadEffect(int id)
        {
            // Needs a running single battle to host the effect. With buff key 141 present, the
            // fighter is hidden at once and one effect plays. Otherwise, death id 24 plays a body
            // effect that copies the fighter's texture; other cases add nothing.
            if (LJSingleBattle.Instance == null)
            {
                return;
            }
            bool idle = LogicFighterDate.BuffController.GetBuffDic().ContainsKey(141);
            if (idle)
            {
                entity.GameObj.SetActive(false);
                killEffect = new LJBattleEffect();
                killEffect.Load(140248, OnLoadKillEffect, true);
                LJSingleBattle.Instance.AddEffect(killEffect);
            }
            else if (id == 24)
            {
                killEffect = new LJBattleEffect();
                killEffect.Load(140215, OnLoadKillEffectBody, true);
                LJSingleBattle.Instance.AddEffect(killEffect);
            }
        }


        void DeadVoice()
        {
            // Only positive voice ids load a sound, which plays from OnLoadSound.
            if (DeadVoiceId > 0)
            {
                deadSound = new LJSound();
                deadSound.Load(DeadVoiceId, OnLoadSound);
            }
        }

        void CloseParticleTransform(Transform t)
        {
            for (int i = 0; i < t.childCount; ++i)
            {
                Transform ct = t.GetChild(i);
                //处理发光的情况
                if (ct.GetComponent<ParticleEmitter>() != null || ct.GetComponent<ParticleSystem>() != null || ct.gameObject.layer == 10)
                {
                    ct.gameObject.SetActive(false);
                }

                CloseParticleTransform(ct);
            }
        }

        //提供修改shader的接口
        void SetShaderFloat(string name, float f)
        {
            // Clears listMaterial and refills it with the instance materials changed, so
            // RefreshMaterial later reaches the same set. Only renderers below the root whose
            // shader name starts with Cymevel/LJNoLightColor are changed.
            if (entity != null && entity.GameObj != null)
            {
                listMaterial.Clear();
                SetShaderFloatTransform(name, f, entity.GameObj.transform);
            }
        }

        void SetShaderFloatTransform(string name, float f, Transform t)
        {
            for (int i = 0; i < t.childCount; ++i)
            {
                Transform ct = t.GetChild(i);
                if (ct.renderer != null && ct.renderer.sharedMaterial != null && ct.renderer.sharedMaterial.shader.name.StartsWith("Cymevel/LJNoLightColor"))
                {
                    listMaterial.Add(ct.renderer.material);
                    ct.renderer.material.SetFloat(name, f);
                }

                SetShaderFloatTransform(name, f, ct);
            }
        }

        public void RefreshMaterial(string name, float f)
        {
            // Before any SetShaderFloat the list is empty, and this does nothing.
            for (int i = 0; i < listMaterial.Count; ++i)
            {
                listMaterial[i].SetFloat(name, f);
            }
        }

        void SetShaderColor(string name, Color c)
        {
            // Uses the same traversal and Cymevel/LJNoLightColor prefix filter as
            // SetShaderFloatTransform, for colors; the texture version below follows the same
            // pattern.
            if (entity.GameObj != null)
            {
                SetShaderColorTransform(name, c, entity.GameObj.transform);
            }
        }

        void SetShaderColorTransform(string name, Color c, Transform t)
        {
            for (int i = 0; i < t.childCount; ++i)
            {
                Transform ct = t.GetChild(i);
                if (ct.renderer != null && ct.renderer.sharedMaterial != null && ct.renderer.sharedMaterial.shader.name.StartsWith("Cymevel/LJNoLightColor"))
                {
                    ct.renderer.material.SetColor(name, c);
                }

                SetShaderColorTransform(name, c, ct);
            }
        }


        void SetShaderTexture(string name, Texture tex)
        {
            if (entity.GameObj != null)
            {
                SetShaderTextureTransform(name, tex, entity.GameObj.transform);
            }
        }

        void SetShaderTextureTransform(string name, Texture tex, Transform t)
        {
            for (int i = 0; i < t.childCount; ++i)
            {
                Transform ct = t.GetChild(i);
                if (ct.renderer != null && ct.renderer.sharedMaterial != null && ct.renderer.sharedMaterial.shader.name.StartsWith("Cymevel/LJNoLightColor"))
                {
                    ct.renderer.material.SetTexture(name, tex);
                }

                SetShaderTextureTransform(name, tex, ct);
            }
        }

        void SetShader(string shader)
        {
            if (entity != null && entity.GameObj != null)
            {
                // While a time stop is active, the requested shader's _TimeStop variant is used,
                // so overrides applied during a time stop keep the highlight.
                if (changeTimeStopShader)
                {
                    shader = string.Format("{0}{1}", shader, "_TimeStop");
                }
                Renderer[] re = entity.GameObj.transform.GetComponentsInChildren<Renderer>();

                for (int i = 0; i < re.Length; ++i)
                {
                    // Only renderers whose current shader starts with "Cymevel/LJNoLightColor"
                    // are switched; other renderers keep their shaders.
                    if (re[i] != null && re[i].sharedMaterial != null && re[i].sharedMaterial.shader.name.StartsWith("Cymevel/LJNoLightColor"))
                    {

                        // Shader.Find runs once per matching renderer; a missing shader leaves
                        // that renderer unchanged.
                        Shader s = Shader.Find(shader);
                        if (s != null)
                        {
                            re[i].material.shader = s;
                        }

                    }
                }
            }
        }

        float GetShaderFloat(string name)
        {
            // Reads the first matching renderer's shared material, including the root's, and
            // SetFloat records this as the baseline. With no match it returns 1; the texture and
            // color readers below return null and white.
            if (entity.GameObj != null)
            {
                Renderer[] re = entity.GameObj.transform.GetComponentsInChildren<Renderer>();

                for (int i = 0; i < re.Length; ++i)
                {
                    if (re[i] != null && re[i].sharedMaterial != null && re[i].sharedMaterial.shader.name.StartsWith("Cymevel/LJNoLightColor"))
                    {
                        return re[i].sharedMaterial.GetFloat(name);
                    }
                }
            }
            return 1;
        }

        Texture GetShaderTexture(string name)
        {
            if (entity.GameObj != null)
            {
                Renderer[] re = entity.GameObj.transform.GetComponentsInChildren<Renderer>();

                for (int i = 0; i < re.Length; ++i)
                {
                    if (re[i] != null && re[i].sharedMaterial != null && re[i].sharedMaterial.shader.name.StartsWith("Cymevel/LJNoLightColor"))
                    {
                        return re[i].sharedMaterial.GetTexture(name);
                    }
                }
            }
            return null;
        }

        Color GetShaderColor(string name)
        {
            if (entity.GameObj != null)
            {
                Renderer[] re = entity.GameObj.transform.GetComponentsInChildren<Renderer>();

                for (int i = 0; i < re.Length; ++i)
                {
                    if (re[i] != null && re[i].sharedMaterial != null && re[i].sharedMaterial.shader.name.StartsWith("Cymevel/LJNoLightColor"))
                    {
                        return re[i].sharedMaterial.GetColor(name);
                    }
                }
            }
            return Color.white;
        }

        void InitHeadBloodBar(bool isleft)
        {
            // Calling this again rebuilds the bar: the old quads are destroyed and their textures
            // unloaded before new ones are made.
            if (bloodBarGameObject != null)
            {
                GameObject.Destroy(bloodBarGameObject);
                bloodBarTexture.Unload();
                bloodBarMiddleTexutre.Unload();
                bloodBarMiddleTexutreCure.Unload();
            }

            if (bloodBarBackGameObject != null)
            {
                GameObject.Destroy(bloodBarBackGameObject);
                bloodBarBackGameObject = null;
                bloodBarBackTexture.Unload();
            }


            //ture is left false is right
            List<Vector3> vers = new List<Vector3>();
            List<Vector2> uvs = new List<Vector2>();
            List<int> indices = new List<int>();

            // Both quads share one centered unit square split into two triangles, with UVs running
            // from 0 to 1 across it.
            vers.Add(new Vector3(-0.5f, 0.5f, 0));
            vers.Add(new Vector3(0.5f, -0.5f, 0));
            vers.Add(new Vector3(-0.5f, -0.5f, 0));
            vers.Add(new Vector3(-0.5f, 0.5f, 0));
            vers.Add(new Vector3(0.5f, 0.5f, 0));
            vers.Add(new Vector3(0.5f, -0.5f, 0));

            uvs.Add(new Vector2(0, 1));
            uvs.Add(new Vector2(1, 0));
            uvs.Add(new Vector2(0, 0));
            uvs.Add(new Vector2(0, 1));
            uvs.Add(new Vector2(1, 1));
            uvs.Add(new Vector2(1, 0));

            indices.Add(0);
            indices.Add(1);
            indices.Add(2);
            indices.Add(3);
            indices.Add(4);
            indices.Add(5);

            bloodBarBackGameObject = new GameObject(string.Format("BloodBarBack_{0}_{1}", isleft, LogicFighterDate.Index));
            MeshRenderer mr = bloodBarBackGameObject.AddComponent<MeshRenderer>();
            // The back quad uses the damage-text shader, and the front uses the blood-bar shader
            // with _IsLeft set to 1 or 0 by side. Each gets its own new material, so later
            // shared-material writes affect only this fighter's bar.
            mr.sharedMaterial = new Material(Shader.Find("Cymevel/LJDemageText"));
            mr.castShadows = false;
            mr.receiveShadows = false;

            Mesh mesh = new Mesh();
            MeshFilter mf = bloodBarBackGameObject.AddComponent<MeshFilter>();
            mf.sharedMesh = mesh;
            mesh.vertices = vers.ToArray();
            mesh.uv = uvs.ToArray();
            mesh.triangles = indices.ToArray();
            mesh.RecalculateNormals();

            bloodBarGameObject = new GameObject(string.Format("BloodBar_{0}_{1}", isleft, LogicFighterDate.Index));
            mr = bloodBarGameObject.AddComponent<MeshRenderer>();
            mr.sharedMaterial = new Material(Shader.Find("Cymevel/LJUIBloodBar"));
            mr.sharedMaterial.SetFloat("_IsLeft", isleft ? 1f : 0f);
            mr.castShadows = false;
            mr.receiveShadows = false;

            mesh = new Mesh();
            mf = bloodBarGameObject.AddComponent<MeshFilter>();
            mf.sharedMesh = mesh;
            mesh.vertices = vers.ToArray();
            mesh.uv = uvs.ToArray();
            mesh.triangles = indices.ToArray();
            mesh.RecalculateNormals();

            // 2·tan(fov/2) is the visible height at distance 1. With a 60° field of view it is
            // about 1.155, giving a front quad about 0.139 wide and 0.017 high and a back quad
            // about 0.146 wide.
            float fovScale = Mathf.Tan(Camera.main.fieldOfView * 0.5f * Mathf.Deg2Rad) * 2;
            bloodBarGameObject.transform.localScale = new Vector3(fovScale * screenScale * barAsp, fovScale * screenScale, 1);
            bloodBarBackGameObject.transform.localScale = new Vector3(fovScale * screenScale * backAsp, fovScale * screenScale, 1);

            // Parented to the main camera and later placed at local z = 1, so the bar keeps a
            // fixed screen size whatever the fighter's depth. Both quads start hidden until an HP
            // change.
            bloodBarGameObject.transform.parent = Camera.main.transform;
            bloodBarBackGameObject.transform.parent = Camera.main.transform;
            bloodBarBackGameObject.SetActive(false);
            bloodBarGameObject.SetActive(false);

            bloodBarTexture = new LJEntityDemageTexture();
            // The four textures load separately, and the front texture id depends on the side.
            // Each callback sets a flag that the bar code waits on.
            bloodBarTexture.Load(isleft ? 159606 : 159605, OnLoadBloodBarTexture, false);
            bloodBarMiddleTexutre = new LJEntityDemageTexture();
            bloodBarMiddleTexutre.Load(159608, OnLoadBloodBarMiddleTexture, false);
            bloodBarMiddleTexutreCure = new LJEntityDemageTexture();
            bloodBarMiddleTexutreCure.Load(159609, OnLoadBloodBarMiddleTextureCure, false);
            bloodBarBackTexture = new LJEntityDemageTexture();
            bloodBarBackTexture.Load(159607, OnLoadBloodBarBackTexture, false);
        }

        void OnLoadBloodBarTexture()
        {
            // The front bar starts full (_Hp 1); the middle textures are assigned only when
            // OnFighterDemage picks one.
            loadBloodBarTexture = true;
            bloodBarGameObject.renderer.sharedMaterial.mainTexture = bloodBarTexture.texture;
            bloodBarGameObject.renderer.sharedMaterial.SetFloat("_Hp", 1f);
        }

        void OnLoadBloodBarMiddleTexture()
        {
            loadBloodBarMiddleTexture = true;
        }

        void OnLoadBloodBarMiddleTextureCure()
        {
            loadBloodBarMiddleTextureCure = true;
        }

        void OnLoadBloodBarBackTexture()
        {
            loadBloodBarBackTexture = true;

            bloodBarBackGameObject.renderer.sharedMaterial.mainTexture = bloodBarBackTexture.texture;
            bloodBarBackGameObject.renderer.sharedMaterial.SetFloat("_Hp", 1f);
        }

        Vector3 GetBloodBarPosition()
        {
            if (entity == null)
            {
                return Vector3.zero;
            }
            // Adds any camera shake offset before projecting, so the bar moves with the shaken
            // view.
            Vector3 offset = Vector3.zero;
            LJShake lj = Camera.main.GetComponent<LJShake>();
            if (lj != null)
            {
                offset = lj.GetCameraShakeOffset();
            }
            Vector3 pos = entity.GetPosition() + Vector3.up * headHeight;
            Vector3 temp = pos;
            // Converts the head's screen point into camera-local coordinates on the plane z = 1: x
            // = (px / width - 0.5)·fovScale·aspect and y = (py / height - 0.5)·fovScale. A head at
            // screen center gives (0, 0, 1), and one at the top edge gives y = fovScale / 2.
            pos = Camera.main.WorldToScreenPoint(temp + offset);
            float fovScale = Mathf.Tan(Camera.main.fieldOfView * 0.5f * Mathf.Deg2Rad) * 2;
            return new Vector3((-0.5f + pos.x / Screen.width) * fovScale * Camera.main.aspect, (-0.5f + pos.y / Screen.height) * fovScale, 1);
        }

        /// <summary>
        /// 血条更新函数
        /// </summary>
        void UpdateBloodBar()
        {
            // Worked example with the defaults: after a change at 10 s the bar shows fully until
            // 12 s, at 12.25 s its alpha is 1 - 0.25/0.5 = 0.5, and after 12.5 s it is
            // deactivated. Mathf.Lerp clamps, so the sliding bar rests on its target once
            // middleTime has passed.
            if (needActiveBloodBar == false)
            {
                return;
            }
            if (loadBloodBarTexture && loadBloodBarBackTexture && loadBloodBarMiddleTexture && loadBloodBarMiddleTextureCure)
            {
                bloodBarBackGameObject.transform.localPosition = GetBloodBarPosition();
                bloodBarGameObject.transform.localPosition = GetBloodBarPosition();
                bloodBarBackGameObject.transform.forward = Camera.main.transform.forward;
                bloodBarGameObject.transform.forward = Camera.main.transform.forward;

                if (Time.time > hpChangeTime + barShowTime + barDisappearTime)
                {
                    bloodBarBackGameObject.SetActive(false);
                    bloodBarGameObject.SetActive(false);
                }
                else
                {
                    Color c = Color.white;
                    if (Time.time > hpChangeTime + barShowTime)
                    {
                        c.a = 1 - (Time.time - hpChangeTime - barShowTime) / barDisappearTime;
                    }
                    bloodBarBackGameObject.renderer.sharedMaterial.SetColor("_Color", c);
                    bloodBarGameObject.renderer.sharedMaterial.SetColor("_Color", c);
                    bloodBarBackGameObject.SetActive(true);
                    bloodBarGameObject.SetActive(true);

                    //每帧更新数据
                    if (demageOrCure)
                    {
                        lastHpNow = Mathf.Lerp(lastHp, curHp, (Time.time - hpChangeTime) / middleTime);
                        curHpNow = curHp;
                    }
                    else
                    {
                        curHpNow = Mathf.Lerp(curHp, lastHp, (Time.time - hpChangeTime) / middleTime);
                        lastHpNow = lastHp;
                    }
                    bloodBarGameObject.renderer.sharedMaterial.SetFloat("_Hp", curHpNow);
                    bloodBarGameObject.renderer.sharedMaterial.SetFloat("_MiddleHp", lastHpNow);
                }
            }
        }

        /// <summary>
        /// 护盾血条更新函数
        /// </summary>
        public void StartShieldBar()
        {

        }

        void UpdateShieldBar()
        {

        }

        public void EndShieldBar()
        {

        }

        /// <summary>
        /// 二次延迟更新函数
        /// </summary>
        void UpdateDemageWait()
        {
            // Counts down by frame time, clamping at zero.
            demageCurWaitTime -= Time.deltaTime;
            if (demageCurWaitTime < 0)
            {
                demageCurWaitTime = 0;
            }
        }

        /// <summary>
        /// 攻击闪光更新函数
        /// </summary>
        void UpdateHitColor()
        {
            if (needUpdateHitColor == false)
            {
                return;
            }
            // Triangle ramp: 0.05 s after a hit gives 0.5, 0.1 s gives full strength and 0.15 s
            // gives 0.5. After 0.2 s the flash is cleared and updates stop.
            if (Time.time - hitStartTime < hitColorTime)
            {
                ChangeHitColorShader((Time.time - hitStartTime) / hitColorTime);
            }
            else if (Time.time - hitStartTime - hitColorTime < hitColorTime)
            {
                ChangeHitColorShader(1 - (Time.time - hitStartTime - hitColorTime) / hitColorTime);
            }
            else
            {
                needUpdateHitColor = false;
                ChangeHitColorShader(0);
            }
        }

        /// <summary>
        /// 大招动态放大
        /// </summary>
        public void UpdateScale()
        {
            if (needUpdateScale)
            {
                // Timed in logic ActionTime, so a stalled ActionTime freezes the pulse. E.g.
                // StartScale(1.3, 0.5, 0.5, 0.8) at ActionTime 10 with ActionSpeed 1 grows to 1.3
                // until 10.5, holds until 11.3, shrinks until 11.8, then resets to 1 and stops.
                // This scales the root, separately from the monster scale on the first child.
                if ((float)LogicFighterDate.ActionTime < scaleStartTime + bigTime)
                {
                    //大
                    float t = Mathf.Lerp(1, targetScale, (float)((LogicFighterDate.ActionTime - (FightNumber)scaleStartTime) / (FightNumber)bigTime));
                    if (entity.GameObj != null)
                    {
                        entity.GameObj.transform.localScale = Vector3.one * t;
                    }
                }
                else if ((float)LogicFighterDate.ActionTime < scaleStartTime + bigTime + scaleTime)
                {
                    //恒定
                    entity.GameObj.transform.localScale = Vector3.one * targetScale;
                }
                else if ((float)LogicFighterDate.ActionTime < scaleStartTime + bigTime + scaleTime + smallTime)
                {
                    //小
                    float t = Mathf.Lerp(targetScale, 1, (float)((LogicFighterDate.ActionTime - (FightNumber)scaleStartTime - (FightNumber)bigTime - (FightNumber)scaleTime) / (FightNumber)smallTime));
                    if (entity.GameObj != null)
                    {
                        entity.GameObj.transform.localScale = Vector3.one * t;
                    }
                }
                else
                {
                    if (entity.GameObj != null)
                    {
                        entity.GameObj.transform.localScale = Vector3.one;
                    }
                    needUpdateScale = false;
                }
            }
        }

        public void StartScale(float target, float big, float small, float durition)
        {
            needUpdateScale = true;
            scaleStartTime = (float)LogicFighterDate.ActionTime;
            targetScale = target;
            // The grow and shrink durations are multiplied by ActionSpeed, but the hold is not;
            // e.g. big 0.5 at ActionSpeed 2 becomes 1.0.
            bigTime = (float)((FightNumber)big * LogicFighterDate.ActionSpeed);
            smallTime = (float)((FightNumber)small * LogicFighterDate.ActionSpeed);
            scaleTime = durition;
        }

        public void EndScale()
        {
            // Target 1 makes the grow phase lerp from 1 to 1, so the root snaps to scale 1 at once
            // and the pulse ends after 0.5 s of action time.
            needUpdateScale = true;
            scaleStartTime = (float)LogicFighterDate.ActionTime;
            targetScale = 1;
            bigTime = 0.5f;
            scaleTime = 0;
            smallTime = 0;
        }

        void UpdataBlow()
        {
            if (needUpdataBlow)
            {
                // h = 1/2*a*tt (从顶端滚到地面的距离)  v0=a*(t*0.5) (最大速度)
                if (Time.time < blowStartTime + blowTime)
                {
                    // Example: time 1 and height 2 give t = 0.5, acc = 16 and startV = 8. At 0.5 s
                    // the body is 2 above the start (the peak), and at 1 s it is back at the start
                    // height, where the else branch snaps it.
                    float t = blowTime * 0.5f;
                    float acc = 2 * blowHeight / (t * t); //加速度
                    float startV = acc * t;               //初速度
                    float totaltime = Time.time - blowStartTime;
                    //位移公式 h+(-a*t/2+v0)*t =0.5f*a*t*t
                    float curY = blowStartY + startV * totaltime - 0.5f * acc * totaltime * totaltime;
                    Vector3 org = entity.Trans.position;
                    entity.Trans.position = new Vector3(org.x, curY, org.z);
                }
                else
                {
                    needUpdataBlow = false;
                    Vector3 org = entity.Trans.position;
                    entity.Trans.position = new Vector3(org.x, blowStartY, org.z);
                }
            }
        }

        public void StartBlow(float time, float height)
        {
            // A new blow is ignored while one is still running. The start height is remembered as
            // the ground for landing and for death drops.
            if (needUpdataBlow == false)
            {
                needUpdataBlow = true;
                blowStartTime = Time.time;
                blowTime = time;
                blowHeight = height;
                blowStartY = entity.Trans.position.y;
            }
        }

        public void EndBlow()
        {
        }


        public void UpdateDead()
        {
            if (IsDead)
            {
                // With the defaults the fade runs from 4 s to 5.5 s after death; at 4.75 s the
                // alpha is 1 - 0.75/1.5 = 0.5. The first fading frame swaps to the dead shader and
                // hides the Yingzi_0 and Yingzi_o children unless they resolve to the root.
                float passTime = Time.time - deadTime;

                //开始褪色
                if (passTime > deadWaitTime && passTime < deadWaitTime + deadAlphaTime)
                {
                    if (changeDeadShader == false)
                    {
                        changeDeadShader = true;
                        ChangeAlphaShader(true);
                        GameObject obj = entity.FindGameObject("Yingzi_0");
                        if (obj != null && obj != entity.GameObj)
                        {
                            obj.SetActive(false);
                        }
                        obj = entity.FindGameObject("Yingzi_o");
                        if (obj != null && obj != entity.GameObj)
                        {
                            obj.SetActive(false);
                        }
                    }
                    ChangeAlpha(1f - (passTime - deadWaitTime) / deadAlphaTime);
                }
                //褪色结束
                else if (passTime > deadWaitTime + deadAlphaTime)
                {
                    // At the end, summons are deactivated, alpha is forced to 0 and deadTime is
                    // reset, so no further fade work runs.
                    if (LogicFighterDate.SummonMaster != null)
                    {
                        entity.GameObj.SetActive(false);
                    }
                    ChangeAlpha(0f);
                    deadTime = float.MaxValue;
                }
            }
        }

        #region 锁功能实现
        /// <summary>
        /// Pushes a shader override and returns an id for ReChangeMaterial. The first override
        /// records "Cymevel/LJNoLightColor" as the baseline with id 0, so undoing every override
        /// returns to that shader.
        /// </summary>
        public int ChangeShader(string shader)
        {
            // Example: the first ChangeShader("A") returns 2 with the stack [baseline, A].
            // ReChangeMaterial(2) then reapplies the baseline and drops the empty key.
            changeShaderId++;
            if (!changeMaterialInfoDate.ContainsKey("shader"))
            {
                changeMaterialInfoDate.Add("shader", new List<FighterMaterialInfo>());
                changeMaterialInfoDate["shader"].Add(new FighterMaterialInfo(0, "Cymevel/LJNoLightColor"));
            }
            changeMaterialInfoDate["shader"].Add(new FighterMaterialInfo(changeShaderId, shader));
            changeKeyDate[changeShaderId] = "shader";

            RefreshShader();

            return changeShaderId;
        }
        public int SetColor(string name, Color color)
        {
            // The baseline is the current colour read from the first matching material, or white
            // when none matches.
            changeShaderId++;

            if (!changeMaterialInfoDate.ContainsKey(name))
            {
                changeMaterialInfoDate.Add(name, new List<FighterMaterialInfo>());
                changeMaterialInfoDate[name].Add(new FighterMaterialInfo(0, GetShaderColor(name)));
            }
            changeMaterialInfoDate[name].Add(new FighterMaterialInfo(changeShaderId, color));
            changeKeyDate[changeShaderId] = name;

            RefreshShaderColor(name);
            return changeShaderId;
        }

        /// <summary>
        /// Pushes a texture override on one shader property and returns its undo id. The baseline
        /// is read from the first matching material, or null if none matches.
        /// </summary>
        public int SetTexture(string name, Texture tex)
        {
            changeShaderId++;

            if (!changeMaterialInfoDate.ContainsKey(name))
            {
                changeMaterialInfoDate.Add(name, new List<FighterMaterialInfo>());
                changeMaterialInfoDate[name].Add(new FighterMaterialInfo(0, GetShaderTexture(name)));
            }
            changeMaterialInfoDate[name].Add(new FighterMaterialInfo(changeShaderId, tex));
            changeKeyDate[changeShaderId] = name;

            RefreshShaderTexture(name);
            return changeShaderId;
        }

        public int SetFloat(string name, float f)
        {
            // The baseline is the current float read from the first matching material, or 1 when
            // none matches.
            changeShaderId++;

            if (!changeMaterialInfoDate.ContainsKey(name))
            {
                changeMaterialInfoDate.Add(name, new List<FighterMaterialInfo>());
                changeMaterialInfoDate[name].Add(new FighterMaterialInfo(0, GetShaderFloat(name)));
            }
            changeMaterialInfoDate[name].Add(new FighterMaterialInfo(changeShaderId, f));
            changeKeyDate[changeShaderId] = name;

            RefreshShaderFloat(name);
            return changeShaderId;
        }

        /// <summary>
        /// Undoes one override made by ChangeShader, SetColor, SetFloat or SetTexture, using the id they
        /// returned. Unknown or already-removed ids are ignored. Each name keeps a stack whose
        /// entry 0 is the baseline captured when that name was first overridden. The top entry is
        /// what is applied, so removing an override from the middle leaves the current look alone,
        /// and removing the top one falls back to the next entry down.
        /// </summary>
        public void ReChangeMaterial(int id)
        {
            if (!changeKeyDate.ContainsKey(id))
            {
                return;
            }
            string name = changeKeyDate[id];
            for (int i = changeMaterialInfoDate[name].Count - 1; i >= 0; --i)
            {
                if (changeMaterialInfoDate[name][i].id == id)
                {
                    changeMaterialInfoDate[name].RemoveAt(i);
                    changeKeyDate.Remove(id);

                    // Picks the refresh by the baseline's type. A null baseline from SetTexture
                    // matches none of the checks and lands in the texture branch.
                    if (changeMaterialInfoDate[name][0].obj is float)
                    {
                        RefreshShaderFloat(name);
                    }
                    else if (changeMaterialInfoDate[name][0].obj is Color)
                    {
                        RefreshShaderColor(name);
                    }
                    else if (changeMaterialInfoDate[name][0].obj is string)
                    {
                        RefreshShader();
                    }
                    else
                    {
                        RefreshShaderTexture(name);
                    }
                    break;
                }
            }

            // When only the baseline is left, the key is dropped. The baseline was already
            // reapplied above, and the next override on this name captures a fresh baseline.
            if (changeMaterialInfoDate[name].Count == 1)
            {
                changeMaterialInfoDate.Remove(name);
            }
        }

        void RefreshShaderFloat(string name)
        {
            if (!changeMaterialInfoDate.ContainsKey(name))
            {
                return;
            }
            // Applies the top of the stack, cast back to the type it was stored with.
            float f = (float)changeMaterialInfoDate[name][changeMaterialInfoDate[name].Count - 1].obj;
            SetShaderFloat(name, f);
        }

        void RefreshShaderColor(string name)
        {
            if (!changeMaterialInfoDate.ContainsKey(name))
            {
                return;
            }
            Color cc = (Color)changeMaterialInfoDate[name][changeMaterialInfoDate[name].Count - 1].obj;
            SetShaderColor(name, cc);
        }

        void RefreshShaderTexture(string name)
        {
            if (!changeMaterialInfoDate.ContainsKey(name))
            {
                return;
            }
            Texture tex = (Texture)changeMaterialInfoDate[name][changeMaterialInfoDate[name].Count - 1].obj;
            SetShaderTexture(name, tex);
        }

        void RefreshShader()
        {
            if (!changeMaterialInfoDate.ContainsKey("shader"))
            {
                return;
            }
            string shader = (string)changeMaterialInfoDate["shader"][changeMaterialInfoDate["shader"].Count - 1].obj;
            SetShader(shader);
        }

        #endregion
    }
}
