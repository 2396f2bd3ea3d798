/// <summary>
/// Holds one combatant's battle state: HP, energy, numbered attributes and on/off flags, position,
/// skills and triggered skills. It resolves what happens to that combatant during a battle. Each
/// frame, Update moves any forced displacement, drives LogicFighterAIController and
/// LogicFighterBuffController, and advances ActionTime scaled by ActionSpeed. A skill hit enters
/// AddDemage, which rolls miss and critical with the battle's shared random source. It then applies
/// parry, lifesteal, splash, rebound, damage and soul links and refraction, and commits through
/// AddDemageDirectly, which can end in Dead. InitItemUser, Init or ReInit must fill the State and
/// attribute dictionaries before most members are read, or lookups throw.
/// </summary>
public class LogicFighter {
    /// <summary>
    /// FinalSkill and NormalAttack are replaced wholesale by the CHANGE_ALLSKILL special event; the
    /// copying constructor takes them over from the source fighter.
    /// </summary>
    public LogicBattleTool.SkillDate FinalSkill;
    public LogicBattleTool.SkillDate NormalAttack;
    public LogicBattleTool.FighterType fighterType;
    public LogicBattleTool.FighterStandType fighterStandType;

    /// <summary>
    /// Current hit points. AddDemageDirectly and OnBattleEnd keep it at most AttributeFinal[11].
    /// Dead sets it to 0, while State[6] turns any lethal hit into exactly 1.
    /// </summary>
    public int Hp;

    /// <summary>
    /// Energy. Damage taken, kills, WaiterUpdate and several special events raise it. Most of those
    /// paths cap it at LogicBattle.BattleTool.MaxEnergy, while WaiterUpdate and the ENERGY events
    /// add without a cap.
    /// </summary>
    public int Ep;

    /// <summary>
    /// IsMiss compares this with a skill's Level plus CostEnergyLevel: each level this fighter has
    /// above that sum lowers the roll-based hit chance.
    /// </summary>
    public int Level;

    /// <summary>
    /// Only EP300 lets the killer of this fighter gain KillEnergy, and then only when this fighter
    /// is not a summon; see KillEnemyAddEp.
    /// </summary>
    public LogicBattleTool.EBekillEnergyType bekillEpType;

    /// <summary>
    /// Shared battle object: it supplies the random source behind every roll here, the damage
    /// manager, item drops, summons, time stop and the battle type read by Init.
    /// </summary>
    public LogicBattle BattleInstance;

    public LogicFighterBuffController BuffController;

    public LogicFighterAIController AiController;

    /// <summary>
    /// Starting side. IsLeft reports the side currently fought for, which State[8] can flip, while
    /// SpecialEvent's friend test and GetLog use this born side.
    /// </summary>
    public bool IsBornLeft;

    public int Index;
    public int OrgIndex;
    public int OrgIndexForAlliance;

    /// <summary>
    /// Previous position. Update stores it before each forced-move step; teleports, move setups and
    /// the copying constructor make it equal to Position so both agree.
    /// </summary>
    public LogicBattleTool.Math.Vector2 LastPosition;

    public LogicBattleTool.Math.Vector2 Position;

    /// <summary>
    /// Destination of the "Back" MOVE special event, which sends the skill user back to this point.
    /// </summary>
    public LogicBattleTool.Math.Vector2 SkillStartPosition;

    /// <summary>
    /// Speed of the current forced move, in distance per unit of the deltaTime passed to Update.
    /// The MOVE and BEMOVED events set it together with movedTargetPos and IfBeMoved.
    /// </summary>
    private LogicBattleTool.Math.FightNumber beMovedSpeed;

    private LogicBattleTool.Math.Vector2 movedTargetPos;

    public LogicFighter TauntTarget;

    /// <summary>
    /// Base attribute values keyed by number. InitItemUser creates four key ranges at zero, and
    /// Init may strip derived parts from keys 11-20. AttributeFinal holds the values the combat
    /// formulas read.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, LogicBattleTool.Math.FightNumber> AttributeBase = new System.Collections.Generic.Dictionary<int, LogicBattleTool.Math.FightNumber>();

    /// <summary>
    /// Values every combat formula reads. Indexing a key that was never created throws, so
    /// InitItemUser's ranges matter. Parry writes key 204 back directly, using it as a consumable
    /// counter.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, LogicBattleTool.Math.FightNumber> AttributeFinal = new System.Collections.Generic.Dictionary<int, LogicBattleTool.Math.FightNumber>();

    /// <summary>
    /// On/off flags by number. Init, ReInit and InitItemUser set keys 1-10 and 101-113 to false.
    /// Most getters index this directly and throw on a missing key, while IsLeft and the BEMOVED
    /// event check ContainsKey first.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, bool> State = new System.Collections.Generic.Dictionary<int, bool>();

    public System.Collections.Generic.List<int> fighterSkillLevels = new System.Collections.Generic.List<int>();

    /// <summary>
    /// Extra skills in order. ReplaceSkill folds entries flagged bReplace into later ones, and
    /// CHANGE_ALLSKILL rebuilds the list from event arguments.
    /// </summary>
    public System.Collections.Generic.List<LogicBattleTool.SkillDate> OtherSkills = new System.Collections.Generic.List<LogicBattleTool.SkillDate>();

    public System.Collections.Generic.List<int> buffIds = new System.Collections.Generic.List<int>();

    public System.Collections.Generic.List<int> buffLevels = new System.Collections.Generic.List<int>();

    public LogicBattleTool.ESex Sex = LogicBattleTool.ESex.MONSTER; //ESex

    /// <summary>
    /// Fighters that also take a share of this fighter's incoming damage. The DEMAGE_CONNECT event
    /// fills it with every target of the hit, this fighter included, and DemageConnect skips that
    /// self entry.
    /// </summary>
    private System.Collections.Generic.List<LogicFighter> demageConnectList = new System.Collections.Generic.List<LogicFighter>();

    /// <summary>
    /// Fighters among which incoming damage is split evenly. SOUL_CONNECT fills it with all
    /// targets, this fighter included, so this fighter takes its own share of the split.
    /// </summary>
    private System.Collections.Generic.List<LogicFighter> soulConnectList = new System.Collections.Generic.List<LogicFighter>();

    /// <summary>
    /// Chance for onDemageSkill on each harmful hit, compared as roll &lt; value * 100: 0.25 fires
    /// on rolls below 25. Values at or below float0_0_1 never fire.
    /// </summary>
    private LogicBattleTool.Math.FightNumber onDemageSkillProbability = 0;

    private LogicSkill onDemageSkill;

    private LogicSkill onEnemyUseSkill;

    private LogicBattleTool.Math.FightNumber onEnemyUseSkillProbability = 0;

    /// <summary>
    /// Who the on-damage skill is aimed at: the attacker for Damager, this fighter for Self. Any
    /// other value only queues the skill with the AI.
    /// </summary>
    private LogicBattleTool.ESpecalSkillTarget SkillTarget;

    private bool isOnHpchangeSkill;

    /// <summary>
    /// Zeroed once the on-dead skill fires, so it fires at most once until AddSpecialSkillEvent
    /// sets it again.
    /// </summary>
    private LogicBattleTool.Math.FightNumber onDeadSkillProbability = 0;

    private LogicSkill onDeadSpecialEventSkill;

    /// <summary>
    /// Zeroed when the revival event triggers. Together with IsRebirth, this keeps the reprieve to
    /// a single use.
    /// </summary>
    private LogicBattleTool.Math.FightNumber onRevivalSkillProbability = 0;

    private LogicSkill onRevivalSpecialEventSkill;

    /// <summary>
    /// Set to Dead while the revival event holds the fighter in a waiting state. OnRevival acts
    /// only while it is Dead and moves it to Revival.
    /// </summary>
    public LogicBattleTool.DeadState RevivalState;

    private LogicSkill OnBeKill;

    private LogicSkill OnHpChangeSkill;

    /// <summary>
    /// Chance for OnBeKill when an enemy kills this fighter; zeroed once it fires. While OnBeKill
    /// is set, TriggerDeadEvent does not try the on-dead skill at all.
    /// </summary>
    private LogicBattleTool.Math.FightNumber OnBeKillProbability = 0;

    /// <summary>
    /// HP fraction, Hp over AttributeFinal[11], whose strict downward crossing queues
    /// OnHpChangeSkill.
    /// </summary>
    private LogicBattleTool.Math.FightNumber onHpchangeSkillHp = 0;

    /// <summary>
    /// Accumulator for WaiterUpdate. It is cleared when it passes 1, by Init, and by ReInit with
    /// fullhp.
    /// </summary>
    private LogicBattleTool.Math.FightNumber waiterMpUpdateDateTime = 0;

    /// <summary>
    /// Set for summoned fighters. Summons give no kill energy, are killed by OnBattleEnd, credit
    /// their master's AttackDemage, and show no healing event at battle end.
    /// </summary>
    public LogicFighter SummonMaster;

    /// <summary>
    /// Items spawned by DropItem when the fighter really dies, not when the revival event holds it.
    /// </summary>
    public System.Collections.Generic.List<LogicItem> deadDropItem = new System.Collections.Generic.List<LogicItem>();

    /// <summary>
    /// Items tied to HP fractions. Each one drops once, when HP falls past its fraction in one hit,
    /// and is then removed from the list.
    /// </summary>
    public System.Collections.Generic.List<LogicBattleTool.HpDropItem> hpDropItems = new System.Collections.Generic.List<LogicBattleTool.HpDropItem>();

    /// <summary>
    /// Model ids currently applied, in the order they were added. ReInit and CHANGE_ALLSKILL clear
    /// it without raising the rechange event.
    /// </summary>
    public System.Collections.Generic.List<int> changeModelIds = new System.Collections.Generic.List<int>();

    public bool IsBoss;

    /// <summary>
    /// Chooses where drops spawn: this fighter's Position by default, or RightCenter, LeftCenter,
    /// or a point computed from both centres.
    /// </summary>
    public LogicBattleTool.EDropCenter dropAtCenter;

    public LogicBattleTool.Math.FightNumber bodyRadius = 0;

    /// <summary>
    /// Binds the battle and fills flags and attributes through InitItemUser, then puts the fighter
    /// on the left. Index, type and skills stay at their defaults.
    /// </summary>
    public LogicFighter(LogicBattle battle) {
        InitItemUser(battle);
        IsBornLeft = true;
    }

    /// <summary>
    /// Leaves State and the attribute dictionaries empty. InitItemUser, Init or ReInit must run
    /// before any getter that indexes State, or it throws.
    /// </summary>
    public LogicFighter(bool isleft, int index) {
        IsBornLeft = isleft;
        Index = index;

        IsDead = false;
        IfBeMoved = false;
    }

    /// <summary>
    /// The two bytes are cast directly to FighterType and FighterStandType; State stays empty as
    /// with the other bare constructors.
    /// </summary>
    public LogicFighter(byte type, byte standtype) {
        IsDead = false;
        IfBeMoved = false;
        fighterType = (LogicBattleTool.FighterType)type;
        fighterStandType = (LogicBattleTool.FighterStandType)standtype;
    }

    /// <summary>
    /// Builds a fighter from copy that fights for attacker's current side: it reads
    /// attacker.IsLeft, so a side flipped by State[8] is respected. Hp and Level come across, but
    /// Ep, AttributeFinal, State and both controllers start empty or default and are left for Init
    /// to build.
    /// </summary>
    public LogicFighter(LogicFighter copy, LogicFighter attacker) {
        IsDead = false;
        IfBeMoved = false;
        IsBornLeft = attacker.IsLeft;
        fighterType = copy.fighterType;
        fighterStandType = copy.fighterStandType;
        // It fights with the copied fighter's attributes, skills and buffs, from where it stands.
        AttributeBase = new System.Collections.Generic.Dictionary<int, LogicBattleTool.Math.FightNumber>(copy.AttributeBase);
        Hp = copy.Hp;
        Level = copy.Level;
        bekillEpType = copy.bekillEpType;
        bodyRadius = copy.bodyRadius;
        FinalSkill = copy.FinalSkill;
        NormalAttack = copy.NormalAttack;
        OtherSkills.AddRange(copy.OtherSkills);
        buffIds.AddRange(copy.buffIds);
        buffLevels.AddRange(copy.buffLevels);
        Position = copy.Position;
        // Set to the same point as Position so the two start equal.
        LastPosition = copy.Position;
    }

    /// <summary>
    /// Each event below is raised either by a helper method or inline, always after a null check,
    /// so none of them needs a subscriber.
    /// </summary>
    public event FighterTeleportDelegate OnFighterTeleport;

    public event FighterSkillBeginDelegate OnFighterSkillBegin;

    public event FighterSkillEndDelegate OnFighterSkillEnd;

    public event FighterSkillMapDelegate OnFighterSkillMap;

    public event FighterSkillAoeHit OnFighterSkillAoeHit;

    public event FighterBuffDelegate OnFighterBuff;

    public event FighterDemageDelegate OnFighterDemage;

    public event FighterDemageImmDelegate OnFighterDemageImm;

    public event FighterMissDelegate OnFighterMiss;

    public event FighterDeadDelegate OnFighterDead;

    public event FighterSufferDelegate OnFighterSuffer;

    public event FighterEnergyChangeDelegate OnFighterEnergyChange;

    public event FighterEnergyChangeValueDelegate OnFighterEnergyChangeValue;

    public event FighterKillDelegate OnFighterKill;

    public event FighterChangeModel OnFighterChangeModel;

    public event FighterReChangeModel OnFighterRechangeModel;

    public event FighterSpecialDemageDelegate OnFighterSpecialDemageEvent;

    public event FighterReboundShootDelegate OnFighterReboundShoot;

    public event FighterIndexChangeDelegate OnFighterIndexChange;

    public event WaiterEnergyChangeDelegate OnWaiterEnergyChange;

    public event FighterSuckDemageDelegate OnFighterSuckDamage;

    /// <summary>
    /// Example: a left-born fighter with State[8] set counts as right. Left fighters' hits are then
    /// enemy hits for IsMiss's miss event and for TriggerDeadEvent's same-side test.
    /// </summary>
    public bool IsLeft {
        get {
            if (State.ContainsKey(8) && State[8]) {
                return !IsBornLeft;
            }else {
                return IsBornLeft;
            }
        }
    }

    /// <summary>
    /// True during a forced move. While it is set, Update steps the fighter toward movedTargetPos
    /// instead of running the AI, and clears it on arrival.
    /// </summary>
    public bool IfBeMoved {
        get;
        private set;
    }

    /// <summary>
    /// Only the ON_ENEMYUSESKILL path of AddSpecialSkillEvent sets these two members; unlike the
    /// other triggered skills they are public, and IsStickSummoner tests them.
    /// </summary>
    public LogicSkill OnEnemyUseSkill {
        get {
            return onEnemyUseSkill;
        }
        set {
            onEnemyUseSkill = value;
        }
    }

    public LogicBattleTool.Math.FightNumber OnEnemyUseSkillProbability {
        get {
            return onEnemyUseSkillProbability;
        }
        set {
            onEnemyUseSkillProbability = value;
        }
    }

    /// <summary>
    /// Set by OnRevival. While it is true, TriggerRevivalEvent will not fire again.
    /// </summary>
    public bool IsRebirth {
        get;
        set;
    }

    /// <summary>
    /// Running total of damage this fighter dealt. AddDemageDirectly grows it by minus each
    /// negative hit it causes, and Init resets it to 0.
    /// </summary>
    public int AttackDemage {
        get;
        private set;
    }

    /// <summary>
    /// Set to true only by Dead after the revival check fails, and cleared only by ReInit with
    /// fullhp. A fighter held for revival keeps this false but has State[4] set.
    /// </summary>
    public bool IsDead {
        get;
        private set;
    }

    /// <summary>
    /// State[4] hides a fighter from selection and also makes AddDemageDirectly ignore it. This
    /// keeps a fighter waiting for revival out of play.
    /// </summary>
    public bool CanSelect {
        get {
            return !State[4] && !IsDead;
        }
    }

    /// <summary>
    /// True only for a living summon under State[4] that has an on-enemy-skill skill with a chance
    /// above float0_0_1.
    /// </summary>
    public bool IsStickSummoner {
        get {
            return State[4]
                && !IsDead
                && SummonMaster != null
                && this.OnEnemyUseSkillProbability > LogicBattleTool.Math.FightNumber.float0_0_1
                && this.OnEnemyUseSkill != null;
        }
    }

    /// <summary>
    /// False under any of State 1, 2, 4, 9 or 10, or once dead. Update tests its own set: 2 and 10
    /// freeze it entirely, while 1 and 9 only block the AI.
    /// </summary>
    public bool CanAction {
        get {
            return !State[1]
                && !State[9]
                && !State[2]
                && !State[4]
                && !State[10]
                && !IsDead;
        }
    }

    /// <summary>
    /// Fighter clock in scaled time. Update and UpdateItemUser add deltaTime / ActionSpeed each
    /// frame, and UpdateEditor adds it unscaled. Init and ReInit reset it.
    /// </summary>
    public LogicBattleTool.Math.FightNumber ActionTime {
        get;
        private set;
    }

    /// <summary>
    /// The last scaled frame step. It is zero while State[2] or State[10] holds.
    /// </summary>
    public LogicBattleTool.Math.FightNumber DeltaTime {
        get;
        private set;
    }

    /// <summary>
    /// Also true when the battle reports a time stop for this fighter. Update does not use this
    /// getter; it checks only the two states.
    /// </summary>
    public bool IsTimeStop {
        get {
            return State[2]
                || State[10] ||  BattleInstance.IsFighterTimeStop(this);
        }
    }

    /// <summary>
    /// Divisor for elapsed time, read from key 20. A key 20 of 200 gives 100/200 = 0.5, so each
    /// deltaTime counts double; 50 gives 2, half speed. A missing key gives 1.
    /// </summary>
    public LogicBattleTool.Math.FightNumber ActionSpeed {
        get {
            LogicBattleTool.Math.FightNumber originalActionSpeed = LogicBattleTool.Math.FightNumber.float1;
            if (AttributeFinal.TryGetValue(20, out originalActionSpeed)) {
                LogicBattleTool.Math.FightNumber newSpeed = 100 / originalActionSpeed;
                // If 100 over key 20 falls below float0_1, the getter returns float0_1 * 100
                // instead.
                if (newSpeed < LogicBattleTool.Math.FightNumber.float0_1) {
                    newSpeed = LogicBattleTool.Math.FightNumber.float0_1 * 100;
                }
                return newSpeed;
            }
            return LogicBattleTool.Math.FightNumber.float1;
        }
    }

    /// <summary>
    /// Zero while State[7] holds. Otherwise it is 4 plus key 113, floored at zero: a key 113 of 2
    /// gives 6, and -6 gives 0. Without key 113 a fixed 5 is used.
    /// </summary>
    public LogicBattleTool.Math.FightNumber MoveSpeed {
        get {
            if (State[7]) {
                return 0;
            }
            LogicBattleTool.Math.FightNumber tempMovespeed = 0;
            if (AttributeFinal.TryGetValue(113, out tempMovespeed)) {
                LogicBattleTool.Math.FightNumber newMoveSpeed = 4 + tempMovespeed;
                if (newMoveSpeed < 0) {
                    newMoveSpeed = 0;
                }
                return newMoveSpeed;
            }
            return 5;
        }
    }

    /// <summary>
    /// 替换技能
    /// </summary>
    public void ReplaceSkill() {
        // Merges skills flagged bReplace into the entry after them, writing earlier ids and levels
        // into skillid1/skilllevel1 and skillid2/skilllevel2; only lists of exactly two or three
        // entries change. With three entries where entries 1 and 2 are flagged, entry 2 takes
        // entry 1 as skill 2 and entry 0 as skill 1, and the list shrinks to that entry alone. If
        // only entry 2 is flagged, entry 1 is removed and entries 0 and 2 remain.
        int skillSize = OtherSkills.Count - 1;
        //3级技能替换
        if (skillSize == 2 && OtherSkills[2].bReplace) {
            LogicBattleTool.SkillDate skillDate = OtherSkills[2];
            skillDate.skillid2 = OtherSkills[1].battleSkillId;
            skillDate.skilllevel2 = OtherSkills[1].skillLevel;
            if (OtherSkills[1].bReplace) {
                skillDate.skillid1 = OtherSkills[0].battleSkillId;
                skillDate.skilllevel1 = OtherSkills[0].skillLevel;
            }
            if (OtherSkills[2].bReplace && OtherSkills[1].bReplace) {
                OtherSkills.Clear();
                OtherSkills.Add(skillDate);
            }else if (OtherSkills[2].bReplace && !OtherSkills[1].bReplace) {
                OtherSkills.RemoveAt(1);
            }
        } else if (skillSize == 1 && OtherSkills[1].bReplace) { //2级技能替换
            // Two entries with entry 1 flagged: entry 0's id and level go into skillid1 and
            // skilllevel1, and only the merged entry stays.
            LogicBattleTool.SkillDate skillDate = OtherSkills[1];
            skillDate.skillid1 = OtherSkills[0].battleSkillId;
            skillDate.skilllevel1 = OtherSkills[0].skillLevel;
            OtherSkills.Clear();
            OtherSkills.Add(skillDate);
        }
    }

    /// <summary>
    /// Prepares a fighter for battle. It merges replacement skills, copies key 11 into
    /// AttributeFinal, and strips derived parts from base values for some sides. It then builds
    /// fresh AI and buff controllers, clears every flag, refreshes buffs, and zeroes the clocks and
    /// AttackDemage. BattleType is read only when IsBornLeft is false.
    /// </summary>
    public void Init() {
        ReplaceSkill();
        // Taken before the subtraction below, so AttributeFinal[11] starts from the full base
        // value.
        AttributeFinal[11] = AttributeBase[11];
        // Left-born fighters, and every fighter in PVP or AllianceWorld battles, lose from keys
        // 11-20 the part that SecondAttribute derives from keys 1, 2 and 3 (str, intelligence,
        // dexterity). Right-born fighters in other battle types keep their base values as given.
        if (IsBornLeft || BattleInstance.BattleType == LogicBattleTool.BattleType.PVP || BattleInstance.BattleType == LogicBattleTool.BattleType.AllianceWorld) {
            LogicBattleTool.Math.FightNumber str = AttributeBase[1];
            LogicBattleTool.Math.FightNumber intelligence = AttributeBase[2];
            LogicBattleTool.Math.FightNumber dexterity = AttributeBase[3];
            AttributeBase[11] = AttributeBase[11] - LogicBattle.BattleTool.SecondAttribute(fighterType, str, intelligence, dexterity, LogicBattleTool.FighterAttribute.MaxHp, false);
            AttributeBase[12] = AttributeBase[12] - LogicBattle.BattleTool.SecondAttribute(fighterType, str, intelligence, dexterity, LogicBattleTool.FighterAttribute.Attack, false);
            AttributeBase[13] = AttributeBase[13] - LogicBattle.BattleTool.SecondAttribute(fighterType, str, intelligence, dexterity, LogicBattleTool.FighterAttribute.Armor, false);
            AttributeBase[14] = AttributeBase[14] - LogicBattle.BattleTool.SecondAttribute(fighterType, str, intelligence, dexterity, LogicBattleTool.FighterAttribute.Critical, false);
            AttributeBase[15] = AttributeBase[15] - LogicBattle.BattleTool.SecondAttribute(fighterType, str, intelligence, dexterity, LogicBattleTool.FighterAttribute.MagicPower, false);
            AttributeBase[16] = AttributeBase[16] - LogicBattle.BattleTool.SecondAttribute(fighterType, str, intelligence, dexterity, LogicBattleTool.FighterAttribute.MagicResistance, false);
            AttributeBase[17] = AttributeBase[17] - LogicBattle.BattleTool.SecondAttribute(fighterType, str, intelligence, dexterity, LogicBattleTool.FighterAttribute.MagicCritical, false);
            AttributeBase[19] = AttributeBase[19] - LogicBattle.BattleTool.SecondAttribute(fighterType, str, intelligence, dexterity, LogicBattleTool.FighterAttribute.HpHealth, false);
            AttributeBase[18] = AttributeBase[18] - LogicBattle.BattleTool.SecondAttribute(fighterType, str, intelligence, dexterity, LogicBattleTool.FighterAttribute.EpHealth, false);
            AttributeBase[20] = AttributeBase[20] - LogicBattle.BattleTool.SecondAttribute(fighterType, str, intelligence, dexterity, LogicBattleTool.FighterAttribute.ActionSpeed, false);
        }

        // Created after ReplaceSkill, so OtherSkills already holds the merged entries when the
        // controller is built. The true flag differs from the false used by CHANGE_ALLSKILL.
        AiController = new LogicFighterAIController(this, true);
        BuffController = new LogicFighterBuffController(this);
        // Keys 1-10 and 101-113 are the flags the getters index. Without them CanSelect, CanAction
        // and Update throw.
        for (int i = 1; i < 11; i++) {
            State[i] = false;
        }

        for (int i = 101; i < 114; i++) {
            State[i] = false;
        }
        BuffController.RefreshBuffAttribute();
        ActionTime = 0;
        waiterMpUpdateDateTime = 0;
        AttackDemage = 0;
    }

    /// <summary>
    /// Binds the battle and gives the fighter a full set of false flags and zeroed attributes. A
    /// fighter from the battle-taking constructor can then be read without missing keys.
    /// </summary>
    public void InitItemUser(LogicBattle battle) {
        BattleInstance = battle;

        for (int i = 1; i < 11; i++) {
            State[i] = false;
        }

        for (int i = 101; i < 114; i++) {
            State[i] = false;
        }

        // Each of the four loops starts at an enum value and stops below a literal bound: 4, 22,
        // 115 and 215. Keys outside these ranges are never created here, and reading them from
        // AttributeFinal by index would throw.
        for (int i = (int)LogicBattleTool.FighterAttribute.Strength; i < 4; i++) {
            AttributeBase[i] = 0;
            AttributeFinal[i] = 0;
        }

        for (int i = (int)LogicBattleTool.FighterAttribute.MaxHp; i < 22; i++) {
            AttributeBase[i] = 0;
            AttributeFinal[i] = 0;
        }

        for (int i = (int)LogicBattleTool.FighterAttribute.HitRatePhysical; i < 115; i++) {
            AttributeBase[i] = 0;
            AttributeFinal[i] = 0;
        }

        for (int i = (int)LogicBattleTool.FighterAttribute.DemageConnectRatio; i < 215; i++) {
            AttributeBase[i] = 0;
            AttributeFinal[i] = 0;
        }
        // ActionSpeed divides 100 by AttributeFinal[20], so key 20 gets the value SecondAttribute
        // derives from zero stats rather than staying at the zero set above.
        AttributeBase[20] = LogicBattle.BattleTool.SecondAttribute(fighterType, 0, 0, 0, LogicBattleTool.FighterAttribute.ActionSpeed, false);
        AttributeFinal[20] = AttributeBase[20];
    }

    /// <summary>
    /// Resets a fighter between rounds. It clears flags, strips and re-applies buffs, and drops
    /// damage links and model changes. With fullhp false, Hp, Ep, IsDead and the waiter clock stay
    /// as they were. With bChangeFighter true, the AI controller is not reset.
    /// </summary>
    public void ReInit(bool fullhp, bool bChangeFighter = false) {
        ActionTime = 0;
        for (int i = 1; i < 11; i++) {
            State[i] = false;
        }

        for (int i = 101; i < 114; i++) {
            State[i] = false;
        }

        // The controllers exist only after Init, so these calls are skipped for a fighter that
        // never had Init.
        if (BuffController != null) {
            BuffController.RemoveAllBuff();
            BuffController.ReInitFighterBuff();
            BuffController.RefreshBuffAttribute();
        }
        demageConnectList.Clear();
        changeModelIds.Clear();
        if (fullhp) {
            Ep = 0;
            // Read after the buff refresh above, so full HP uses the refreshed key 11.
            Hp = (int)AttributeFinal[11];
            IsDead = false;
            waiterMpUpdateDateTime = 0;
        }
        if (!bChangeFighter) {
            if (AiController != null) {
                AiController.ReInit();
            }
        }
    }

    /// <summary>
    /// Completes a pending revival, acting only on a fighter that TriggerRevivalEvent put in
    /// DeadState.Dead. Clearing State[4] makes it selectable and damageable again, the AI is told,
    /// and IsRebirth blocks a second revival. For any other fighter it does nothing, so OnBattleEnd
    /// and the REVIVAL event can call it freely.
    /// </summary>
    public void OnRevival() {
        if (RevivalState == LogicBattleTool.DeadState.Dead) {
            RevivalState = LogicBattleTool.DeadState.Revival;
            AiController.SetFighterRevival();
            IsRebirth = true;
            State[4] = false;
        }
    }

    /// <summary>
    /// Closes a battle for this fighter, completing a pending revival first so that fighter counts
    /// as alive. With Retrieval, a living fighter regains key 19 HP and key 18 energy, capped at
    /// AttributeFinal[11] and MaxEnergy. Example: Hp 700 of 1000 with key 19 at 400 ends at 1000,
    /// and the damage event reports +300.
    /// </summary>
    public void OnBattleEnd(bool Retrieval) {
        OnRevival();
        if (!IsDead) {
            int oldhp = Hp;
            int oldep = Ep;
            if (Retrieval) {
                Hp = (int)(Hp + AttributeFinal[19]);
                Ep = (int)(Ep + AttributeFinal[18]);
                if (Hp > (int)AttributeFinal[11]) {
                    Hp = (int)AttributeFinal[11];
                }

                if (Ep > LogicBattle.BattleTool.MaxEnergy) {
                    Ep = LogicBattle.BattleTool.MaxEnergy;
                }
            }
            AiController.ReChangeSkill();
            if (SummonMaster != null) {
                // Summons are removed through Dead with no attacker, so no kill energy is granted
                // for them.
                Dead(null, 0);
            }
            // Reported as positive damage, meaning healing; summons are left out.
            if (Retrieval && oldhp != Hp && OnFighterDemage != null && SummonMaster == null) {
                OnFighterDemage(Hp - oldhp, false, LogicBattleTool.DemageShowType.NONE);
            }

            if (Retrieval && oldep != Ep) {
                // Reported as a signed change, which is positive on this path.
                FighterEnergyChangeValue(Ep - oldep);
            }
            RechangeModel();
        }
    }

    /// <summary>
    /// Per-frame step. States 2 and 10 freeze movement and AI, and an unselectable fighter
    /// (State[4] or dead) neither moves nor thinks. A forced move takes priority over the AI. Buffs
    /// tick whenever the fighter is alive, even while frozen, but a frozen fighter's clock does not
    /// advance.
    /// </summary>
    public void Update(LogicBattleTool.Math.FightNumber deltaTime) {
        if (!State[2] && !State[10]) {
            if (CanSelect) {
                if (IfBeMoved) {
                    LogicBattleTool.Math.Vector2 dir = movedTargetPos - Position;
                    LogicBattleTool.Math.FightNumber move = beMovedSpeed * deltaTime;
                    LastPosition = Position;
                    // Squared lengths avoid a square root. Example: target 3 units away, speed 10
                    // and deltaTime 0.1 give a step of 1; since 9 > 1, the fighter moves 1 unit.
                    // Once the rest fits in one step, it snaps to the target and the move ends.
                    if (dir.SqrLength() > move * move) {
                        Position = Position + dir.NormalizedVector() * move;
                    }else {
                        IfBeMoved = false;
                        Position = movedTargetPos;
                        LastPosition = Position;
                    }

                }else if (!State[1] && !State[9] && !State[10]) {
                    // State[3] is passed to the AI as a flag. States 1 and 9 stop the AI here even
                    // though the fighter is not frozen.
                    AiController.UpDate(deltaTime, State[3]);
                }
            }
        }

        if (!IsDead) {
            BuffController.UpDate(deltaTime);
        }

        // deltaTime is zeroed after the buff update, so ActionTime stops while buffs still run
        // out.
        if (State[2] || State[10]) {
            deltaTime = 0;
        }

        // Example: deltaTime 0.1 with ActionSpeed 0.5 adds 0.2 to ActionTime.
        LogicBattleTool.Math.FightNumber deltatimespeed = deltaTime / ActionSpeed;

        ActionTime = ActionTime + deltatimespeed;
        DeltaTime = deltatimespeed;
    }

    /// <summary>
    /// Energy trickle: FrameTime adds up, and once the total passes 1 the counter resets to 0, not
    /// to the remainder, and WaiterAddMp is added. Example: a FrameTime of 0.3 pays out on the
    /// fourth call (1.2), then counts again from 0. Ep is not capped here.
    /// </summary>
    public void WaiterUpdate() {
        waiterMpUpdateDateTime += LogicBattle.BattleTool.FrameTime;
        if (waiterMpUpdateDateTime > 1) {
            waiterMpUpdateDateTime = 0;
            Ep = Ep + (int)LogicBattle.BattleTool.WaiterAddMp;
            if (OnWaiterEnergyChange != null) {
                OnWaiterEnergyChange();
            }
        }
    }

    /// <summary>
    /// Advances only the scaled clock. It reads no states and runs no movement, AI or buffs, so it
    /// needs neither controller.
    /// </summary>
    public void UpdateItemUser(LogicBattleTool.Math.FightNumber deltaTime) {
        LogicBattleTool.Math.FightNumber deltatimespeed = deltaTime / ActionSpeed;
        ActionTime = ActionTime + deltatimespeed;
        DeltaTime = deltatimespeed;
    }

    /// <summary>
    /// Advances the clock unscaled, ignoring ActionSpeed and every state.
    /// </summary>
    public void UpdateEditor(LogicBattleTool.Math.FightNumber deltaTime) {
            ActionTime += deltaTime;
            DeltaTime = deltaTime;
    }

    /// <summary>
    /// Decides whether a hit misses. Same-side special events never miss. A skill with
    /// SkillHitRateLevel of zero or more hits outright when that value plus its Level and
    /// CostEnergyLevel reaches this fighter's Level. Otherwise physical and magic skills roll, holy
    /// skills hit, and any other damage type misses. The miss event fires only for hits from the
    /// other side.
    /// </summary>
    private bool IsMiss(LogicBattleDemageManager.DemageEvent demageEvent, bool bSpecialEvent = false) {
        LogicSkill skill = demageEvent.skill;
        LogicBattleTool.Math.FightNumber hitrate = 1;
        bool ismiss = true;
        LogicBattleTool.Math.FightNumber skilllevel = 0;
        if (skill.SkillHitRateLevel >= 0) {
            // Level-gap penalty: each level this fighter has over the skill's Level plus
            // CostEnergyLevel subtracts 3 * float0_0_1 from the hit rate, and a negative gap adds
            // to it. It stays 0 when SkillHitRateLevel is negative.
            skilllevel = (Level - (skill.Level + skill.CostEnergyLevel)) * 3 * LogicBattleTool.Math.FightNumber.float0_0_1;
        }
        if (bSpecialEvent && demageEvent.user.IsLeft == this.IsLeft) {
            ismiss = false;
        }
        else if (skill.SkillHitRateLevel >= 0 && skill.SkillHitRateLevel + skill.Level + skill.CostEnergyLevel >= Level) {
            ismiss = false;
        } else if (skill.SkillDemageType == LogicBattleTool.DemageType.PHYSICAL) {
            // Hit and dodge each use x / (250 + x), with x = attribute * 3 * float0_1, so they
            // rise toward 1 without reaching it; x = 250 gives one half. Example: hit term 0.5,
            // dodge term 0.2 and no level gap give a hit rate of 1.3, and the roll is compared
            // with 130.
            LogicBattleTool.Math.FightNumber userhit = demageEvent.user.AttributeFinal[101] * 3 * LogicBattleTool.Math.FightNumber.float0_1 / (250 + demageEvent.user.AttributeFinal[101] * 3 * LogicBattleTool.Math.FightNumber.float0_1);
            LogicBattleTool.Math.FightNumber userdodge = AttributeFinal[102] * 3 * LogicBattleTool.Math.FightNumber.float0_1 / (250 + AttributeFinal[102] * 3 * LogicBattleTool.Math.FightNumber.float0_1);
            hitrate = 1 + userhit - userdodge - skilllevel;
            if (BattleInstance.RandomInstance.GetRandom100() < hitrate * 100) {
                ismiss = false;
            }
        }else if (skill.SkillDemageType == LogicBattleTool.DemageType.MAGIC) {
            LogicBattleTool.Math.FightNumber userhit = demageEvent.user.AttributeFinal[103] * 3 * LogicBattleTool.Math.FightNumber.float0_1 / (250 + demageEvent.user.AttributeFinal[103] * 3 * LogicBattleTool.Math.FightNumber.float0_1);
            LogicBattleTool.Math.FightNumber userdodge = AttributeFinal[104] * 3 * LogicBattleTool.Math.FightNumber.float0_1 / (250 + AttributeFinal[104] * 3 * LogicBattleTool.Math.FightNumber.float0_1);
            hitrate = 1 + userhit - userdodge - skilllevel;
            if (BattleInstance.RandomInstance.GetRandom100() < hitrate * 100) {
                ismiss = false;
            }
        }else if (skill.SkillDemageType == LogicBattleTool.DemageType.HOLY) {
            ismiss = false;
        }
        // The result is the same either way; this branch only limits the miss event to enemy hits.
        if (ismiss && demageEvent.user.IsLeft != IsLeft) {
            if (OnFighterMiss != null) {
                OnFighterMiss();
            }
            return ismiss;
        }
        return ismiss;
    }

    /// <summary>
    /// Rolls a critical for physical skills (user's key 14) and magic skills (user's key 17); other
    /// types never crit. The chance is 5 * float0_0_1 plus y / (100 + y), with y = attribute * 3 *
    /// float0_0_1, so y = 100 adds one half. A critical multiplies damage by 15 * float0_1 plus the
    /// user's key 109 times 5 * float0_0_0_1, truncated to int.
    /// </summary>
    private bool IsCritical(LogicBattleDemageManager.DemageEvent demageEvent, ref int demage) {
        bool critical = false;
        if (demageEvent.skill.SkillDemageType == LogicBattleTool.DemageType.PHYSICAL) {
            LogicBattleTool.Math.FightNumber criRate = 5 * LogicBattleTool.Math.FightNumber.float0_0_1 + demageEvent.user.AttributeFinal[14] * 3 * LogicBattleTool.Math.FightNumber.float0_0_1 / (100 + demageEvent.user.AttributeFinal[14] * 3 * LogicBattleTool.Math.FightNumber.float0_0_1);
            if (BattleInstance.RandomInstance.GetRandom100() < criRate * 100) {
                demage = (int)(demage * (15 * LogicBattleTool.Math.FightNumber.float0_1 + demageEvent.user.AttributeFinal[109] * 5 * LogicBattleTool.Math.FightNumber.float0_0_0_1));
                critical = true;
            }
        } else if (demageEvent.skill.SkillDemageType == LogicBattleTool.DemageType.MAGIC) {
            LogicBattleTool.Math.FightNumber criRate = 5 * LogicBattleTool.Math.FightNumber.float0_0_1 + demageEvent.user.AttributeFinal[17] * 3 * LogicBattleTool.Math.FightNumber.float0_0_1 / (100 + demageEvent.user.AttributeFinal[17] * 3 * LogicBattleTool.Math.FightNumber.float0_0_1);
            if (BattleInstance.RandomInstance.GetRandom100() < criRate * 100) {
                demage = (int)(demage * (15 * LogicBattleTool.Math.FightNumber.float0_1 + demageEvent.user.AttributeFinal[109] * 5 * LogicBattleTool.Math.FightNumber.float0_0_0_1));
                critical = true;
            }
        }
        return critical;
    }

    //吸血
    private void SuckBlood(LogicBattleDemageManager.DemageEvent demageEvent, int demage) {
        // Heals the attacker by -demage * key * 25 * float0_0_0_0_1, passed to AddDemageDirectly
        // as a positive value. Physical uses the user's key 107 and is blocked by this target's
        // State[106]. Magic uses key 214, is blocked by State[107], and also needs this target
        // alive and not waiting for revival. It runs after Parry, so a parried hit drains from the
        // reduced value.
        if (demageEvent.skill.SkillDemageType == LogicBattleTool.DemageType.PHYSICAL && !State[106]
            && demageEvent.user.AttributeFinal[107] > LogicBattleTool.Math.FightNumber.float0_0_0_1) {
            demageEvent.user.AddDemageDirectly((int)(-demage * demageEvent.user.AttributeFinal[107] * 25 * LogicBattleTool.Math.FightNumber.float0_0_0_0_1), demageEvent.skill.SkillDemageType, null, false, LogicBattleTool.DemageShowType.NONE);
            FighterSpecialDemageEvent(demageEvent.user, LogicBattleTool.SpecialDemageEventType.SUCK_BLOOD);
        }else if (demageEvent.skill.SkillDemageType == LogicBattleTool.DemageType.MAGIC && !State[107]
            && demageEvent.user.AttributeFinal[214] > LogicBattleTool.Math.FightNumber.float0_0_0_1 && !IsDead && RevivalState != LogicBattleTool.DeadState.Dead) {
            demageEvent.user.AddDemageDirectly((int)(-demage * demageEvent.user.AttributeFinal[214] * 25 * LogicBattleTool.Math.FightNumber.float0_0_0_0_1), demageEvent.skill.SkillDemageType, null, false, LogicBattleTool.DemageShowType.NONE);
            FighterSpecialDemageEvent(demageEvent.user, LogicBattleTool.SpecialDemageEventType.SUCK_BLOOD);
        }
    }

    //飞溅伤害
    private void SputteringDemage(LogicBattleDemageManager.DemageEvent demageEvent, bool critical, int demage) {
        // Only normal attacks splash. The damage manager gets the damage times the user's key 111
        // around this fighter, with the user's key 112 and the critical flag. The splash is sized
        // after Parry and before refraction.
        if (demageEvent.skill.SkillUseType == LogicBattleTool.SkillType.NORMAL_ATTACK
            && demageEvent.user.AttributeFinal[111] > LogicBattleTool.Math.FightNumber.float0_0_0_1) {
            BattleInstance.DemageManager.SputteringDemage((int)(demage * demageEvent.user.AttributeFinal[111]), this, demageEvent.user.AttributeFinal[112], demageEvent.skill.SkillDemageType, critical, demageEvent.user);
            FighterSpecialDemageEvent(null, LogicBattleTool.SpecialDemageEventType.SPUTTERING);
        }
    }

    //反弹
    private void ReboundDemage(LogicBattleDemageManager.DemageEvent demageEvent, bool critical, int demage) {
        // With chance key 211, compared as roll < key * 100, sends damage times key 212 back to
        // the attacker as REBOUND damage. Example: key 211 of 0.2 and key 212 of 0.5 return -50 of
        // a -100 hit when the roll is below 20.
        if (AttributeFinal[211] > LogicBattleTool.Math.FightNumber.float0_0_0_1 &&
            BattleInstance.RandomInstance.GetRandom100() < (AttributeFinal[211] * 100)) {
            demageEvent.user.AddDemageDirectly((int)(demage * AttributeFinal[212]), demageEvent.skill.SkillDemageType, null, critical, LogicBattleTool.DemageShowType.REBOUND);
            FighterSpecialDemageEvent(null, LogicBattleTool.SpecialDemageEventType.REBOUND);
        }
    }

    //伤害链接
    private void DemageConnect(LogicBattleDemageManager.DemageEvent demageEvent, bool critical, int demage) {
        // Copies damage times key 201 to every other living fighter in demageConnectList as
        // CONNECT damage, while this fighter still takes its full hit. Ratios below float0_0_1 do
        // nothing. Example: key 201 of 0.3 and a list of three, this fighter included, give each
        // of the other two -30 of a -100 hit.
        if (AttributeFinal[201] > LogicBattleTool.Math.FightNumber.float0_0_0_1
            && demageConnectList != null && demageConnectList.Count > 0) {
            for (int i = 0; i < demageConnectList.Count; i++) {
                LogicBattleTool.Math.FightNumber ratio = AttributeFinal[201];
                if (demageConnectList[i] == this || ratio < LogicBattleTool.Math.FightNumber.float0_0_1 || demageConnectList[i].IsDead) {
                    continue;
                }
                demageConnectList[i].AddDemageDirectly((int)(demage * ratio), demageEvent.skill.SkillDemageType, demageEvent.user, critical, LogicBattleTool.DemageShowType.CONNECT);
                FighterSpecialDemageEvent(demageConnectList[i], LogicBattleTool.SpecialDemageEventType.DEMAGE_CONNECT);
            }
        }
    }

    //灵魂链接
    private bool SoulConnect(LogicBattleDemageManager.DemageEvent demageEvent, bool critical, int demage) {
        // Splits the hit evenly among the living fighters in soulConnectList and returns true, so
        // AddDemage skips the normal hit. The list holds this fighter too, so it takes its own
        // share. Example: three living fighters and -90 damage give each -30 as SOULCONNECT.
        // Integer division drops the remainder, so -100 gives -33 each. Key 213 only switches the
        // split on; it does not scale the shares.
        bool dispension = false;
        if (AttributeFinal[213] > LogicBattleTool.Math.FightNumber.float0_0_0_1) {
            int num = 0;
            for (int i = 0; soulConnectList != null && i < soulConnectList.Count; i++) {
                if (!soulConnectList[i].IsDead) {
                    num++;
                }
            }
            for (int i = 0; soulConnectList != null && i < soulConnectList.Count; i++) {
                LogicBattleTool.Math.FightNumber ratio = AttributeFinal[213];
                if (ratio < LogicBattleTool.Math.FightNumber.float0_0_1 || soulConnectList[i].IsDead) {
                    continue;
                }
                if (num > 0) {
                    dispension = true;
                    soulConnectList[i].AddDemageDirectly(demage / num, demageEvent.skill.SkillDemageType, demageEvent.user, critical, LogicBattleTool.DemageShowType.SOULCONNECT);
                }
                // The link event is raised from each entry to the next, forming a chain along the
                // list.
                if (i < soulConnectList.Count - 1) {
                    soulConnectList[i].FighterSpecialDemageEvent(soulConnectList[i + 1], LogicBattleTool.SpecialDemageEventType.SOUL_CONNECT);
                }
            }
        }
        return dispension;
    }

    //伤害抵挡
    private void RefractionDemage(LogicBattleDemageManager.DemageEvent demageEvent, bool critical, ref int demage) {
        // With chance key 202, hands damage times key 203 to the damage manager and keeps only the
        // rest. Example: -100 with key 203 of 0.4 sends -40 away and leaves -60. It runs last, so
        // the splash, rebound and links above were sized on the unrefracted damage.
        if (AttributeFinal[202] > LogicBattleTool.Math.FightNumber.float0_0_0_1 &&
            BattleInstance.RandomInstance.GetRandom100() < (AttributeFinal[202] * 100)) {
            BattleInstance.DemageManager.RefractionDemage((int)(demage * AttributeFinal[203]), this, demageEvent.skill.SkillDemageType, critical);
            demage = (int)(demage * (1 - AttributeFinal[203]));
        }
    }

    /// <summary>
    /// Needs a positive count in key 204, and each successful parry uses one, never going below
    /// zero. Physical uses chance key 205, flat key 209 and share key 207; magic uses 206, 210 and
    /// 208. The flat amount is added to the negative damage, the result is held at zero or below so
    /// a parry never heals, then scaled by 1 minus the share. Example: -100 with flat 30 and share
    /// 0.5 gives -70, then -35.
    /// </summary>
    private void Parry(LogicBattleDemageManager.DemageEvent demageEvent, bool critical, ref int demage) {
        if ((int)AttributeFinal[204] > 0) {
            if (demageEvent.skill.SkillDemageType == LogicBattleTool.DemageType.PHYSICAL) {
                if (BattleInstance.RandomInstance.GetRandom100() < (AttributeFinal[205] * 100)) {
                    demage = (int)(demage + AttributeFinal[209]);
                    if (demage > 0) {
                        demage = 0;
                    }
                    demage = (int)(demage * (1 - AttributeFinal[207]));
                    AttributeFinal[204] -= 1;
                    if (AttributeFinal[204] < 0) {
                        AttributeFinal[204] = 0;
                    }
                    if (demage > 0) {
                        FighterSpecialDemageEvent(null, LogicBattleTool.SpecialDemageEventType.PARRY_PHYSICAL);
                    }
                }
            } else if (demageEvent.skill.SkillDemageType == LogicBattleTool.DemageType.MAGIC) {
                if (BattleInstance.RandomInstance.GetRandom100() < (AttributeFinal[206] * 100)) {
                    demage = (int)(demage + AttributeFinal[210]);
                    if (demage > 0) {
                        demage = 0;
                    }
                    demage = (int)(demage * (1 - AttributeFinal[208]));
                    AttributeFinal[204] -= 1;
                    if (AttributeFinal[204] < 0) {
                        AttributeFinal[204] = 0;
                    }
                    if (demage > 0) {
                        FighterSpecialDemageEvent(null, LogicBattleTool.SpecialDemageEventType.PARRY_MAGIC);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Queues onDemageSkill on a successful roll and aims it according to SkillTarget; with any
    /// other target mode the skill is only queued.
    /// </summary>
    private void TrigerSkillOnDamage(LogicBattleDemageManager.DemageEvent demageEvent) {
        //受伤回调
        if (onDemageSkillProbability > LogicBattleTool.Math.FightNumber.float0_0_1 && onDemageSkill != null && BattleInstance.RandomInstance.GetRandom100() < onDemageSkillProbability * 100) {
            AiController.AddSpecialSkill(onDemageSkill);
            if (SkillTarget == LogicBattleTool.ESpecalSkillTarget.Damager) {
                AiController.UseSpecialSkill(demageEvent.user);
            } else if (SkillTarget == LogicBattleTool.ESpecalSkillTarget.Self) {
                AiController.UseSpecialSkill(this);
            }
        }
    }

    /// <summary>
    /// Entry point for a skill hit: negative damage harms and positive damage heals. A non-zero hit
    /// first rolls to miss, and a miss ends everything, special events included. A zero-damage hit
    /// skips the miss roll and only runs the skill's special events. A harmful hit then passes
    /// through crit, parry, lifesteal, splash, rebound, links, refraction and the on-damage trigger
    /// in that order, and is applied unless SoulConnect already split it.
    /// </summary>
    public void AddDemage(int demage, LogicBattleDemageManager.DemageEvent demageEvent, LogicFighter user) {
        LogicSkill skill = demageEvent.skill;
        bool isMiss = true;
        if (demage != 0) {
            isMiss = IsMiss(demageEvent);
            if (isMiss) {
                return;
            }
        }
        // Special events run before the crit roll and before this fighter's damage lands, so their
        // buffs, moves or summons happen even if this hit then kills.
        SpecialEvent(demageEvent);
        if (demage == 0) {
            return;
        }

        // Heals can crit as well, since the crit roll does not check the sign.
        bool critical = IsCritical(demageEvent, ref demage);
        bool disperseDemage = false;
        if (demage < 0) {
            //招架
            Parry(demageEvent, critical, ref demage);
            //吸血
            SuckBlood(demageEvent, demage);
            //飞溅伤害
            SputteringDemage(demageEvent, critical, demage);
            //反弹
            ReboundDemage(demageEvent, critical, demage);
            //伤害链接
            DemageConnect(demageEvent, critical, demage);
            //灵魂链接
            disperseDemage = SoulConnect(demageEvent, critical, demage);
            //伤害抵挡
            RefractionDemage(demageEvent, critical, ref demage);
            //受伤回调
            TrigerSkillOnDamage(demageEvent);
        }
        //伤害分摊
        if (!disperseDemage) {
            AddDemageDirectly(demage, skill.SkillDemageType, user, (int)skill.Id, critical, LogicBattleTool.DemageShowType.SKILL);
        }

        // The AI reaction and the suffer event follow harm only. The suffer event is held back
        // while the AI is in its skill state.
        if (demage < 0) {
            AiController.OnDemage(skill, demage);
            if (OnFighterSuffer != null && !(AiController.curState is LogicFighterAIController.AIStateSkill)) {
                OnFighterSuffer();
            }
        }
    }

    public void OnFighterImm(LogicBattleTool.ImmShowType ShowType) {
        if (OnFighterDemageImm != null) {
            OnFighterDemageImm(ShowType);
        }
    }

    /// <summary>
    /// Applies damage with skill id 0, so a death caused through this overload reports id 0 to
    /// OnFighterDead.
    /// </summary>
    public void AddDemageDirectly(int demage, LogicBattleTool.DemageType type, LogicFighter attacker, bool critical, LogicBattleTool.DemageShowType showtype) {
        AddDemageDirectly(demage, type, attacker, 0, critical, showtype);
    }

    /// <summary>
    /// Commits damage or healing without miss, crit or the damage modifiers. State[4] makes the
    /// fighter ignore everything, and State[106] or State[107] block physical or magic harm with an
    /// immunity event. Harm is filtered by the buff controller, turned into energy for this fighter
    /// and credit for the attacker, then applied to Hp. Hp is capped at AttributeFinal[11] and can
    /// trigger death, HP drops and the HP-threshold skill.
    /// </summary>
    public void AddDemageDirectly(int demage, LogicBattleTool.DemageType type, LogicFighter attacker, int skill, bool critical, LogicBattleTool.DemageShowType showtype) {
        if (State[4]) {
            return;
        }

        if (demage < 0) {
            if (State[106] && type == LogicBattleTool.DemageType.PHYSICAL) {
                OnFighterImm(LogicBattleTool.ImmShowType.PHY);
                return;
            }
            else if (State[107] && type == LogicBattleTool.DemageType.MAGIC) {
                OnFighterImm(LogicBattleTool.ImmShowType.MAGIC);
                return;
            }
        }
        // HP fraction before the hit, used by the threshold checks below; it is taken before the
        // buffs change the damage.
        LogicBattleTool.Math.FightNumber oldhp = (LogicBattleTool.Math.FightNumber)Hp / AttributeFinal[11];
        if (demage < 0) {
            // The buffs can change the harm, and the value returned is the one applied to Hp and
            // reported.
            demage = BuffController.OnDemage(demage, type);
        }
        if (demage < 0 && !IsDead) {
            // Energy from harm follows the share of max HP lost: losing a tenth of
            // AttributeFinal[11] gives a tenth of FinalSkillEnergy times EnergeRate. demage is
            // negative here, so addenergy is negative and subtracting it raises Ep.
            int addenergy = (int)(demage / AttributeFinal[11] * (int)LogicBattle.BattleTool.FinalSkillEnergy * BattleInstance.EnergeRate);
            Ep -= addenergy;
            if (Ep > LogicBattle.BattleTool.MaxEnergy) {
                Ep = LogicBattle.BattleTool.MaxEnergy;
            }
            // The attacker's AttackDemage grows by the size of the hit, and a summoned attacker's
            // master is credited too.
            if (attacker != null) {
                attacker.AttackDemage -= demage;
                if (attacker.SummonMaster != null) {
                    attacker.SummonMaster.AttackDemage -= demage;
                    attacker.AttackDemage -= demage;
                }
            }

            FighterEnergyChange();
        }

        // A dead fighter's Hp is left untouched, though the threshold checks and the damage event
        // below still run.
        if (!IsDead) {
            Hp += demage;
            if ((LogicBattleTool.Math.FightNumber)Hp > AttributeFinal[11]) {
                Hp = (int)AttributeFinal[11];
            }
            else if (Hp <= 0) {
                if (State[6]) {//如果这个技能为致死性伤害
                    // While State[6] holds, any lethal hit leaves exactly 1 HP, however large it
                    // was.
                    Hp = 1;
                }else {
                    Dead(attacker, skill);
                }
            }
        }

        LogicBattleTool.Math.FightNumber newhp = (LogicBattleTool.Math.FightNumber)Hp / AttributeFinal[11];

        // An HP drop fires when the HP fraction goes from above its Hp to below it within one
        // call. Example: with threshold 0.5, going from 0.6 to 0.4 drops the item, but landing
        // exactly on 0.5, or a later hit starting from 0.5, does not. Walking the list backwards
        // lets RemoveAt run inside the loop.
        if (hpDropItems != null && hpDropItems.Count > 0) {
            for (int i = hpDropItems.Count - 1; i >= 0; i--) {
                if (oldhp - hpDropItems[i].Hp > 0 && newhp - hpDropItems[i].Hp < 0) {
                    LogicBattleTool.Math.Vector2 tempPos = Position;
                    // The spawn point comes from dropAtCenter; CENTER takes the sum of the two
                    // centre points times 5 * float0_1.
                    if (dropAtCenter == LogicBattleTool.EDropCenter.RIGHT_CENTER) {
                        tempPos = new LogicBattleTool.Math.Vector2(LogicBattleTool.BattleTool.Instance.RightCenter.x, LogicBattleTool.BattleTool.Instance.RightCenter.y);
                    } else if (dropAtCenter == LogicBattleTool.EDropCenter.LEFT_CENTER) {
                        tempPos = new LogicBattleTool.Math.Vector2(LogicBattleTool.BattleTool.Instance.LeftCenter.x, LogicBattleTool.BattleTool.Instance.LeftCenter.y);
                    } else if (dropAtCenter == LogicBattleTool.EDropCenter.CENTER) {
                        tempPos = new LogicBattleTool.Math.Vector2((LogicBattleTool.BattleTool.Instance.RightCenter.x + LogicBattleTool.BattleTool.Instance.LeftCenter.x) * 5 * LogicBattleTool.Math.FightNumber.float0_1, (LogicBattleTool.BattleTool.Instance.RightCenter.y + LogicBattleTool.BattleTool.Instance.LeftCenter.y) * 5 * LogicBattleTool.Math.FightNumber.float0_1);
                    }
                    BattleInstance.DropItem(hpDropItems[i].Item, tempPos);
                    hpDropItems.RemoveAt(i);
                }
            }
        }

        // Runs on every call, heals included. A heal cannot cross a threshold downward, so only
        // harm can queue the skill.
        TriggerHpChangeSkill(attacker, oldhp, newhp);
        if (OnFighterDemage != null) {
            OnFighterDemage(demage, critical, showtype);
        }
    }

    /// <summary>
    /// 触发达到某个阙值的时候自动释放技能
    /// </summary>
    private void TriggerHpChangeSkill(LogicFighter attacker, LogicBattleTool.Math.FightNumber oldhp, LogicBattleTool.Math.FightNumber newhp) {
        // Uses the same strict downward crossing as the HP drops, with onHpchangeSkillHp as the
        // fraction. It only queues the skill, and isOnHpchangeSkill stays set, so each later
        // crossing after healing queues it again.
        if (isOnHpchangeSkill && OnHpChangeSkill != null && oldhp - onHpchangeSkillHp > 0 && newhp - onHpchangeSkillHp < 0) {
            AiController.AddSpecialSkill(OnHpChangeSkill);
        }
    }

    /// <summary>
    /// 触发复活事件（优先度高）
    /// </summary>
    private bool TriggerRevivalEvent(int id) {
        // One-time reprieve for a fighter never revived before. Instead of dying, it becomes
        // unselectable and immune through State[4], is marked DeadState.Dead, and has its chance
        // zeroed. It then casts the revival skill and is reported dead with WAITREVIVAL. IsDead
        // stays false and Hp keeps whatever the killing blow left. Returning true makes Dead stop
        // there.
        if (onRevivalSkillProbability > LogicBattleTool.Math.FightNumber.float0_0_1 && onRevivalSpecialEventSkill != null && !IsRebirth && BattleInstance.RandomInstance.GetRandom100() < onRevivalSkillProbability * 100) {
            State[4] = true;
            RevivalState = LogicBattleTool.DeadState.Dead;
            onRevivalSkillProbability = 0;
            AiController.AddSpecialSkill(onRevivalSpecialEventSkill);
            AiController.UseSpecialSkill();
            AiController.SetFighterDead();
            if (OnFighterDead != null) {
                OnFighterDead(id, LogicBattleTool.DeadType.WAITREVIVAL);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// 死亡触发的事件
    /// </summary>
    private void TriggerDeadEvent(LogicFighter attacker, int id) {
        // Chooses at most one death skill. When OnBeKill is set, it decides alone: a killer from
        // this fighter's current side makes a SELFKILL with no skill, otherwise a roll may cast
        // OnBeKill. Only fighters without OnBeKill try the on-dead skill. A null attacker counts
        // as an enemy.
        bool friendkill = false;
        if (OnBeKillProbability > LogicBattleTool.Math.FightNumber.float0_0_1 && OnBeKill != null) {
            if (attacker != null && attacker.IsLeft == IsLeft) {
                friendkill = true;
            }else if (BattleInstance.RandomInstance.GetRandom100() < OnBeKillProbability * 100) {
                OnBeKillProbability = 0;
                AiController.AddSpecialSkill(OnBeKill);
                AiController.UseSpecialSkill();
            }
        }else if (onDeadSkillProbability > LogicBattleTool.Math.FightNumber.float0_0_1 && onDeadSpecialEventSkill != null && BattleInstance.RandomInstance.GetRandom100() < onDeadSkillProbability * 100) {
            onDeadSkillProbability = 0;
            AiController.AddSpecialSkill(onDeadSpecialEventSkill);
            AiController.UseSpecialSkill();
        }

        if (OnFighterDead != null) {
            // BEKILL covers every death that is not a same-side kill, including deaths with no
            // attacker.
            OnFighterDead(id, friendkill ? LogicBattleTool.DeadType.SELFKILL : LogicBattleTool.DeadType.BEKILL);
        }
    }

    /// <summary>
    /// 击杀后增加攻击者的能量
    /// </summary>
    private void KillEnemyAddEp(LogicFighter attacker) {
        // Summons, and fighters whose death energy type is not EP300, give no kill energy.
        if (attacker != null && SummonMaster == null && bekillEpType == LogicBattleTool.EBekillEnergyType.EP300) {
            // The killer gains KillEnergy, capped at MaxEnergy, then gets the energy and kill
            // events. No side check is made, so a same-side killer gains it too.
            attacker.Ep = attacker.Ep + LogicBattle.BattleTool.KillEnergy;
            if (attacker.Ep > LogicBattle.BattleTool.MaxEnergy) {
                attacker.Ep = LogicBattle.BattleTool.MaxEnergy;
            }
            if (attacker.OnFighterEnergyChange != null) {
                attacker.OnFighterEnergyChange();
            }
            if (attacker.OnFighterKill != null) {
                attacker.OnFighterKill();
            }
        }
    }

    /// <summary>
    /// 掉落物品
    /// </summary>
    private void DropItem() {
        // Dead runs the revival check before this, so no items spawn for a fighter held for
        // revival.
        if (deadDropItem != null && deadDropItem.Count > 0) {
            for (int i = 0; i < deadDropItem.Count; i++) {
                LogicBattleTool.Math.Vector2 tempPos = Position;
                if (dropAtCenter == LogicBattleTool.EDropCenter.RIGHT_CENTER) {
                    tempPos = new LogicBattleTool.Math.Vector2(LogicBattleTool.BattleTool.Instance.RightCenter.x, LogicBattleTool.BattleTool.Instance.RightCenter.y);
                } else if (dropAtCenter == LogicBattleTool.EDropCenter.LEFT_CENTER) {
                    tempPos = new LogicBattleTool.Math.Vector2(LogicBattleTool.BattleTool.Instance.LeftCenter.x, LogicBattleTool.BattleTool.Instance.LeftCenter.y);
                } else if (dropAtCenter == LogicBattleTool.EDropCenter.CENTER) {
                    tempPos = new LogicBattleTool.Math.Vector2((LogicBattleTool.BattleTool.Instance.RightCenter.x + LogicBattleTool.BattleTool.Instance.LeftCenter.x) * 5 * LogicBattleTool.Math.FightNumber.float0_1, (LogicBattleTool.BattleTool.Instance.RightCenter.y + LogicBattleTool.BattleTool.Instance.LeftCenter.y) * 5 * LogicBattleTool.Math.FightNumber.float0_1);
                }
                BattleInstance.DropItem(deadDropItem[i], tempPos);
            }
        }
    }

    /// <summary>
    /// The order matters. The revival check comes first and can stop the death entirely. Then Hp
    /// and Ep go to zero with an energy event, IsDead is set, the killer is paid, drops spawn, and
    /// the death skills and dead event fire. Last, the AI's CurChangeFighter, if any, replaces this
    /// fighter in the battle. Since IsDead is set before the death skills, this fighter's skill
    /// begin and end events stay silent from then on.
    /// </summary>
    public void Dead(LogicFighter attacker, int id) {

        if (TriggerRevivalEvent(id)) {//触发死亡复活事件
            return;
        }

        Hp = 0;
        Ep = 0;
        if (OnFighterEnergyChange != null) {
            OnFighterEnergyChange();
        }
        IsDead = true;

        KillEnemyAddEp(attacker);

        DropItem();

        TriggerDeadEvent(attacker, id);

        if (AiController.CurChangeFighter != null) {
            BattleInstance.ChangeFighter(this, AiController.CurChangeFighter);
        }
    }

    /// <summary>
    /// 添加buff
    /// </summary>
    /// <param name="id"></param>
    /// <param name="attacker"></param>
    /// <param name="level"></param>
    public void AddBuff(int id, LogicFighter attacker, int level) {
        // Loads the buff by id and level through BattleTool and hands it to the buff controller,
        // with attacker as its source.
        BuffController.AddBuff(LogicBattle.BattleTool.LoadBuff(id, level), attacker);
    }

    public void ChangeSkill(int skill1,int skill2) {
        AiController.ChangeSkill(skill1, skill2);
    }

    /// <summary>
    /// Both ChangeSkill overloads only forward to the AI controller; buffIndex defaults to
    /// int.MaxValue.
    /// </summary>
    public void ChangeSkill(int skill1, int skill2, int index, int buffIndex = int.MaxValue) {
        AiController.ChangeSkill(skill1,skill2,index, buffIndex);
    }

    /// <summary>
    /// 捕获替换模型
    /// </summary>
    /// <param name="model"></param>
    public void ChangeModel(int model) {
        // Each id is recorded once, and a repeat is ignored without raising the event. New ids go
        // on the end, so the list keeps the order of changes.
        if (changeModelIds.Contains(model)) {
            return;
        }
        changeModelIds.Add(model);
        if (OnFighterChangeModel != null) {
            OnFighterChangeModel(model);
        }
    }

    /// <summary>
    /// 恢复原始模型
    /// </summary>
    /// <param name="id"></param>
    public void RechangeModel(int id) {
        // Removing id raises the rechange event when the list becomes empty; if ids remain, the
        // latest one is passed to ChangeModel.
        if (changeModelIds.Count == 0) {
            return;
        }
        changeModelIds.Remove(id);
        if (changeModelIds.Count == 0) {
            if (OnFighterRechangeModel != null) {
                OnFighterRechangeModel();
            }
        }else {
            ChangeModel(changeModelIds[changeModelIds.Count - 1]);
        }
    }

    public void RechangeModel() {
        // Raises the rechange event when any model change is recorded, but keeps the list; ReInit
        // and CHANGE_ALLSKILL are what clear it.
        if (changeModelIds.Count == 0) {
            return;
        }
        if (OnFighterRechangeModel != null) {
            OnFighterRechangeModel();
        }
    }

    /// <summary>
    /// Drops the on-be-killed, on-dead, on-damage and HP-threshold skills with their chances, and
    /// resets the target mode to BySkillTarget. The revival and on-enemy-skill triggers are kept.
    /// </summary>
    public void RechangeSpecialSkill() {
        OnBeKill = null;
        OnBeKillProbability = 0;
        onDeadSpecialEventSkill = null;
        onDemageSkill = null;
        SkillTarget = LogicBattleTool.ESpecalSkillTarget.BySkillTarget;
        onDemageSkillProbability = 0; //重置技能发动概率
        onDeadSkillProbability = 0;
        isOnHpchangeSkill = false;
        OnHpChangeSkill = null;
        onHpchangeSkillHp = 0;
    }

    /// <summary>
    /// Changes one attribute of a skill the AI holds, saving the prior value in that skill's
    /// dicAttr so ReChangeSkillAttribute can restore it. A Flag above zero scales by 1 + Value;
    /// otherwise Value is added. Example: cooldown 10 with Value 0.2 becomes 12 when scaled, or
    /// 10.2 when added. A skill the AI cannot find is left alone.
    /// </summary>
    public void ChangeSkillAttribute(LogicBuffParaAbstract buffPara) {
        LogicSkillAttrPara skillAttrPara = buffPara as LogicSkillAttrPara;
        switch ((LogicBattleTool.SkillAttribte)skillAttrPara.AttrType) {
            case LogicBattleTool.SkillAttribte.COOLDOWN:
                LogicSkill cdskill = AiController.FindSkill(skillAttrPara.SkillId);
                if (cdskill == null) {
                    return;
                }
                cdskill.dicAttr[LogicBattleTool.SkillAttribte.COOLDOWN] = cdskill.CoolDown;
                if (skillAttrPara.Flag > 0) {
                    cdskill.CoolDown *= 1 + skillAttrPara.Value;
                }else {
                    cdskill.CoolDown += skillAttrPara.Value;
                }
                break;
            case LogicBattleTool.SkillAttribte.EP:
                LogicSkill epskill = AiController.FindSkill(skillAttrPara.SkillId);
                if (epskill == null) {
                    return;
                }
                epskill.dicAttr[LogicBattleTool.SkillAttribte.EP] = epskill.Ep;
                if (skillAttrPara.Flag > 0) {
                    // Ep and Level are truncated to int after the change: Ep 15 scaled by Value
                    // 0.5 gives 22.
                    epskill.Ep = (int)(epskill.Ep * (1 + skillAttrPara.Value));
                }else {
                    epskill.Ep = (int)(epskill.Ep + skillAttrPara.Value);
                }
                break;
            case LogicBattleTool.SkillAttribte.LEVEL:
                LogicSkill levelskill = AiController.FindSkill(skillAttrPara.SkillId);
                if (levelskill == null) {
                    return;
                }
                levelskill.dicAttr[LogicBattleTool.SkillAttribte.LEVEL] = levelskill.Level;
                if (skillAttrPara.Flag > 0) {
                    levelskill.Level = (int)(levelskill.Level * (1 + skillAttrPara.Value));
                }else {
                    levelskill.Level = (int)(levelskill.Level + skillAttrPara.Value);
                }
                break;
            case LogicBattleTool.SkillAttribte.SPECIALRATE:
                LogicSkill specialRateskill = AiController.FindSkill(skillAttrPara.SkillId);
                if (specialRateskill == null) {
                    return;
                }
                specialRateskill.dicAttr[LogicBattleTool.SkillAttribte.SPECIALRATE] = specialRateskill.SpecialEventProbability;
                if (skillAttrPara.Flag > 0) {
                    specialRateskill.SpecialEventProbability *= (1 + skillAttrPara.Value);
                }else {
                    specialRateskill.SpecialEventProbability += skillAttrPara.Value;
                }
                break;
        }
    }

    /// <summary>
    /// Restores the value that ChangeSkillAttribute saved in dicAttr for the same skill and
    /// attribute. It relies on that call having run first.
    /// </summary>
    public void ReChangeSkillAttribute(LogicBuffParaAbstract buffPara) {
        LogicSkillAttrPara skillAttrPara = buffPara as LogicSkillAttrPara;
        switch ((LogicBattleTool.SkillAttribte)skillAttrPara.AttrType) {
            case LogicBattleTool.SkillAttribte.COOLDOWN:
                LogicSkill cdskill = AiController.FindSkill(skillAttrPara.SkillId);
                if (cdskill == null) {
                    return;
                }
                cdskill.CoolDown = cdskill.dicAttr[LogicBattleTool.SkillAttribte.COOLDOWN];
                break;
            case LogicBattleTool.SkillAttribte.EP:
                LogicSkill epskill = AiController.FindSkill(skillAttrPara.SkillId);
                if (epskill == null) {
                    return;
                }
                epskill.Ep = (int)epskill.dicAttr[LogicBattleTool.SkillAttribte.EP];
                break;
            case LogicBattleTool.SkillAttribte.LEVEL:
                LogicSkill levelskill = AiController.FindSkill(skillAttrPara.SkillId);
                if (levelskill == null) {
                    return;
                }
                levelskill.Level = (int)levelskill.dicAttr[LogicBattleTool.SkillAttribte.LEVEL];
                break;
            case LogicBattleTool.SkillAttribte.SPECIALRATE:
                LogicSkill specialRateskill = AiController.FindSkill(skillAttrPara.SkillId);
                if (specialRateskill == null) {
                    return;
                }
                specialRateskill.SpecialEventProbability = specialRateskill.dicAttr[LogicBattleTool.SkillAttribte.SPECIALRATE];
                break;
        }
    }

    /// <summary>
    /// Registers a triggered skill, loading it by id and level. For ON_HPCHANGE, p is the HP
    /// fraction to cross. For the on-damage, on-dead, on-be-killed and revival types, p is a chance
    /// compared as roll &lt; p * 100, so 0.3 means rolls below 30, and values at or below
    /// float0_0_1 never fire. Registering again replaces the earlier skill of that type; Target is
    /// used only for ON_DEMAGE.
    /// </summary>
    public void AddSpecialSkillEvent(int id, LogicBattleTool.Math.FightNumber p, LogicBattleTool.SpecialSkillUseType type, int level, LogicBattleTool.ESpecalSkillTarget Target) {
        if (type == LogicBattleTool.SpecialSkillUseType.ON_DEMAGE) {
            onDemageSkill = LogicBattle.BattleTool.LoadSkill(id, level);
            onDemageSkillProbability = p;
            SkillTarget = Target;
        } else if (type == LogicBattleTool.SpecialSkillUseType.ON_HPCHANGE) {
            OnHpChangeSkill = LogicBattle.BattleTool.LoadSkill(id, level);
            isOnHpchangeSkill = true;
            onHpchangeSkillHp = p;
        } else if (type == LogicBattleTool.SpecialSkillUseType.ON_DEAD) {
            onDeadSpecialEventSkill = LogicBattle.BattleTool.LoadSkill(id, level);
            onDeadSkillProbability = p;
        } else if (type == LogicBattleTool.SpecialSkillUseType.ON_BEKILL) {
            OnBeKill = LogicBattle.BattleTool.LoadSkill(id, level);
            OnBeKillProbability = p;
        } else if (type == LogicBattleTool.SpecialSkillUseType.ON_REVIVAL) {
            onRevivalSpecialEventSkill = LogicBattle.BattleTool.LoadSkill(id, level);
            onRevivalSkillProbability = p;
        } else if (type == LogicBattleTool.SpecialSkillUseType.ON_ENEMYUSESKILL) {
            OnEnemyUseSkill = LogicBattle.BattleTool.LoadSkill(id, level);
            OnEnemyUseSkillProbability = p;
        }
    }

    /// <summary>
    /// Runs the special events attached to damage step demageEvent.index of the skill. One roll
    /// against SpecialEventProbability gates the whole step. Each event then applies only when its
    /// friend flag matches whether user and target share a born side. This target rolls a miss for
    /// each event, which can fail only against the other side.
    /// </summary>
    private void SpecialEvent(LogicBattleDemageManager.DemageEvent demageEvent) {
        if (demageEvent.index >= demageEvent.skill.SpecialEvent.Count) {
            return;
        }
        LogicSkill skill = demageEvent.skill;
        if (BattleInstance.RandomInstance.GetRandom100() < skill.SpecialEventProbability * 100) {
            for (int i = 0; i < skill.SpecialEvent[demageEvent.index].Count; i++) {
                
                LogicBattleTool.SkillSpecialEventType type = (LogicBattleTool.SkillSpecialEventType)skill.SpecialEvent[demageEvent.index][i];
                if (type == LogicBattleTool.SkillSpecialEventType.NONE || skill.SpecialEventIsFriend[demageEvent.index][i] != (demageEvent.user.IsBornLeft == IsBornLeft)) { //判断是否是此方的特效
                    continue;
                }
                if (IsMiss(demageEvent, true)) { //额外特效只有在不加目标自已的情况下可以免疫！ 加目标自己的时候不可免疫！
                    continue;
                }

                SingleSpecialEvent(demageEvent,type,skill.SpecialEventArgument[demageEvent.index][i]);
            }
        }
    }

    /// <summary>
    /// Applies one special event. strArgu is split on '|', and each case reads its own field
    /// layout. Fields are parsed on every call, so a malformed or short argument string throws.
    /// </summary>
    private void SingleSpecialEvent(LogicBattleDemageManager.DemageEvent demageEvent, LogicBattleTool.SkillSpecialEventType type, string strArgu) {
        string[] argus = strArgu.Split('|');
        LogicSkill skill = demageEvent.skill;
        switch (type) {
            case LogicBattleTool.SkillSpecialEventType.DEMAGE:
                //额外伤害
                System.Collections.Generic.List<LogicBattleTool.Math.FightNumber> listVar = new System.Collections.Generic.List<LogicBattleTool.Math.FightNumber>();
                // Layout: a formula id, then any number of FightNumber values. The result goes
                // through AddDemageDirectly, so it skips crit and the damage modifiers and shows
                // as SKILL damage.
                for (int j = 1; j < argus.Length; j++) {
                    listVar.Add(LogicBattleTool.Math.FightNumber.Parse(argus[j]));
                }
                int convertDemage = BattleInstance.DemageManager.DemageFormula(demageEvent.user, this, int.Parse(argus[0]), listVar, skill.Level + skill.CostEnergyLevel);
                AddDemageDirectly(convertDemage, skill.SkillDemageType, demageEvent.user, false, LogicBattleTool.DemageShowType.SKILL);
                break;
            case LogicBattleTool.SkillSpecialEventType.BUFF:
                    // Each field is a buff id. The level is skill.specialBuffLevel unless that is
                    // int.MaxValue, in which case skill.Level is used, plus CostEnergyLevel either
                    // way.
                    for (int j = 0; j < argus.Length; j++) {
                        int specialBuffLevel = skill.Level;
                        if (skill.specialBuffLevel != int.MaxValue) {
                            specialBuffLevel = skill.specialBuffLevel;
                        }
                        AddBuff(int.Parse(argus[j]),demageEvent.user, specialBuffLevel + (int)skill.CostEnergyLevel);
                    }
                break;
            case LogicBattleTool.SkillSpecialEventType.MOVE:
                // MOVE cases relocate the skill user, not this fighter. Teleport_Forward puts the
                // user one unit from this fighter on the user's side, and Teleport_Back puts it
                // one unit past this fighter.
                if (argus[0] == "Teleport_Forward") {
                    LogicBattleTool.Math.Vector2 dir = Position - demageEvent.user.Position;
                    demageEvent.user.Position = Position - dir.NormalizedVector();
                    demageEvent.user.LastPosition = demageEvent.user.Position;
                    if (OnFighterTeleport != null) {
                        OnFighterTeleport();
                    }
                } else if (argus[0] == "Teleport_Back") {
                    LogicBattleTool.Math.Vector2 dir = Position - demageEvent.user.Position;
                    demageEvent.user.Position = Position + dir.NormalizedVector();
                    demageEvent.user.LastPosition = demageEvent.user.Position;
                    if (OnFighterTeleport != null) {
                        OnFighterTeleport();
                    }
                }else if (argus[0] == "Body") {
                    // Body puts the user on the first target's spot. As with the other teleports,
                    // the teleport event is raised by this fighter, the receiver.
                    demageEvent.user.Position = demageEvent.targets[0].Position;
                    demageEvent.user.LastPosition = demageEvent.user.Position;
                    if (OnFighterTeleport != null) {
                        OnFighterTeleport();
                    }
                }else if (argus[0] == "Charge") {
                    // Charge, with fields speed and max, acts only if the user is farther than max
                    // from the first target. It starts a forced move to the point max units from
                    // that target on the user's side. Example: 10 units away with max 2 moves the
                    // user 8 units at the given speed.
                    LogicBattleTool.Math.Vector2 dir = demageEvent.user.Position - demageEvent.targets[0].Position;
                    LogicBattleTool.Math.FightNumber speed = LogicBattleTool.Math.FightNumber.Parse(argus[1]);
                    LogicBattleTool.Math.FightNumber max = LogicBattleTool.Math.FightNumber.Parse(argus[2]);
                    if (dir.SqrLength() - max * max > 0) {
                        demageEvent.user.movedTargetPos = demageEvent.targets[0].Position + dir.NormalizedVector() * max;
                        demageEvent.user.LastPosition = demageEvent.user.Position;
                        demageEvent.user.beMovedSpeed = speed;
                        demageEvent.user.IfBeMoved = true;
                    }
                } else if (argus[0] == "Back") {
                    // Back returns the user to SkillStartPosition over argus[1] times this
                    // fighter's ActionSpeed. The speed is distance over that time, so the trip
                    // takes that long whatever the distance.
                    LogicBattleTool.Math.Vector2 dir = demageEvent.user.Position - demageEvent.user.SkillStartPosition;
                    LogicBattleTool.Math.FightNumber time = LogicBattleTool.Math.FightNumber.Parse(argus[1])*ActionSpeed;
                    demageEvent.user.movedTargetPos = demageEvent.user.SkillStartPosition;
                    demageEvent.user.LastPosition = demageEvent.user.Position;
                    demageEvent.user.beMovedSpeed = dir.Length() / time;
                    demageEvent.user.IfBeMoved = true;
                }else if (argus[0] == "DistanceJump") {
                    // DistanceJump, with fields speed and distance, moves the user distance units
                    // toward the first target, which can carry it past the target.
                    LogicBattleTool.Math.Vector2 dir = demageEvent.targets[0].Position - demageEvent.user.Position;
                    LogicBattleTool.Math.FightNumber speed = LogicBattleTool.Math.FightNumber.Parse(argus[1]);
                    LogicBattleTool.Math.FightNumber distance = LogicBattleTool.Math.FightNumber.Parse(argus[2]);
                    demageEvent.user.movedTargetPos = demageEvent.user.Position + dir.NormalizedVector() * distance;
                    demageEvent.user.LastPosition = demageEvent.user.Position;
                    demageEvent.user.beMovedSpeed = speed;
                    demageEvent.user.IfBeMoved = true;
                }
                break;
            case LogicBattleTool.SkillSpecialEventType.BEMOVED:
                // BEMOVED moves this fighter unless State[105] is set; a missing key counts as not
                // set.
                if (!State.ContainsKey(105) || !State[105]) {
                    // Back knocks this fighter distance units directly away from the user. Only x
                    // is clamped, to 0..21, and the skill-end event is raised.
                    if (argus[0] == "Back") {
                        IfBeMoved = true;
                        LogicBattleTool.Math.Vector2 dir = Position - demageEvent.user.Position;
                        LogicBattleTool.Math.FightNumber speed = LogicBattleTool.Math.FightNumber.Parse(argus[1]);
                        LogicBattleTool.Math.FightNumber distance = LogicBattleTool.Math.FightNumber.Parse(argus[2]);
                        movedTargetPos = Position + dir.NormalizedVector() * distance;
                        if (movedTargetPos.x < 0) {
                            movedTargetPos.x = 0;
                        }
                        if (movedTargetPos.x > 21) {
                            movedTargetPos.x = 21;
                        }
                        LastPosition = Position;
                        beMovedSpeed = speed;
                        FighterSkillEnd();
                    } else if (argus[0] == "Hook") {
                        // Hook pulls this fighter to one unit from the user, on the side it is
                        // already on, at the given speed.
                        IfBeMoved = true;
                        LogicBattleTool.Math.Vector2 dir = Position - demageEvent.user.Position;
                        LogicBattleTool.Math.FightNumber speed = LogicBattleTool.Math.FightNumber.Parse(argus[1]);
                        movedTargetPos = demageEvent.user.Position + dir.NormalizedVector();
                        LastPosition = Position;
                        beMovedSpeed = speed;
                    }
                }
                break;
            case LogicBattleTool.SkillSpecialEventType.SOMMON:
                // Summon offsets are taken from this fighter's position. x is added for a
                // left-side user and subtracted for a right-side one, and y is always added. The
                // layout depends on the field count.
                LogicBattleTool.Math.Vector2  sommonPos = Position;
                if (demageEvent.user.IsLeft) {
                    sommonPos.x = sommonPos.x + LogicBattleTool.Math.FightNumber.Parse(argus[1]);
                }else {
                    sommonPos.x = sommonPos.x - LogicBattleTool.Math.FightNumber.Parse(argus[1]);
                }
                sommonPos.y = sommonPos.y + LogicBattleTool.Math.FightNumber.Parse(argus[2]);
                // With 3 fields (id, dx, dy), the summon uses skill level plus CostEnergyLevel.
                // With 4 fields, the fourth is a skill id. The summon then happens only if that id
                // matches the skill's first or second merged skill, which must have a positive
                // level and bReplace set, and it uses that merged skill's level.
                if (argus.Length == 3) {
                    BattleInstance.Sommon(int.Parse(argus[0]), demageEvent.user, skill.Level+(int)skill.CostEnergyLevel, sommonPos);
                }else if (argus.Length == 4) {
                    int skillid = int.Parse(argus[3]);
                    if (skill.skilldate.skillid1 == skillid && skill.skilldate.skillid1 > 0 && skill.skilldate.skilllevel1 > 0 && skill.skilldate.bReplace == true) {
                        BattleInstance.Sommon(int.Parse(argus[0]), demageEvent.user, skill.skilldate.skilllevel1, sommonPos);
                    }else if (skill.skilldate.skillid2 == skillid && skill.skilldate.skillid2 > 0 && skill.skilldate.skilllevel2 > 0 && skill.skilldate.bReplace == true) {
                        BattleInstance.Sommon(int.Parse(argus[0]), demageEvent.user, skill.skilldate.skilllevel2, sommonPos);
                    }
                }else if (argus.Length == 16 || argus.Length == 8) {
                    int mRandomSkillIndex = BattleInstance.RandomInstance.GetRandom100() / (100 / (argus.Length / 4));
                    int mRandomSkillId = int.Parse(argus[mRandomSkillIndex * 4 + 3]);
                    sommonPos = Position;
                    if (demageEvent.user.IsLeft) {
                        sommonPos.x = sommonPos.x + LogicBattleTool.Math.FightNumber.Parse(argus[mRandomSkillIndex * 4 + 1]);
                    }else {
                        sommonPos.x = sommonPos.x - LogicBattleTool.Math.FightNumber.Parse(argus[mRandomSkillIndex * 4 + 1]);
                    }
                    sommonPos.y = sommonPos.y + LogicBattleTool.Math.FightNumber.Parse(argus[mRandomSkillIndex * 4 + 2]);
                    if (skill.skilldate.skillid1 == mRandomSkillId && skill.skilldate.skillid1 > 0 && skill.skilldate.skilllevel1 > 0 && skill.skilldate.bReplace == true) {
                        BattleInstance.Sommon(int.Parse(argus[mRandomSkillIndex * 4]), demageEvent.user, skill.skilldate.skilllevel1, sommonPos);
                    }else if (skill.skilldate.skillid2 == mRandomSkillId && skill.skilldate.skillid2 > 0 && skill.skilldate.skilllevel2 > 0 && skill.skilldate.bReplace == true) {
                        BattleInstance.Sommon(int.Parse(argus[mRandomSkillIndex * 4]), demageEvent.user, skill.skilldate.skilllevel2, sommonPos);
                    }else {
                        BattleInstance.Sommon(int.Parse(argus[mRandomSkillIndex * 4]), demageEvent.user, skill.Level + (int)skill.CostEnergyLevel, sommonPos);
                    }
                }                
                break;
            case LogicBattleTool.SkillSpecialEventType.COPY:
                // COPY is left to the battle, which is given this fighter and the user.
                BattleInstance.Copy(this, demageEvent.user);
                break;
            case LogicBattleTool.SkillSpecialEventType.REFRESH_CD:
                // Each field is a skill id whose cooldown the AI refreshes.
                for (int i = 0; i < argus.Length; i++) {
                    AiController.RefreshSkillCd(int.Parse(argus[i]));
                }
                break;
            case LogicBattleTool.SkillSpecialEventType.DISPERSE:
                // Fields: One or All, then whether the second field equals "Friend", and for One a
                // third number that is passed on.
                if (argus[0] == "One") {
                    BuffController.DisperseBuffOne(argus[1] == "Friend", int.Parse(argus[2]));
                } else if (argus[0] == "All") {
                    BuffController.DisperseBuffAll(argus[1] == "Friend");
                }
                break;
            case LogicBattleTool.SkillSpecialEventType.DEMAGE_CONNECT:
                // Every target gets a fresh damage-link list holding all targets, itself included.
                // The link events are then raised from the first target to each of the others.
                for (int i = 0; i < demageEvent.targets.Count; i++) {
                    if (demageEvent.targets[i] != null) {
                        demageEvent.targets[i].demageConnectList.Clear();
                        for (int j = 0; j < demageEvent.targets.Count; j++) {
                            demageEvent.targets[i].demageConnectList.Add(demageEvent.targets[j]);
                        }
                    }
                }
                if (demageEvent.targets.Count > 0 && demageEvent.targets[0] != null) {
                    for (int i = 1; i < demageEvent.targets.Count; i++) {
                        if (demageEvent.targets[i] != null) {
                            demageEvent.targets[0].FighterSpecialDemageEvent(demageEvent.targets[i], LogicBattleTool.SpecialDemageEventType.DEMAGE_CONNECT);
                        }
                    }
                }
                break;
            case LogicBattleTool.SkillSpecialEventType.SOUL_CONNECT:
                // Soul links get the same setup, and their events run as a chain along the first
                // target's list.
                for (int i = 0; i < demageEvent.targets.Count; i++) {
                    if (demageEvent.targets[i] != null) {
                        demageEvent.targets[i].soulConnectList.Clear();
                        for (int j = 0; j < demageEvent.targets.Count; j++) {
                            demageEvent.targets[i].soulConnectList.Add(demageEvent.targets[j]);
                        }
                    }
                }
                for (int i = 0; i < demageEvent.targets[0].soulConnectList.Count; i++) {
                    if (demageEvent.targets[0].soulConnectList[i] != null) {
                        if (i < demageEvent.targets[0].soulConnectList.Count - 1) {
                            demageEvent.targets[0].soulConnectList[i].FighterSpecialDemageEvent(demageEvent.targets[0].soulConnectList[i + 1], LogicBattleTool.SpecialDemageEventType.SOUL_CONNECT);
                        }
                    }
                }
                break;
            case LogicBattleTool.SkillSpecialEventType.SUCK_ENERGY:
                // The amount is argus[0] times (skill level plus CostEnergyLevel) plus argus[1],
                // capped at this fighter's Ep and moved to the user, whose Ep is capped at
                // MaxEnergy. Example: 2 * 5 + 10 = 20, but with only 15 Ep here, 15 moves.
                int addenergy = (int)(LogicBattleTool.Math.FightNumber.Parse(argus[0]) * (skill.Level+(int)skill.CostEnergyLevel) + LogicBattleTool.Math.FightNumber.Parse(argus[1]));
                if (addenergy > Ep) {
                    addenergy = Ep;
                }
                Ep -= addenergy;
                demageEvent.user.Ep += addenergy;
                if (demageEvent.user.Ep > LogicBattle.BattleTool.MaxEnergy) {
                    demageEvent.user.Ep = LogicBattle.BattleTool.MaxEnergy;
                }
                demageEvent.user.FighterEnergyChange();
                FighterEnergyChange();
                break;
            case LogicBattleTool.SkillSpecialEventType.ENERGY:
                // Adds energy to this fighter with no MaxEnergy cap. The value event carries the
                // amount, which is negative if the fields make it so.
                int addenergy1 = int.Parse(argus[0]) * (skill.Level + (int)skill.CostEnergyLevel) + int.Parse(argus[1]);
                Ep += addenergy1;
                FighterEnergyChangeValue(addenergy1);
                break;
            case LogicBattleTool.SkillSpecialEventType.REBOUND_SHOOT:
                for (int i = 0; i < demageEvent.targets.Count; i++) {
                    // For each target the damage manager receives fields 0-8 in order, with field
                    // 1 split on '~' and field 7 cast to an event type. An optional field 9 gives
                    // an offset that defaults to 0.
                    int attackteroffset = argus.Length > 9 ? int.Parse(argus[9]) : 0;
                    BattleInstance.DemageManager.ReboundShootDemage(byte.Parse(argus[0]), LogicBattle.BattleTool.StringToConvert(argus[1], '~'), demageEvent.user, demageEvent.targets[i], byte.Parse(argus[2]), LogicBattleTool.Math.FightNumber.Parse(argus[3]), LogicBattleTool.Math.FightNumber.Parse(argus[4]),
                        LogicBattleTool.Math.FightNumber.Parse(argus[5]), LogicBattleTool.Math.FightNumber.Parse(argus[6]), (LogicBattleTool.SkillSpecialEventType)(byte.Parse(argus[7])), argus[8], demageEvent.skill.SkillDemageType, skill.Level + (int)skill.CostEnergyLevel, attackteroffset);
                }
                break;
            case LogicBattleTool.SkillSpecialEventType.CHANGE_ALLSKILL:
                // Stops the current skill. With more than one field, it replaces the final skill,
                // the normal attack and the other skills from id and level pairs, in that order. A
                // new AI controller is then built, every buff is removed, and model changes are
                // cleared without the rechange event.
                AiController.StopSkill(LogicBattleTool.BuffStateType.NORMAL_MIN);
                if (argus.Length>1) {
                    LogicBattleTool.SkillDate skilldate = new LogicBattleTool.SkillDate();
                    skilldate.battleSkillId = int.Parse(argus[0]);
                    skilldate.skillLevel = int.Parse(argus[1]);
                    FinalSkill = skilldate;
                    skilldate = new LogicBattleTool.SkillDate();
                    skilldate.battleSkillId = int.Parse(argus[2]);
                    skilldate.skillLevel = int.Parse(argus[3]);
                    NormalAttack = skilldate;
                    OtherSkills.Clear();
                    for (int i = 4; i < argus.Length; i += 2) {
                        skilldate = new LogicBattleTool.SkillDate();
                        skilldate.battleSkillId = int.Parse(argus[i]);
                        skilldate.skillLevel = int.Parse(argus[i + 1]);
                        OtherSkills.Add(skilldate);
                    }
                }
                AiController = new LogicFighterAIController(this, false);
                BuffController.RemoveAllBuff();
                changeModelIds.Clear();
                break;
            case LogicBattleTool.SkillSpecialEventType.REVIVAL:
                // Completes pending revivals on every target; targets not waiting for revival are
                // unaffected.
                for (int i = 0; i < demageEvent.targets.Count; i++) {
                    demageEvent.targets[i].OnRevival();
                }
                break;
        }
    }

    /// <summary>
    /// A smaller set of special events with its own level and a '~'-separated argument, covering
    /// only BUFF, SUCK_ENERGY and ENERGY; other types do nothing. The maths match
    /// SingleSpecialEvent, with level in place of skill level plus CostEnergyLevel, and buffs take
    /// level directly.
    /// </summary>
    public void SecondSpecialEvent(LogicFighter attacker, LogicBattleTool.SkillSpecialEventType type, string argu, int level) {
        string[] argus = argu.Split('~');
        switch (type) {
            case LogicBattleTool.SkillSpecialEventType.BUFF:
                for (int j = 0; j < argus.Length; j++) {
                    AddBuff(int.Parse(argus[j]), attacker, level);
                }
                break;
            case LogicBattleTool.SkillSpecialEventType.SUCK_ENERGY:
                int addenergy = (int)(LogicBattleTool.Math.FightNumber.Parse(argus[0]) * level + LogicBattleTool.Math.FightNumber.Parse(argus[1]));
                if (addenergy > Ep) {
                    addenergy = Ep;
                }
                Ep -= addenergy;
                attacker.Ep += addenergy;
                if (attacker.Ep > LogicBattle.BattleTool.MaxEnergy) {
                    attacker.Ep = LogicBattle.BattleTool.MaxEnergy;
                }
                attacker.FighterEnergyChange();
                FighterEnergyChange();
                break;
            case LogicBattleTool.SkillSpecialEventType.ENERGY:
                int addenergy1 = int.Parse(argus[0]) * level + int.Parse(argus[1]);
                Ep += addenergy1;
                FighterEnergyChangeValue(addenergy1);
                break;
        }
    }

    /// <summary>
    /// The skill begin and end events are suppressed once IsDead is set.
    /// </summary>
    public void FighterSkillBegin(LogicSkill skill) {
        if (OnFighterSkillBegin != null && !IsDead) {
            OnFighterSkillBegin(skill);
        }
    }

    public void FighterSkillEnd() {
        if (OnFighterSkillEnd != null && !IsDead) {
            OnFighterSkillEnd();
        }
    }

    public void FighterBuff(LogicBuff buff, bool isbegin) {
        if (OnFighterBuff != null) {
            OnFighterBuff(buff, isbegin);
        }
    }

    public void FighterSkillMap(LogicBattleTool.Math.Vector2 pos, LogicBattleTool.Math.Vector2 forward, LogicSkill skill) {
        if (OnFighterSkillMap != null) {
            OnFighterSkillMap(pos, forward, skill);
        }
    }

    public void FighterAoeHit(LogicSkill skill, LogicFighter attacker) {
        if (OnFighterSkillAoeHit != null) {
            OnFighterSkillAoeHit(skill, attacker);
        }
    }

    public void FighterEnergyChange() {
        if (OnFighterEnergyChange != null) {
            OnFighterEnergyChange();
        }
    }

    public void FighterEnergyChangeValue(int Energy) {
        if (OnFighterEnergyChangeValue != null) {
            OnFighterEnergyChangeValue(Energy);
        }
    }

    /// <summary>
    /// Raised on the fighter where a link or effect starts, with target as the other end, or null
    /// when there is none.
    /// </summary>
    public void FighterSpecialDemageEvent(LogicFighter target, LogicBattleTool.SpecialDemageEventType type) {
        if (OnFighterSpecialDemageEvent != null) {
            OnFighterSpecialDemageEvent(target, type);
        }
    }

    public void FighterReboundShoot(LogicFighter target, int id) {
        if (OnFighterReboundShoot != null) {
            OnFighterReboundShoot(target, id);
        }
    }

    public void FighterIndexChange() {
        if (OnFighterIndexChange != null) {
            OnFighterIndexChange();
        }
    }

    public void FighterSuckDamage(string strKey) {
        if (OnFighterSuckDamage != null) {
            OnFighterSuckDamage(strKey);
        }
    }

    /// <summary>
    /// One-line debug text. camp shows the born side, not IsLeft, and ActionTime and bodyRadius are
    /// printed as float.
    /// </summary>
    public string GetLog() {
        return string.Format("[camp:{0},index:{1},hp:{2},ep:{3},action time:{4} Level:{5} Pos:{6} bodyRadius:{7}]", IsBornLeft ? "left" : "right", Index, Hp, Ep, (float)ActionTime, Level, Position.GetLog(), (float)bodyRadius);
    }

}

/// <summary>
/// Event signatures for LogicFighter; each parameter list matches what the fighter passes when it
/// raises the event.
/// </summary>
public delegate void FighterSkillBeginDelegate(LogicSkill skill);

public delegate void FighterSkillEndDelegate();

public delegate void FighterSkillMapDelegate(LogicBattleTool.Math.Vector2 pos, LogicBattleTool.Math.Vector2 forward, LogicSkill skill);

public delegate void FighterSkillAoeHit(LogicSkill skill, LogicFighter attacker);

public delegate void FighterBuffDelegate(LogicBuff buff, bool isbegin);

/// <summary>
/// demage is signed: negative for harm and positive for healing, as sent by heals and OnBattleEnd.
/// </summary>
public delegate void FighterDemageDelegate(int demage, bool critical, LogicBattleTool.DemageShowType ShowType);

public delegate void FighterDemageImmDelegate(LogicBattleTool.ImmShowType ShowType);

public delegate void FighterMissDelegate();

/// <summary>
/// id is the skill id given to Dead; it is 0 for deaths through the five-argument damage overload
/// or OnBattleEnd.
/// </summary>
public delegate void FighterDeadDelegate(int id, LogicBattleTool.DeadType dader);

public delegate void FighterSufferDelegate();

public delegate void FighterEnergyChangeDelegate();

public delegate void FighterEnergyChangeValueDelegate(int Energy);

public delegate void FighterKillDelegate();

public delegate void FighterTeleportDelegate();

public delegate void FighterSpecialDemageDelegate(LogicFighter target, LogicBattleTool.SpecialDemageEventType type);

public delegate void FighterReboundShootDelegate(LogicFighter target, int id);

public delegate void FighterChangeModel(int model);

public delegate void FighterIndexChangeDelegate();

public delegate void FighterReChangeModel();

public delegate void WaiterEnergyChangeDelegate();

public delegate void FighterSuckDemageDelegate(string strKey);
