/*
 * Runs one fixed-step battle between a left and a right team. Fighters are registered through
 * AddFighter, AddWaitFighter or the summon paths. The host then calls Update once per frame: it
 * rebuilds the selectable lists, advances the clocks, ticks every fighter, fires queued and
 * scheduled item uses, runs the damage manager and writes the outcome into the ref result. A time
 * stop freezes the whole opposing team, plus every fighter on the stopping side whose bit is not
 * set in a mask. The FindTarget overloads pick targets by stand row, distance, HP ratio or
 * attribute, and ChangeFighterBegin and ChangeFighter swap a left fighter with one on the bench,
 * with the events keeping the host informed.
 */
using System.Collections.Generic;

using LogicBattleTool.Math;
using LogicBattleTool;

/// <summary>
/// Raised by TimeStop with the stop length and both bit masks; a set bit n means the fighter on
/// that side whose Index is n (mod 32) keeps acting during the stop.
/// </summary>
public delegate void BattleTimeStopDelegate(float time,int lefttimeindex,int righttimeindex);
/// <summary>
/// Raised after Sommon or Copy adds a fighter; the id is the monster id given to Sommon, or 0 for a
/// copy.
/// </summary>
public delegate void BattleFighterAddDelegate(LogicFighter fighter,int id);
public delegate void BattleUseBossSkillDelegate(float time);
public delegate void BattleUseItemSkillDelegate(LogicSkill skill);
public delegate void BattleUseItemQuickDelegate(int id);
/// <summary>
/// Raised by Update with the clicked player slot index and 0, whether or not that slot held an
/// item.
/// </summary>
public delegate void BattleItemIconChangeDelegate(int index,int id);
/// <summary>
/// The first argument is 1 or 2 when a drop went into Item1 or Item2, and 0 when it was used at
/// once; index is the drop's position in the drop list.
/// </summary>
public delegate void BattleDropItemChangeDelegate(int itemindex,int index,int id);
public delegate void BattleDropItemDelegate(int id,Vector2 pos);

/// <summary>
/// Raised by ChangeFighter with the incoming fighter's new battle slot and the outgoing fighter's
/// new bench slot.
/// </summary>
public delegate void BattleChangeFighterDelegate(int index,int waitindex);
/// <summary>
/// Raised by ChangeFighterBegin with the requested slots and whether the swap was started.
/// </summary>
public delegate void BattleChangeFighterBeginDelegate(int index,int waitindex, bool result);
public class LogicBattle
{
    /// <summary>
    /// Static, so every battle shares one tool and each constructor call replaces it; positions,
    /// frame time, items, skills and monsters are all read from it.
    /// </summary>
    public static BattleToolBase BattleTool;
    public BattleType BattleType { get; private set; }
    public LogicBattleDemageManager DemageManager;
    /// <summary>
    /// Every fighter on each side, dead ones and summons included; a fighter's Index is its
    /// position in its own list.
    /// </summary>
    public List<LogicFighter> LeftFighters = new List<LogicFighter>();
    public List<LogicFighter> RightFighters = new List<LogicFighter>();

    /// <summary>
    /// Bench of left-side fighters that can be swapped in; only the left side has one.
    /// </summary>
    public List<LogicFighter> LeftWaitFighters = new List<LogicFighter>();

    /// <summary>
    /// Rebuilt at the start of each Update from fighters whose CanSelect is true; the short
    /// FindTarget overloads search these, so they reflect the state at frame start.
    /// </summary>
    public List<LogicFighter> LeftActiveFighters = new List<LogicFighter>();
    public List<LogicFighter> RightActiveFighters = new List<LogicFighter>();
    public Random RandomInstance;
    public bool IsAutoBattle { get; private set; }
    /// <summary>
    /// Time stops advancing while a time stop is active and TrueTime never does; battle end is
    /// judged on TrueTime, the right-side item schedule on Time.
    /// </summary>
    public FightNumber Time { get; private set; }
    public FightNumber TrueTime { get; private set; }

    public bool IsTimeStop { get; private set; }
    public bool IsLeftTimeStop { get; private set; }
    /// <summary>
    /// Set by UseFighterFinalSkill and reset to 0 at the end of each Update, so a value set between
    /// frames is seen by one Update only.
    /// </summary>
    public int PlayerInput;
    public ushort FrameCount { get; private set; }
    /// <summary>
    /// Queued click indexes, -1 meaning none, consumed by the next Update; IsUseItem lets only one
    /// item or drop click through per frame.
    /// </summary>
    private int PlayerUseItem= -1;
    private int PlayerUseDropItem= -1;
    private bool IsUseItem=false;

    /// <summary>
    /// Remaining stop duration, reduced by the frame time on each Update while IsTimeStop holds.
    /// </summary>
    private FightNumber timeStopLength;

    /// <summary>
    /// Bit masks of fighters on each side allowed to keep acting during a stop; TimeStop adds bits
    /// with OR and Update clears both only when the stop runs out.
    /// </summary>
    private int leftStopIndex;
    private int rightStopIndex;

    /// <summary>
    /// The player's two slots; Update uses and empties a clicked slot, and UseDropItem fills an
    /// empty one.
    /// </summary>
    public LogicItem Item1;
    public LogicItem Item2;
    public LogicItem RightItem1;
    public LogicItem RightItem2;
    /// <summary>
    /// Flags for the two scheduled right-side uses: the first fires at Time 0 for items of type 2
    /// or 3, the second at Time 30 for type 1.
    /// </summary>
    private bool UseRightItem1;
    private bool UseRightItem2;
    /// <summary>
    /// Source of the damage events for item skills of both sides; created by SetItem, and it must
    /// exist before the first Update, which calls it every frame.
    /// </summary>
    public LogicFighter ItemSkillUser;
    /// <summary>
    /// Set in Update to the last fighter found with IsStickSummoner, the right side being scanned
    /// after the left, or null if there is none.
    /// </summary>
    public LogicFighter StickSummoner;
  
    /// <summary>
    /// Dropped items by pick-up index; used entries are set to null instead of removed so the other
    /// indexes stay valid.
    /// </summary>
    private List<LogicItem> DropItems = new List<LogicItem>();
    public FightNumber battleTime { get; set; }
    /// <summary>
    /// Multiplier picked per battle type in the constructor; it stays 1 for types without a
    /// dedicated ratio.
    /// </summary>
    public FightNumber EnergeRate { get; set; }

    #region event
    public event BattleTimeStopDelegate OnTimeStop;

    public event BattleFighterAddDelegate OnFighterAdd;

    public event BattleUseBossSkillDelegate OnUseBossSkill;

    public event BattleUseItemSkillDelegate OnUseItemSkill;

    public event BattleItemIconChangeDelegate OnItemIconChange;

    public event BattleDropItemChangeDelegate OnDropItemChange;

    public event BattleDropItemDelegate OnDropBattleItem;

    public event BattleChangeFighterDelegate OnChangeFighter;

    public event BattleChangeFighterBeginDelegate OnChangeFighterBegin;

    public event BattleUseItemQuickDelegate OnUseItemQuick;
    #endregion

    
    /// <summary>
    /// Overrides the length set from GetFightTime; Update ends the battle once TrueTime exceeds it.
    /// </summary>
    public void ResetFightTime(FightNumber time)
    {
        this.battleTime=time;
    }
    
    /// <summary>
    /// Battle length by type: 150 for DUNGEON, VIRTURL and BOSS, 90 for every other type, unlisted
    /// ones included.
    /// </summary>
    public static FightNumber GetFightTime(BattleType type)
    {
        switch (type)
        {
            case BattleType.DUNGEON: return (FightNumber)150;
            case BattleType.VIRTURL: return (FightNumber)150;
            case BattleType.BOSS: return (FightNumber)150;
            case BattleType.NORMAL: return (FightNumber)90;
            case BattleType.PVP: return (FightNumber)90;
            case BattleType.EliteFuben: return (FightNumber)90;
            case BattleType.PLUNDER: return (FightNumber)90;
            case BattleType.AllianceNormal: return (FightNumber)90;
            case BattleType.AllianceBoss: return (FightNumber)90;
            case BattleType.AllianceWorld: return (FightNumber)90;
            default: return (FightNumber)90;
        }
      
    }
    //特殊的战斗是否结束
    private bool mSpecialBattleEnd = false;

    /// <summary>
    /// Once set to true, every later Update reports WIN, overriding TIMEEND, LOSE and NONE, until
    /// it is set back to false.
    /// </summary>
    public void SetSpecialBattleState(bool isEnd)
    {
        this.mSpecialBattleEnd = isEnd;
    }

    public LogicBattle(BattleType type, Random random, BattleToolBase tool)
    {
        // The shared tool is set first because the energy ratios below read from it.
        BattleTool = tool;

        DemageManager = new LogicBattleDemageManager(this);

        this.RandomInstance = random;
        this.BattleType = type;
		this.battleTime = GetFightTime(BattleType);
        IsAutoBattle = false;

        // Starts at 1; NORMAL, EliteFuben, PVP, DUNGEON, VIRTURL and PLUNDER replace it with a
        // ratio from the tool, and all other types keep 1.
        this.EnergeRate = (FightNumber)1;
        if (this.BattleType == BattleType.NORMAL||this.BattleType == BattleType.EliteFuben)
        {
            this.EnergeRate = BattleTool.SkillEnergyRatioPve;
        }
        else if (this.BattleType == BattleType.PVP)
        {
            this.EnergeRate = BattleTool.SkillEnergyRatioPvp;
        }
        else if (this.BattleType == BattleType.DUNGEON)
        {
            this.EnergeRate = BattleTool.SkillEnergyRatioDungeons;
        }
        else if (this.BattleType == BattleType.VIRTURL)
        {
            // VIRTURL reads the tool's damage energy ratio, while the other branches read skill
            // energy ratios.
            this.EnergeRate = BattleTool.DemageEnergyRatioVirtual;
        }
		else if (this.BattleType == BattleType.PLUNDER)
		{
			this.EnergeRate = BattleTool.SkillEnergyRatioPlunder;
		}
       
    }
    

    public void AddFighter(LogicFighter fighter, bool isleft, AddFighterType type)
	{
		// Uses stand table 0, the default placement.
		this.AddFighter(fighter,isleft,type,(ushort)0);
	}
	/// <summary>
	/// 增加一个战斗单位
	/// </summary>
	/// <param name="fighter">Fighter.</param>
	/// <param name="isleft">If set to <c>true</c> isleft.</param>
	/// <param name="type">Type.</param>
	/// <param name="standPositionType">0是默认的，1是第二个站位系统</param>
	public void AddFighter(LogicFighter fighter, bool isleft, AddFighterType type,ushort standPositionType)
    {
        // The fighter is appended to its side's list and its new Index selects the stand position.
        // The left side has tables 0 to 3 and the right side 0 to 5; any other value leaves
        // Position as it was. Example: the third left fighter gets Index 2 and, with type 0, the
        // position LeftPostion[2].
        fighter.IsBornLeft = isleft;
        
        if (fighter.IsBornLeft)
        {
            LeftFighters.Add(fighter);
            fighter.Index = LeftFighters.Count - 1;
			if (standPositionType == 0) {
				fighter.Position =  BattleTool.LeftPostion [fighter.Index];			
			} else if (standPositionType == 1) {
				fighter.Position =  BattleTool.LeftPostion1 [fighter.Index];		
			} else if (standPositionType == 2) {
				fighter.Position =  BattleTool.LeftPostion2 [fighter.Index];	
			} else if (standPositionType == 3) {
				fighter.Position =  BattleTool.LeftPostion3 [fighter.Index];	
			}
        }
        else
        {
            RightFighters.Add(fighter);
            fighter.Index = RightFighters.Count - 1;
			if (standPositionType == 0) {
				fighter.Position = BattleTool.RightPostion [fighter.Index];			
			} else if (standPositionType == 1) {
				fighter.Position = BattleTool.RightPostionBoss1 [fighter.Index];		
			} else if (standPositionType == 2) {
				fighter.Position = BattleTool.RightPostionBoss2 [fighter.Index];	
			} else if (standPositionType == 3) {
				fighter.Position = BattleTool.RightPostionBoss3 [fighter.Index];	
			} else if (standPositionType == 4) {
				fighter.Position = BattleTool.RightPostionBoss4 [fighter.Index];	
			} else if (standPositionType == 5) {
				fighter.Position = BattleTool.RightPostionBoss5 [fighter.Index];	
			}
        }
        // LastPosition is set to the chosen stand position as well, so both start equal.
        fighter.LastPosition = fighter.Position;

        fighter.BattleInstance = this;
        // OrgIndex keeps the starting slot; ChangeFighter later changes Index but leaves OrgIndex
        // alone.
        fighter.OrgIndex = fighter.Index;
        // FIRST runs Init and REINIT runs ReInit(false, false). REINIT_HPEP runs Init only for a
        // fighter with no AI controller yet and ReInit(true, false) otherwise. Any other type runs
        // neither.
        if (type == AddFighterType.FIRST)
        {
            fighter.Init();
        }
        else if (type == AddFighterType.REINIT)
        {
            fighter.ReInit(false, false);
        }
        else if (type == AddFighterType.REINIT_HPEP)
        {
            if (fighter.AiController == null)
            {
                fighter.Init();
            }
            else
            {
                fighter.ReInit(true, false);
            }
        }
    }

    public void AddWaitFighter(LogicFighter fighter, AddFighterType type)
    {
        // Puts the fighter at the end of the bench, on the left side, at the origin;
        // initialisation follows the same three cases as AddFighter.
        this.LeftWaitFighters.Add(fighter);
        fighter.IsBornLeft = true;
        fighter.Index = this.LeftWaitFighters.Count - 1;

        // OrgIndex is the bench Index plus 10; for example bench slot 1 gets OrgIndex 11.
        fighter.OrgIndex = fighter.Index + 10;
        fighter.Position = new Vector2((FightNumber)0, (FightNumber)0);
        fighter.LastPosition = fighter.Position;

        fighter.BattleInstance = this;

        if(type == AddFighterType.FIRST)
        {
            fighter.Init();
        }
        else if (type == AddFighterType.REINIT)
        {
            fighter.ReInit(false, false);
        }
        else if (type == AddFighterType.REINIT_HPEP)
        {
            if (fighter.AiController == null)
            {
                fighter.Init();
            }
            else
            {
                fighter.ReInit(true, false);
            }
        }
    }

    public void SetItem(int item1, int item2)
    {
        // Loads both player slots by id and creates the item skill user. Call this before
        // SetRightItem, which edits that user, and before the first Update.
        this.Item1 = LogicBattle.BattleTool.LoadBattleItem(item1);
        this.Item2 = LogicBattle.BattleTool.LoadBattleItem(item2);
        this.ItemSkillUser = new LogicFighter(this);
    }

    public void SetRightItem(int item1, int item2)
    {
        // Loads the right-side items and re-arms both scheduled uses. If either item loaded, the
        // shared item user is moved to the right side, which takes effect only if SetItem has
        // already created it.
        this.RightItem1 = LogicBattle.BattleTool.LoadBattleItem(item1);
        this.RightItem2 = LogicBattle.BattleTool.LoadBattleItem(item2);
        this.UseRightItem1 = false;
        this.UseRightItem2 = false;
        if (this.RightItem1 != null || this.RightItem2 != null)
        {
            if (this.ItemSkillUser != null)
            {
                this.ItemSkillUser.IsBornLeft = false;
            }
        }
    }

    public void SetDropItem(List<DropItemDate> drops)
    {
        // Attaches drops to right fighters by Index. An entry with Hp 0 adds Count loaded items to
        // that fighter's death drops; any other entry adds Count HP drops built from Id and Hp.
        // Entries whose Index is past the right list are skipped, and null input does nothing.
        // Example: Index 1, Id 5, Hp 0, Count 2 gives RightFighters[1] two death drops of item 5.
        if (drops == null) return;

        for (int i = 0; i < drops.Count; i++)
        {
            if (drops[i].Hp == 0)
            {
                for (int j = 0; j < drops[i].Count; j++)
                {
                    if (drops[i].Index < this.RightFighters.Count)
                        this.RightFighters[drops[i].Index].deadDropItem.Add(LogicBattle.BattleTool.LoadBattleItem(drops[i].Id));
                }
            }
            else
            {
                for (int j = 0; j < drops[i].Count; j++)
                {
                    if (drops[i].Index < this.RightFighters.Count)
                        this.RightFighters[drops[i].Index].hpDropItems.Add(new HpDropItem(drops[i].Id, drops[i].Hp));
                }
            }
        }
    }
    public void AddFighterSummon(LogicFighter fighter, LogicFighter attacker)
    {
        // The summon joins the attacker's current side, not its born side, at the end of that
        // list. Position is left to the caller and Init always runs. SummonMaster marks it as a
        // summon, which the defeat check in Update, KillPet and several targeting types test.
        fighter.IsBornLeft =  attacker.IsLeft;
        
        if (fighter.IsBornLeft)
        {
            LeftFighters.Add(fighter);
            fighter.Index = LeftFighters.Count - 1;
        }
        else
        {
            RightFighters.Add(fighter);
            fighter.Index = RightFighters.Count - 1;
        }
        fighter.BattleInstance = this;

        fighter.SummonMaster = attacker;
        fighter.Init();
    }

    /// <summary>
    /// One frame of the battle. The order matters: fighters, items and the damage manager all read
    /// the active lists and clocks set at the top, and the result is judged only after the damage
    /// manager has run.
    /// </summary>
    public void Update(ref BattleResult result)
    {
        // The selectable fighters are collected fresh each frame, so a fighter that stops being
        // selectable drops out of targeting on the next Update.
        LeftActiveFighters.Clear();
        RightActiveFighters.Clear();
        StickSummoner = null;
        for (int i = 0; i < LeftFighters.Count; i++)
        {
            if (LeftFighters[i].CanSelect)
                LeftActiveFighters.Add(LeftFighters[i]);
            if (LeftFighters[i].IsStickSummoner)
                StickSummoner = LeftFighters[i];
        }
        for (int i = 0; i < RightFighters.Count; i++)
        {
            if (RightFighters[i].CanSelect)
                RightActiveFighters.Add(RightFighters[i]);
            if (RightFighters[i].IsStickSummoner)
                StickSummoner = RightFighters[i];
        }
        if (IsTimeStop)
        {
            // While stopped, only the stop timer runs and Time is frozen. The stop ends on the
            // first frame the remaining length falls below 0, so a length that lands exactly on 0
            // still freezes for one more frame.
            timeStopLength -= BattleTool.FrameTime;
            if (timeStopLength < (FightNumber)0)
            {
                IsTimeStop = false;

                timeStopLength = (FightNumber)0;

                leftStopIndex = 0;

                rightStopIndex = 0;
            }
        }
        else
        {
            Time += BattleTool.FrameTime;
            Time = Time;
        }
        // TrueTime advances even during a stop, so stops still count toward the battle limit.
        TrueTime += BattleTool.FrameTime;
        TrueTime = TrueTime;

        // Frozen fighters are not skipped; they still get Update, with 0 as the delta.
        for (int i = 0; i < LeftFighters.Count; i++)
        {
            if (IsFighterTimeStop(LeftFighters[i]))
            {

                LeftFighters[i].Update((FightNumber)0);
            }
            else
            {
                LeftFighters[i].Update(BattleTool.FrameTime);
            }
        }
        for (int i = 0; i < RightFighters.Count; i++)
        {
            if (IsFighterTimeStop(RightFighters[i]))
            {

                RightFighters[i].Update((FightNumber)0);
            }
            else
            {

                RightFighters[i].Update(BattleTool.FrameTime);
            }
        }
        // Bench fighters get WaiterUpdate each frame instead of a normal Update.
        for (int i = 0; i < LeftWaitFighters.Count; i++)
        {
            LeftWaitFighters[i].WaiterUpdate();
        }
        // Fails if SetItem was never called, since the item user is created only there.
        ItemSkillUser.UpdateItemUser(BattleTool.FrameTime);
        // Index 0 uses Item1 and index 1 uses Item2, both for the left side, and then empties the
        // slot. Any index of 0 or above raises the icon event, even for an empty slot or an index
        // above 1.
        if (PlayerUseItem >= 0)
        {
            if (PlayerUseItem == 0)
            {
                if (Item1 != null)
                {
                    UseItem(Item1, true);
                    Item1 = null;
                }
            }
            else if (PlayerUseItem == 1)
            {
                if (Item2 != null)
                {
                    UseItem(Item2, true);
                    Item2 = null;
                }
            }
            if (OnItemIconChange != null)
            {
                OnItemIconChange(PlayerUseItem, 0);
            }
        }

        // Right-side schedule. Time is at least 0 on the first Update, so items of type 2 or 3 go
        // off then. The else-if keeps the second use out of that frame and fires type 1 items once
        // Time reaches 30, which a time stop delays.
        if (Time >= (FightNumber)(0) && !UseRightItem1)
        {
            if (RightItem1 != null)
            {
                if (RightItem1.BattleItemType == 2 || RightItem1.BattleItemType == 3)
                {
                    UseItem(RightItem1, false);
                    RightItem1 = null;
                }
            }
            if (RightItem2 != null)
            {
                if (RightItem2.BattleItemType == 2 || RightItem2.BattleItemType == 3)
                {
                    UseItem(RightItem2, false);
                    RightItem2 = null;
                }
            }

            // The flag is set even when neither item matched, so each scheduled check runs once.
            UseRightItem1 = true;
        }
        else if (Time >= (FightNumber)(30) && !UseRightItem2)
        {
            if (RightItem1 != null)
            {
                if (RightItem1.BattleItemType == 1)
                {
                    UseItem(RightItem1, false);
                    RightItem1 = null;
                }
            }
            if (RightItem2 != null)
            {
                if (RightItem2.BattleItemType == 1)
                {
                    UseItem(RightItem2, false);
                    RightItem2 = null;
                }
            }
            UseRightItem2 = true;
        }
        // Runs every frame; with no click the index is -1 and nothing happens.
        UseDropItem(PlayerUseDropItem);
        // The damage manager gets the stop masks during a stop and -1 for both sides otherwise.
        DemageManager.Update(BattleTool.FrameTime, IsTimeStop ? leftStopIndex : -1, IsTimeStop ? rightStopIndex : -1);


        // Summons never keep a side alive.
        bool isAllLeftDead = true;
        bool isAllRightDead = true;
        bool has_revival = false;
        for (int i = 0; i < LeftFighters.Count; i++)
        {
            if ((!LeftFighters[i].IsDead) && LeftFighters[i].SummonMaster == null)
                isAllLeftDead = false;
            // Only left fighters are checked for the Dead revival state. While one is in that
            // state, the right side cannot lose.
            if (LeftFighters[i].RevivalState == DeadState.Dead)
                has_revival = true;
        }
        for (int i = 0; i < RightFighters.Count; i++)
        {
            if ((!RightFighters[i].IsDead) && RightFighters[i].SummonMaster == null)
                isAllRightDead = false;          
        }
        // The order sets the priority: running out of time beats a wipe of the left side, which
        // beats a wipe of the right. Example: if both teams fall on the same frame, the result is
        // LOSE. Each ending result first uses the remaining drops.
        if (TrueTime > battleTime)
        {
            result = BattleResult.TIMEEND;
            UseDropItemBeforeBattleEnd();
        }
        else if (isAllLeftDead)
        {
            result = BattleResult.LOSE;
            UseDropItemBeforeBattleEnd();
        }
        else if (isAllRightDead && !has_revival)
        {
            result = BattleResult.WIN;
            UseDropItemBeforeBattleEnd();
        }
        else
            result = BattleResult.NONE;

        //特殊战斗结束标识,暂时判定为胜利
        if (this.mSpecialBattleEnd)
        {
            // Applied after the normal checks, so it overrides any result computed above.
            result = BattleResult.WIN;
        }

        // The inputs are cleared after use, so each click or final-skill request lasts one frame.
        FrameCount++;
        PlayerInput = 0;
        PlayerUseItem = -1;
        PlayerUseDropItem = -1;
        IsUseItem = false;
    }


    public void OnRevival()
    {
        // Forwards the revival to every fighter on both sides, summons included.
        for (int i = 0; i < LeftFighters.Count; i++)
        {
            LeftFighters[i].OnRevival();
        }
        for (int i = 0; i < RightFighters.Count; i++)
        {
            RightFighters[i].OnRevival();
        }
    }

    public void KillPet()
    {
        // Kills every fighter with a SummonMaster on both sides, passing no killer and 0.
        for (int i = 0; i < LeftFighters.Count; i++)
        {
            if (LeftFighters[i].SummonMaster != null)
            {
                LeftFighters[i].Dead(null, 0);
            }
        }
        for (int i = 0; i < RightFighters.Count; i++)
        {
            if (RightFighters[i].SummonMaster != null)
            {
                RightFighters[i].Dead(null, 0);
            }
        }
    }
    public void OnBattleEnd()
    {
        // Left fighters keep their buffs in PVP and the three alliance types and reset them
        // otherwise; right fighters are passed false in every battle type.
        bool IsResetBuffAfterBattle = true;
        if (BattleType == BattleType.PVP||BattleType == BattleType.AllianceNormal||BattleType == BattleType.AllianceBoss||BattleType == BattleType.AllianceWorld)
            IsResetBuffAfterBattle = false;
        for (int i = 0; i < LeftFighters.Count; i++)
        {
            LeftFighters[i].OnBattleEnd(IsResetBuffAfterBattle);
			
        }
        for (int i = 0; i < RightFighters.Count; i++)
        {
            RightFighters[i].OnBattleEnd(false);
            
        }
    }
    public void UseDropItemBeforeBattleEnd()
    {
        // Runs UseDropItem on each drop still present, so unused drops fill empty player slots or
        // are used at once before the result is reported.
        for (int j = 0; j < DropItems.Count; j++)
        {
            if (DropItems[j]!=null)
            {
                UseDropItem(j);
            }
        }
    }

    /// <summary>
    /// 全力一击
    /// </summary>
    public void TimeStop(FightNumber time,int index,bool isleft)
    {
        // A stop from the other side is ignored while one is running. A second stop from the same
        // side restarts the length and adds its casters to the mask.
        if (IsTimeStop && IsLeftTimeStop != isleft)
        {
            return;
        }

        IsTimeStop = true;

        timeStopLength = time;

        this.IsLeftTimeStop = isleft;
        
        // Marks every fighter on the stopping side whose current skill is a final skill; Index is
        // masked to 0..31 to fit an int. Example: left fighters with Index 0 and 2 casting give
        // leftStopIndex 5, so the one with Index 1 stays frozen.
        if (isleft)
        {
            //自己这边有一个使用大招
            for (int i = 0; i < LeftFighters.Count; i++)
            {
                if (LeftFighters[i] != null && LeftFighters[i].AiController != null
                    && LeftFighters[i].AiController.curSkill != null && LeftFighters[i].AiController.curSkill.SkillUseType == SkillType.FINAL_SKILL)
                {
                    leftStopIndex |= 1 << (LeftFighters[i].Index & 31);
                }
            }
        }
        else
        {
            for (int i = 0; i < RightFighters.Count; i++)
            {
                if (RightFighters[i] != null && RightFighters[i].AiController != null
                    && RightFighters[i].AiController.curSkill != null && RightFighters[i].AiController.curSkill.SkillUseType == SkillType.FINAL_SKILL)
                {
                    rightStopIndex |= 1 << (RightFighters[i].Index & 31);
                }
            }
        }
        // Listeners get the masks after this side's bits were added; the other side's mask is
        // passed unchanged.
        if (OnTimeStop != null)
            OnTimeStop((float)time, this.leftStopIndex,this.rightStopIndex);
    }

    public bool IsFighterTimeStop(LogicFighter f)
    {
        // Outside a stop no fighter is frozen. During a stop, the whole opposing side is frozen,
        // and on the stopping side every fighter whose bit is not set. C# masks an int shift count
        // to its low five bits, so 1 << Index here matches the & 31 used in TimeStop.
        if (!IsTimeStop)
        {
            return false;
        }
        if (f.IsBornLeft != IsLeftTimeStop)
        {
            return true;
        }
        if (f.IsBornLeft)
        {
            return (leftStopIndex & (1 << f.Index)) == 0;
        }
        return (rightStopIndex & (1 << f.Index)) == 0;
    }



    public void Sommon(int id, LogicFighter attacker, int skilllevel,Vector2 pos)
    {
        // Loads the monster at the given skill level, places it at pos, adds it as the attacker's
        // summon and reports it with the monster id.
        LogicFighter f = BattleTool.LoadMonster(id, skilllevel);
        f.LastPosition = pos;
        f.Position = pos;
        this.AddFighterSummon(f, attacker);
        if (OnFighterAdd != null)
            OnFighterAdd(f, id);
    }

    public void Copy(LogicFighter f, LogicFighter attacker)
    {
        LogicFighter nf = new LogicFighter(f, attacker);
        // Joins like a summon, so it gets its battle, its controllers and its attributes.
        this.AddFighterSummon(nf, attacker);
        // Reported with 0 in place of a monster id.
        if (OnFighterAdd != null)
            OnFighterAdd(nf, 0);
    }

    public void UseFighterFinalSkill(int index)
    {
        // Only stores the index; Update resets it to 0 at the end of the frame.
        PlayerInput = index;
    }

    public void SetAutoBattle(bool auto)
    {
        IsAutoBattle = auto;
    }

    public void ClickItem(int index)
    {
        // Queues a slot use for the next Update; ignored if an item or drop click is already
        // queued this frame.
        if (IsUseItem)
            return;
        PlayerUseItem = index;
        this.IsUseItem = true;
    }

    public void ClickDropItem(int index)
    {
        // Queues a drop pick-up under the same one-click-per-frame rule as ClickItem.
        if (IsUseItem)
            return;
        PlayerUseDropItem = index;
        this.IsUseItem = true;
    }

    private void UseItem(LogicItem item,bool bLeft)
    {
        // Loads the item's skill at level 0. For each DemageTime entry it picks a target by the
        // matching DemageTarget for the given side and queues a damage event from the shared item
        // user. SkillTarget[i] is the target just added only when the loaded skill's list starts
        // empty, and a target is null when nothing matches.
        if (item == null)
            return;
        LogicSkill skill = BattleTool.LoadSkill(item.BattleSkillId, 0, null);
        if (skill != null)
        {
            for (int i = 0; i < skill.DemageTime.Count; i++)
            {
                skill.SkillTarget.Add(FindTarget(skill.DemageTarget[i],bLeft));
                DemageManager.AddDemageEvent(skill, this.ItemSkillUser, skill.SkillTarget[i], i);
            }

            // Listeners are told only when the skill loaded.
            if (OnUseItemSkill != null)
                OnUseItemSkill(skill);
        }
        
    }

    public void DropItem(LogicItem item, Vector2 pos)
    {
        if (item == null)
            return;
        // The drop's index is its position in DropItems, which is what ClickDropItem takes;
        // listeners get the item id and where it dropped.
        this.DropItems.Add(item);
        if (OnDropBattleItem != null)
            OnDropBattleItem(item.Id,pos);

    }

    private void UseDropItem(int index)
    {
        // Negative, out-of-range and already used indexes do nothing. Example: with Item1 full and
        // Item2 empty, a normal drop at index 3 goes into Item2 and the change event gets (2, 3,
        // id).
        if (index >= 0 && index < DropItems.Count && DropItems[index] != null)
        {
            // A drop marked UseImmediately never goes into a slot. Such a drop, or any drop while
            // both slots are full, is used at once for the left side.
            bool nothing = DropItems[index].UseImmediately;
            if (Item1 == null&&(!nothing))
            {
                Item1 = DropItems[index];
                if (OnDropItemChange != null)
                    OnDropItemChange(1, index, Item1.Id);
            }
            else if (Item2 == null && (!nothing))
            {
                Item2 = DropItems[index];
                if (OnDropItemChange != null)
                    OnDropItemChange(2, index, Item2.Id);
            }
            else
            {
               
                UseItem(DropItems[index], true);
                if (OnDropItemChange != null)
                    OnDropItemChange(0, index, DropItems[index].Id);
                if (OnUseItemQuick != null)
                    OnUseItemQuick(DropItems[index].Id);
            }
            // Nulling instead of removing keeps the other drop indexes stable and stops the same
            // drop being used twice.
            DropItems[index] = null;
        }
    }

    public void UseBossSkill(float time)
    {
        // Only forwards the time to listeners.
        if (OnUseBossSkill != null)
        {
            OnUseBossSkill(time);
        }
    }

    public LogicFighter FindTarget(LogicFighter fighter, SkillDemageTargetEnum targettype)
    {
        // The short overloads search the active lists built at the start of the current Update;
        // this one passes null as the FIRST target.
        return FindTarget(fighter, targettype, null);
    }

    public LogicFighter FindTarget(LogicFighter fighter, SkillDemageTargetEnum targettype, LogicFighter first)
    {
        return FindTarget(fighter, targettype, first, LeftActiveFighters, RightActiveFighters);
    }

    public LogicFighter FindTarget(LogicFighter fighter, SkillDemageTargetEnum targettype, LogicFighter first, List<LogicFighter> left, List<LogicFighter> right)
    {
        // A taunted fighter that is not in the Dead revival state returns its taunter whenever the
        // taunter is selectable. This applies to every target type, friend and self types
        // included.
        if (fighter.TauntTarget != null)
        {//被嘲讽
            if (fighter.TauntTarget.CanSelect && fighter.RevivalState != DeadState.Dead)
            {
                return fighter.TauntTarget;
            }
        }
        switch (targettype)
        {
            case SkillDemageTargetEnum.RANDOM_MIDDLE_ENEMY:
            case SkillDemageTargetEnum.RANDOM_MIDDLE_FRIEND:
                {
                    List<LogicFighter> middlefighter = new List<LogicFighter>();
                    LogicFighter target = null;
                    // Comparing IsLeft with "is this a FRIEND type" picks the list. The left list
                    // is used for a left fighter's friends and a right fighter's enemies, and the
                    // right list for the other two cases.
                    if (fighter.IsLeft == (targettype == SkillDemageTargetEnum.RANDOM_MIDDLE_FRIEND))
                    {
                        for (int i = 0; i < left.Count; i++)
                        {
                            if (left[i].fighterStandType == FighterStandType.Middle)
                            {
                                middlefighter.Add(left[i]);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < right.Count; i++)
                        {
                            if (right[i].fighterStandType == FighterStandType.Middle)
                            {
                                middlefighter.Add(right[i]);
                            }
                        }
                    }
                    if (middlefighter.Count > 0)
                    {
                        // Random pick among the middle-row fighters of the chosen side; null when
                        // there are none.
                        target = middlefighter[RandomInstance.GerRandomRange(0, middlefighter.Count)];
                    }
                    return target;
                }
            // Same as the middle-row case, but over the Back row.
            case SkillDemageTargetEnum.RANDOM_FAR_ENEMY:
            case SkillDemageTargetEnum.RANDOM_FAR_FRIEND:
                {
                    List<LogicFighter> frontfighter = new List<LogicFighter>();
                    LogicFighter target = null;
                    if (fighter.IsLeft == (targettype == SkillDemageTargetEnum.RANDOM_FAR_FRIEND))
                    {
                        for (int i = 0; i < left.Count; i++)
                        {
                            if (left[i].fighterStandType == FighterStandType.Back)
                            {
                                frontfighter.Add(left[i]);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < right.Count; i++)
                        {
                            if (right[i].fighterStandType == FighterStandType.Back)
                            {
                                frontfighter.Add(right[i]);
                            }
                        }
                    }
                    if (frontfighter.Count > 0)
                    {
                        target = frontfighter[RandomInstance.GerRandomRange(0, frontfighter.Count)];
                    }
                    return target;
                }
            // Same again, over the Front row.
            case SkillDemageTargetEnum.RANDOM_FRONT_ENEMY:
            case SkillDemageTargetEnum.RANDOM_FRONT_FRIEND:
                {
                    List<LogicFighter> frontfighter = new List<LogicFighter>();
                    LogicFighter target = null;
                    if (fighter.IsLeft == (targettype == SkillDemageTargetEnum.RANDOM_FRONT_FRIEND))
                    {
                        for (int i = 0; i < left.Count; i++)
                        {
                            if (left[i].fighterStandType == FighterStandType.Front)
                            {
                                frontfighter.Add(left[i]);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < right.Count; i++)
                        {
                            if (right[i].fighterStandType == FighterStandType.Front)
                            {
                                frontfighter.Add(right[i]);
                            }
                        }
                    }
                    if (frontfighter.Count > 0)
                    {
                        target = frontfighter[RandomInstance.GerRandomRange(0, frontfighter.Count)];
                    }
                    return target;
                }
            // Enemy only: sorts enemies by row and picks at random from the back row, falling back
            // to the middle and then the front. Fighters with any other stand type are never
            // chosen.
            case SkillDemageTargetEnum.RANGE_RANDOM_ENEMY:
                {
                    List<LogicFighter> backfighter = new List<LogicFighter>();
                    List<LogicFighter> middlefighter = new List<LogicFighter>();
                    List<LogicFighter> frontfighter = new List<LogicFighter>();
                    LogicFighter target = null;
                    if (!fighter.IsLeft)
                    {
                        for (int i = 0; i < left.Count; i++)
                        {
                            if (left[i].fighterStandType == FighterStandType.Front)
                            {
                                frontfighter.Add(left[i]);
                            }
                            else if (left[i].fighterStandType == FighterStandType.Middle)
                            {
                                middlefighter.Add(left[i]);
                            }
                            else if (left[i].fighterStandType == FighterStandType.Back)
                            {
                                backfighter.Add(left[i]);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < right.Count; i++)
                        {
                            if (right[i].fighterStandType == FighterStandType.Front)
                            {
                                frontfighter.Add(right[i]);
                            }
                            else if (right[i].fighterStandType == FighterStandType.Middle)
                            {
                                middlefighter.Add(right[i]);
                            }
                            else if (right[i].fighterStandType == FighterStandType.Back)
                            {
                                backfighter.Add(right[i]);
                            }
                        }
                    }
                    if (backfighter.Count > 0)
                    {
                        target = backfighter[RandomInstance.GerRandomRange(0, backfighter.Count)];
                    }
                    else if (middlefighter.Count > 0)
                    {
                        target = middlefighter[RandomInstance.GerRandomRange(0, middlefighter.Count)];
                    }
                    else if (frontfighter.Count > 0)
                    {
                        target = frontfighter[RandomInstance.GerRandomRange(0, frontfighter.Count)];
                    }
                    return target;
                }
            // Squared distances are compared, which gives the same order as real distances. Ties
            // keep the earlier fighter.
            case SkillDemageTargetEnum.NEAREST_ENEMY:
            case SkillDemageTargetEnum.NEAREST_FRIEND:
                {
                    LogicFighter target = null;
                    int targetindex = -1;
                    FightNumber distance = FightNumber.MaxValue;

                    if (fighter.IsLeft == (targettype == SkillDemageTargetEnum.NEAREST_FRIEND))
                    {
                        for (int i = 0; i < left.Count; i++)
                        {
                            FightNumber d = (fighter.Position - left[i].Position).SqrLength();
                            if (d < distance)
                            {
                                // The fighter itself is skipped by matching born side and Index,
                                // so it is never its own nearest friend.
                                if (fighter.IsBornLeft == left[i].IsBornLeft && fighter.Index == left[i].Index)
                                    continue;
                                targetindex = i;
                                distance = d;
                            }
                        }
                        if (targetindex > -1)
                            target = left[targetindex];
                    }
                    else
                    {
                        for (int i = 0; i < right.Count; i++)
                        {
                            FightNumber d = (fighter.Position - right[i].Position).SqrLength();
                            if (d < distance)
                            {
                                if (fighter.IsBornLeft == right[i].IsBornLeft && fighter.Index == right[i].Index)
                                    continue;
                                targetindex = i;
                                distance = d;
                            }
                        }
                        if (targetindex > -1)
                            target = right[targetindex];
                    }
                    return target;
                }
            // Compares only x. A right fighter gets the left enemy with the smallest x, and a left
            // fighter gets the right enemy with the largest x.
            case SkillDemageTargetEnum.FAREST_ENEMY:
                {
                    LogicFighter target = null;
                    int targetindex = -1;
                    if (!fighter.IsLeft)
                    {
                        FightNumber distance = FightNumber.MaxValue;
                        for (int i = 0; i < left.Count; i++)
                        {
                            if (left[i].Position.x < distance)
                            {
                                targetindex = i;
                                distance = left[i].Position.x;
                            }
                        }
                        if (targetindex > -1)
                            target = left[targetindex];
                    }
                    else
                    {
                        FightNumber distance = FightNumber.MinValue;

                        for (int i = 0; i < right.Count; i++)
                        {
                            if (right[i].Position.x > distance)
                            {
                                targetindex = i;
                                distance = right[i].Position.x;
                            }
                        }
                        if (targetindex > -1)
                            target = right[targetindex];
                    }
                    return target;
                }
            case SkillDemageTargetEnum.HP_LOWEST_ENEMY:
            case SkillDemageTargetEnum.HP_LOWEST_FRIEND:
                {
                    LogicFighter target = null;
                    int targetindex = -1;
                    FightNumber hpRate = FightNumber.MaxValue;
                    if (fighter.IsLeft == (targettype == SkillDemageTargetEnum.HP_LOWEST_FRIEND))
                    {
                        for (int i = 0; i < left.Count; i++)
                        {
                            // Ratio of Hp to final MaxHp. Example: 30 of 100 gives 0.3 and 50 of
                            // 200 gives 0.25, so the second fighter is chosen even though it has
                            // more Hp.
                            FightNumber h = (FightNumber)((FightNumber)left[i].Hp / left[i].AttributeFinal[(int)FighterAttribute.MaxHp]);
                            if (h < hpRate)
                            {
                                targetindex = i;
                                hpRate = h;
                            }
                        }
                        if (targetindex > -1)
                            target = left[targetindex];
                    }
                    else
                    {
                        for (int i = 0; i < right.Count; i++)
                        {
                            FightNumber h = (FightNumber)((FightNumber)right[i].Hp / right[i].AttributeFinal[(int)FighterAttribute.MaxHp]);
                            if (h < hpRate)
                            {
                                targetindex = i;
                                hpRate = h;
                            }
                        }
                        if (targetindex > -1)
                            target = right[targetindex];
                    }
                    return target;
                }
            // Enemy only; highest Ep, with ties keeping the earlier fighter.
            case SkillDemageTargetEnum.ENERGY_HIGHEST_ENEMY:
                {
                    LogicFighter target = null;
                    int targetindex = -1;
                    FightNumber ep = FightNumber.MinValue;
                    if (!fighter.IsLeft)
                    {
                        for (int i = 0; i < left.Count; i++)
                        {
                            if ((FightNumber)left[i].Ep > ep)
                            {
                                targetindex = i;
                                ep = (FightNumber)left[i].Ep;
                            }
                        }
                        if (targetindex > -1)
                            target = left[targetindex];
                    }
                    else
                    {
                        for (int i = 0; i < right.Count; i++)
                        {
                            if ((FightNumber)right[i].Ep > ep)
                            {
                                targetindex = i;
                                ep = (FightNumber)right[i].Ep;
                            }
                        }
                        if (targetindex > -1)
                            target = right[targetindex];
                    }
                    return target;
                }
            // Highest final Strength on the chosen side, with ties keeping the earlier fighter.
            case SkillDemageTargetEnum.STRENGTH_HIGHEST_ENEMY:
            case SkillDemageTargetEnum.STRENGTH_HIGHEST_FRIEND:
                {
                    LogicFighter target = null;
                    int targetindex = -1;
                    FightNumber strength = FightNumber.MinValue;
                    if (fighter.IsLeft == (targettype == SkillDemageTargetEnum.STRENGTH_HIGHEST_FRIEND))
                    {
                        for (int i = 0; i < left.Count; i++)
                        {
                            if (left[i].AttributeFinal[(int)FighterAttribute.Strength] > strength)
                            {
                                targetindex = i;
                                strength = left[i].AttributeFinal[(int)FighterAttribute.Strength];
                            }
                        }
                        if (targetindex > -1)
                            target = left[targetindex];
                    }
                    else
                    {
                        for (int i = 0; i < right.Count; i++)
                        {
                            if (right[i].AttributeFinal[(int)FighterAttribute.Strength] > strength)
                            {
                                targetindex = i;
                                strength = right[i].AttributeFinal[(int)FighterAttribute.Strength];
                            }
                        }
                        if (targetindex > -1)
                            target = right[targetindex];
                    }
                    return target;
                }
            // Same as the strength case, using final Agility.
            case SkillDemageTargetEnum.AGILITY_HIGHEST_ENEMY:
            case SkillDemageTargetEnum.AGILITY_HIGHEST_FRIEND:
                {
                    LogicFighter target = null;
                    int targetindex = -1;
                    FightNumber agile = FightNumber.MinValue;
                    if (fighter.IsLeft == (targettype == SkillDemageTargetEnum.AGILITY_HIGHEST_FRIEND))
                    {
                        for (int i = 0; i < left.Count; i++)
                        {
                            if (left[i].AttributeFinal[(int)FighterAttribute.Agility] > agile)
                            {
                                targetindex = i;
                                agile = left[i].AttributeFinal[(int)FighterAttribute.Agility];
                            }
                        }
                        if (targetindex > -1)
                            target = left[targetindex];
                    }
                    else
                    {
                        for (int i = 0; i < right.Count; i++)
                        {
                            if (right[i].AttributeFinal[(int)FighterAttribute.Agility] > agile)
                            {
                                targetindex = i;
                                agile = right[i].AttributeFinal[(int)FighterAttribute.Agility];
                            }
                        }
                        if (targetindex > -1)
                            target = right[targetindex];
                    }
                    return target;
                }
            // Same as the strength case, using final Intelligence.
            case SkillDemageTargetEnum.INTELLIGENCE_HIGHEST_ENEMY:
            case SkillDemageTargetEnum.INTELLIGENCE_HIGHEST_FRIEND:
                {
                    LogicFighter target = null;
                    int targetindex = -1;
                    FightNumber intelligence = FightNumber.MinValue;
                    if (fighter.IsLeft == (targettype == SkillDemageTargetEnum.INTELLIGENCE_HIGHEST_FRIEND))
                    {
                        for (int i = 0; i < left.Count; i++)
                        {
                            if (left[i].AttributeFinal[(int)FighterAttribute.Intelligence] > intelligence)
                            {
                                targetindex = i;
                                intelligence = left[i].AttributeFinal[(int)FighterAttribute.Intelligence];
                            }
                        }
                        if (targetindex > -1)
                            target = left[targetindex];
                    }
                    else
                    {
                        for (int i = 0; i < right.Count; i++)
                        {
                            if (right[i].AttributeFinal[(int)FighterAttribute.Intelligence] > intelligence)
                            {
                                targetindex = i;
                                intelligence = right[i].AttributeFinal[(int)FighterAttribute.Intelligence];
                            }
                        }
                        if (targetindex > -1)
                            target = right[targetindex];
                    }
                    return target;
                }

            // Friends only, since each side searches its own list: lowest HP ratio among fighters
            // without a SummonMaster.
            case SkillDemageTargetEnum.HP_LOWEST_FRIEND_WITHOUT_SUMMON:
                {
                    LogicFighter target = null;
                    int targetindex = -1;
                    FightNumber hpRate = FightNumber.MaxValue;
                    if (fighter.IsLeft)
                    {
                        for (int i = 0; i < left.Count; i++)
                        {
                            FightNumber h = (FightNumber)left[i].Hp / left[i].AttributeFinal[(int)FighterAttribute.MaxHp];
                            if (h < hpRate && left[i].SummonMaster == null)
                            {
                                targetindex = i;
                                hpRate = h;
                            }
                        }
                        if (targetindex > -1)
                            target = left[targetindex];
                    }
                    else
                    {
                        for (int i = 0; i < right.Count; i++)
                        {
                            FightNumber h = (FightNumber)right[i].Hp / right[i].AttributeFinal[(int)FighterAttribute.MaxHp];
                            if (h < hpRate && right[i].SummonMaster == null)
                            {
                                targetindex = i;
                                hpRate = h;
                            }
                        }
                        if (targetindex > -1)
                            target = right[targetindex];
                    }
                    return target;
                }
            // Uniform pick from the whole chosen side; null for an empty list.
            case SkillDemageTargetEnum.RANDOM_ENEMY:
            case SkillDemageTargetEnum.RANDOM_FRIEND:
                {
                    if (fighter.IsLeft == (targettype == SkillDemageTargetEnum.RANDOM_FRIEND))
                    {
                        if (left.Count > 0)
                        {
                            int index = RandomInstance.GerRandomRange(0, left.Count);
                            return left[index];
                        }
                    }
                    else
                    {
                        if (right.Count > 0)
                        {
                            int index = RandomInstance.GerRandomRange(0, right.Count);
                            return right[index];
                        }
                    }
                    return null;
                }
            // Enemy only: collects the list positions of non-summons and picks one of those at
            // random, so summons are never chosen.
            case SkillDemageTargetEnum.RANDOM_ENEMY_WITHOUT_SUMMON:
                {
                    List<int> indexs = new List<int>();
                    if (!fighter.IsLeft)
                    {
                        for (int i = 0; i < left.Count; i++)
                        {
                            if (left[i].SummonMaster != null)
                                continue;
                            indexs.Add(i);
                        }
                        if (indexs.Count > 0)
                        {
                            int sindex = RandomInstance.GerRandomRange(0, indexs.Count);
                            return left[indexs[sindex]];
                        }
                    }
                    else
                    {
                        for (int i = 0; i < right.Count; i++)
                        {
                            if (right[i].SummonMaster != null)
                                continue;
                            indexs.Add(i);
                        }
                        if (indexs.Count > 0)
                        {
                            int sindex = RandomInstance.GerRandomRange(0, indexs.Count);
                            return right[indexs[sindex]];
                        }
                    }
                    return null;
                }

            // Both return the caller itself.
            case SkillDemageTargetEnum.SELF:
            case SkillDemageTargetEnum.SELF_ENEMY:
                return fighter;
            // Returns the fighter the caller supplied, which the two-argument overload passes as
            // null.
            case SkillDemageTargetEnum.FIRST:
                {
                    return first;
                }
            // Enemy only, and summons come first. With no summon among the enemies, the result is
            // the nearest enemy overall, as in NEAREST_ENEMY.
            case SkillDemageTargetEnum.NEAREST_SUMMON_ENEMY:
                {
                    LogicFighter target = null;
                    int targetindex = -1;
                    FightNumber distance = FightNumber.MaxValue;
                    bool summoned = false;
                    if (!fighter.IsLeft)
                    {
                        for (int i = 0; i < left.Count; i++)
                        {
                            if (left[i].SummonMaster != null)
                            {
                                // Reset once, on the first summon met, so a nearer non-summon
                                // picked earlier can still be replaced.
                                if (!summoned) distance = FightNumber.MaxValue;
                                FightNumber d = (fighter.Position - left[i].Position).SqrLength();
                                if (d < distance)
                                {
                                    if (fighter.IsBornLeft == left[i].IsBornLeft && fighter.Index == left[i].Index)
                                        continue;
                                    targetindex = i;
                                    distance = d;
                                }
                                summoned = true;

                            }
                            // After the first summon, non-summons skip the distance check below;
                            // summons also pass through here after their own check.
                            if (summoned)
                                continue;

                            FightNumber dbase = (fighter.Position - left[i].Position).SqrLength();
                            if (dbase < distance)
                            {
                                if (fighter.IsBornLeft == left[i].IsBornLeft && fighter.Index == left[i].Index)
                                    continue;
                                targetindex = i;
                                distance = dbase;
                            }
                        }
                        if (targetindex > -1)
                            target = left[targetindex];
                    }
                    else
                    {
                        for (int i = 0; i < right.Count; i++)
                        {
                            if (right[i].SummonMaster != null)
                            {

                                if (!summoned) distance = FightNumber.MaxValue;
                                FightNumber d = (fighter.Position - right[i].Position).SqrLength();
                                if (d < distance)
                                {
                                    if (fighter.IsBornLeft == right[i].IsBornLeft && fighter.Index == right[i].Index)
                                        continue;
                                    targetindex = i;
                                    distance = d;
                                }
                                summoned = true;
                            }
                            if (summoned)
                                continue;
                            FightNumber dbase = (fighter.Position - right[i].Position).SqrLength();
                            if (dbase < distance)
                            {
                                if (fighter.IsBornLeft == right[i].IsBornLeft && fighter.Index == right[i].Index)
                                    continue;
                                targetindex = i;
                                distance = dbase;
                            }
                        }
                        if (targetindex > -1)
                            target = right[targetindex];
                    }
                    return target;
                }


        }
        // Any type without a case above gives null.
        return null;
    }

    private LogicFighter FindTarget(SkillDemageTargetEnum targettype,bool bLeft)
    {
        // Target rules for item skills, which have no casting fighter. bLeft decides which active
        // list counts as friends, so a right-side item swaps the two. Types with no case here,
        // such as SELF and FIRST, return null.
        List<LogicFighter> friend = LeftActiveFighters;
        List<LogicFighter> enemy = RightActiveFighters;
        if (!bLeft)
        {
            friend = RightActiveFighters;
            enemy =   LeftActiveFighters;
        }
       
        switch (targettype)
        {
            case SkillDemageTargetEnum.NEAREST_ENEMY:
                {
                    LogicFighter target = null;
                    int targetindex = -1;
                    FightNumber distance = FightNumber.MaxValue;
                    for (int i = 0; i < enemy.Count; i++)
                    {
                        // Compares only x: the enemy with the smallest x is chosen, whichever side
                        // uses the item.
                        if (enemy[i].Position.x < distance)
                        {
                            targetindex = i;
                            distance = enemy[i].Position.x;
                        }
                    }
                    if (targetindex > -1)
                        target = enemy[targetindex];
                    return target;
                }
            // Largest x among enemies, whichever side uses the item.
            case SkillDemageTargetEnum.FAREST_ENEMY:
                {
                    LogicFighter target = null;
                    int targetindex = -1;
                    FightNumber distance = FightNumber.MinValue;

                    for (int i = 0; i < enemy.Count; i++)
                    {
                        if (enemy[i].Position.x > distance)
                        {
                            targetindex = i;
                            distance = enemy[i].Position.x;
                        }
                    }
                    if (targetindex > -1)
                        target = enemy[targetindex];

                    return target;
                }

            // Same back, middle, front fallback as the fighter version, over the enemy list.
            case SkillDemageTargetEnum.RANGE_RANDOM_ENEMY:
                {
                    List<LogicFighter> backfighter = new List<LogicFighter>();
                    List<LogicFighter> middlefighter = new List<LogicFighter>();
                    List<LogicFighter> frontfighter = new List<LogicFighter>();
                    LogicFighter target = null;

                    for (int i = 0; i < enemy.Count; i++)
                    {
                        if (enemy[i].fighterStandType == FighterStandType.Front)
                        {
                            frontfighter.Add(enemy[i]);
                        }
                        else if (enemy[i].fighterStandType == FighterStandType.Middle)
                        {
                            middlefighter.Add(enemy[i]);
                        }
                        else if (enemy[i].fighterStandType == FighterStandType.Back)
                        {
                            backfighter.Add(enemy[i]);
                        }
                    }

                    if (backfighter.Count > 0)
                    {
                        target = backfighter[RandomInstance.GerRandomRange(0, backfighter.Count)];
                    }
                    else if (middlefighter.Count > 0)
                    {
                        target = middlefighter[RandomInstance.GerRandomRange(0, middlefighter.Count)];
                    }
                    else if (frontfighter.Count > 0)
                    {
                        target = frontfighter[RandomInstance.GerRandomRange(0, frontfighter.Count)];
                    }

                    return target;
                }
            case SkillDemageTargetEnum.RANDOM_FRONT_ENEMY:
                {
                    List<LogicFighter> frontfighter = new List<LogicFighter>();
                    LogicFighter target = null;

                    for (int i = 0; i < enemy.Count; i++)
                    {
                        if (enemy[i].fighterStandType == FighterStandType.Front)
                        {
                            frontfighter.Add(enemy[i]);
                        }
                    }

                    if (frontfighter.Count > 0)
                    {
                        target = frontfighter[RandomInstance.GerRandomRange(0, frontfighter.Count)];
                    }

                    return target;
                }
            case SkillDemageTargetEnum.RANDOM_FRONT_FRIEND:
                {
                    List<LogicFighter> frontfighter = new List<LogicFighter>();
                    LogicFighter target = null;

                    for (int i = 0; i < friend.Count; i++)
                    {
                        if (friend[i].fighterStandType == FighterStandType.Front)
                        {
                            frontfighter.Add(friend[i]);
                        }
                    }

                    if (frontfighter.Count > 0)
                    {
                        target = frontfighter[RandomInstance.GerRandomRange(0, frontfighter.Count)];
                    }

                    return target;
                }
            case SkillDemageTargetEnum.RANDOM_MIDDLE_ENEMY:
                {
                    List<LogicFighter> middlefighter = new List<LogicFighter>();
                    LogicFighter target = null;

                    for (int i = 0; i < enemy.Count; i++)
                    {
                        if (enemy[i].fighterStandType == FighterStandType.Middle)
                        {
                            middlefighter.Add(enemy[i]);
                        }
                    }

                    if (middlefighter.Count > 0)
                    {
                        target = middlefighter[RandomInstance.GerRandomRange(0, middlefighter.Count)];
                    }

                    return target;
                }
            case SkillDemageTargetEnum.RANDOM_MIDDLE_FRIEND:
                {
                    List<LogicFighter> middlefighter = new List<LogicFighter>();
                    LogicFighter target = null;

                    for (int i = 0; i < friend.Count; i++)
                    {
                        if (friend[i].fighterStandType == FighterStandType.Middle)
                        {
                            middlefighter.Add(friend[i]);
                        }
                    }

                    if (middlefighter.Count > 0)
                    {
                        target = middlefighter[RandomInstance.GerRandomRange(0, middlefighter.Count)];
                    }

                    return target;
                }
            case SkillDemageTargetEnum.RANDOM_FAR_ENEMY:
                {
                    List<LogicFighter> frontfighter = new List<LogicFighter>();
                    LogicFighter target = null;

                    for (int i = 0; i < enemy.Count; i++)
                    {
                        if (enemy[i].fighterStandType == FighterStandType.Back)
                        {
                            frontfighter.Add(enemy[i]);
                        }
                    }

                    if (frontfighter.Count > 0)
                    {
                        target = frontfighter[RandomInstance.GerRandomRange(0, frontfighter.Count)];
                    }

                    return target;
                }
            case SkillDemageTargetEnum.RANDOM_FAR_FRIEND:
                {
                    List<LogicFighter> frontfighter = new List<LogicFighter>();
                    LogicFighter target = null;

                    for (int i = 0; i < friend.Count; i++)
                    {
                        if (friend[i].fighterStandType == FighterStandType.Back)
                        {
                            frontfighter.Add(friend[i]);
                        }
                    }

                    if (frontfighter.Count > 0)
                    {
                        target = frontfighter[RandomInstance.GerRandomRange(0, frontfighter.Count)];
                    }

                    return target;
                }
            case SkillDemageTargetEnum.NEAREST_FRIEND:
                {
                    LogicFighter target = null;
                    int targetindex = -1;
                    // Largest x among friends, whichever side uses the item.
                    FightNumber distance = FightNumber.MinValue;

                    for (int i = 0; i < friend.Count; i++)
                    {
                        if (friend[i].Position.x > distance)
                        {
                            targetindex = i;
                            distance = friend[i].Position.x;
                        }
                    }
                    if (targetindex > -1)
                        target = friend[targetindex];
                    return target;
                }
            // Lowest Hp over MaxHp among enemies, ties keeping the earlier fighter.
            case SkillDemageTargetEnum.HP_LOWEST_ENEMY:
                {
                    LogicFighter target = null;
                    int targetindex = -1;
                    FightNumber hpRate = FightNumber.MaxValue;
                    for (int i = 0; i < enemy.Count; i++)
                    {
                        FightNumber h = (FightNumber)((FightNumber)enemy[i].Hp / enemy[i].AttributeFinal[(int)FighterAttribute.MaxHp]);
                        if (h < hpRate)
                        {
                            targetindex = i;
                            hpRate = h;
                        }
                    }
                    if (targetindex > -1)
                        target = enemy[targetindex];
                    return target;
                }
            case SkillDemageTargetEnum.ENERGY_HIGHEST_ENEMY:
                {
                    LogicFighter target = null;
                    int targetindex = -1;
                    FightNumber ep = FightNumber.MinValue;
                    for (int i = 0; i < enemy.Count; i++)
                    {
                        if ((FightNumber)enemy[i].Ep > ep)
                        {
                            targetindex = i;
                            ep = (FightNumber)enemy[i].Ep;
                        }
                    }
                    if (targetindex > -1)
                        target = enemy[targetindex];
                    return target;
                }

            case SkillDemageTargetEnum.STRENGTH_HIGHEST_ENEMY:
                {
                    LogicFighter target = null;
                    int targetindex = -1;
                    FightNumber strength = FightNumber.MinValue;

                    for (int i = 0; i < enemy.Count; i++)
                    {
                        if (enemy[i].AttributeFinal[(int)FighterAttribute.Strength] > strength)
                        {
                            targetindex = i;
                            strength = enemy[i].AttributeFinal[(int)FighterAttribute.Strength];
                        }
                    }
                    if (targetindex > -1)
                        target = enemy[targetindex];
                    return target;
                }

            case SkillDemageTargetEnum.AGILITY_HIGHEST_ENEMY:
                {
                    LogicFighter target = null;
                    int targetindex = -1;
                    FightNumber agile = FightNumber.MinValue;
                    for (int i = 0; i < enemy.Count; i++)
                    {
                        if (enemy[i].AttributeFinal[(int)FighterAttribute.Agility] > agile)
                        {
                            targetindex = i;
                            agile = enemy[i].AttributeFinal[(int)FighterAttribute.Agility];
                        }
                    }
                    if (targetindex > -1)
                        target = enemy[targetindex];
                    return target;
                }

            case SkillDemageTargetEnum.INTELLIGENCE_HIGHEST_ENEMY:
                {
                    LogicFighter target = null;
                    int targetindex = -1;
                    FightNumber intelligence = FightNumber.MinValue;

                    for (int i = 0; i < enemy.Count; i++)
                    {
                        if (enemy[i].AttributeFinal[(int)FighterAttribute.Intelligence] > intelligence)
                        {
                            targetindex = i;
                            intelligence = enemy[i].AttributeFinal[(int)FighterAttribute.Intelligence];
                        }
                    }
                    if (targetindex > -1)
                        target = enemy[targetindex];
                    return target;
                }
            case SkillDemageTargetEnum.HP_LOWEST_FRIEND:
                {
                    LogicFighter target = null;
                    int targetindex = -1;
                    FightNumber hpRate = FightNumber.MaxValue;
                    for (int i = 0; i < friend.Count; i++)
                    {
                        FightNumber h = (FightNumber)((FightNumber)friend[i].Hp / friend[i].AttributeFinal[(int)FighterAttribute.MaxHp]);
                        if (h < hpRate)
                        {
                            targetindex = i;
                            hpRate = h;
                        }
                    }
                    if (targetindex > -1)
                        target = friend[targetindex];
                    return target;
                }
            // Same as HP_LOWEST_FRIEND, except that fighters with a SummonMaster are never chosen.
            case SkillDemageTargetEnum.HP_LOWEST_FRIEND_WITHOUT_SUMMON:
                {
                    LogicFighter target = null;
                    int targetindex = -1;
                    FightNumber hpRate = FightNumber.MaxValue;
                    for (int i = 0; i < friend.Count; i++)
                    {
                        FightNumber h = (FightNumber)((FightNumber)friend[i].Hp / friend[i].AttributeFinal[(int)FighterAttribute.MaxHp]);
                        if (h < hpRate && friend[i].SummonMaster == null)
                        {
                            targetindex = i;
                            hpRate = h;
                        }
                    }
                    if (targetindex > -1)
                        target = friend[targetindex];
                    return target;
                }
            // Uniform pick over the whole enemy list; null when it is empty.
            case SkillDemageTargetEnum.RANDOM_ENEMY:
                {
                    if (enemy.Count > 0)
                    {
                        int index = RandomInstance.GerRandomRange(0, enemy.Count);

                        return enemy[index];
                    }
                    return null;
                }
            case SkillDemageTargetEnum.RANDOM_FRIEND:
                {
                    if (friend.Count > 0)
                    {
                        int index = RandomInstance.GerRandomRange(0, friend.Count);

                        return friend[index];
                    }
                    return null;
                }
        }
        return null;
    }



    public void ChangeFighterBegin(int index, int waitIndex)
    {
        // Both indexes must be in range for their lists.
        LogicFighter out_fighter = this.LeftFighters[index];
        LogicFighter in_fighter = this.LeftWaitFighters[waitIndex];
        bool toChange = false;
        // The outgoing fighter must have an AI controller, since it is read before any other
        // check. Nothing happens if that controller already has a change in progress or the
        // incoming fighter is dead. A dead outgoing fighter is swapped at once; a living one hands
        // the swap to its AI controller.
        if (out_fighter != null && out_fighter.AiController.CurChangeFighter == null
            && in_fighter != null && !in_fighter.IsDead)
        {
            if (out_fighter.IsDead)
            {
                this.ChangeFighter(out_fighter, in_fighter);
            }
            else
            {
                out_fighter.AiController.ChangeFighter(in_fighter);
            }
            toChange = true;
        }
        // Fires whether or not the swap started, with toChange telling which.
        if (OnChangeFighterBegin != null)
            OnChangeFighterBegin(index, waitIndex, toChange);
    }

    public void ChangeFighter(LogicFighter outfighter, LogicFighter infighter)
    {
        // Swaps the two fighters between LeftFighters and LeftWaitFighters and then exchanges
        // their Index values, so each list stays indexed by Index. Example: battle slot 2 and
        // bench slot 0 swap; afterwards the incoming fighter has Index 2, the outgoing one Index
        // 0, and the event gets (2, 0).
        this.LeftFighters[outfighter.Index] = infighter;
        this.LeftWaitFighters[infighter.Index] = outfighter;
        // The list writes above use the old Index values, so the exchange must come after them,
        // with one value saved first.
        int outindex = outfighter.Index;
        outfighter.Index = infighter.Index;
        infighter.Index = outindex;
        // The incoming fighter enters at x 0 and the outgoing fighter's y, then is re-initialised
        // and told its index changed; the outgoing fighter keeps its old Position.
        infighter.Position = new Vector2((FightNumber)0, outfighter.Position.y);
        infighter.LastPosition = infighter.Position;
        infighter.ReInit(false, true);
        infighter.FighterIndexChange();

        if (OnChangeFighter != null)
            OnChangeFighter(infighter.Index, outfighter.Index);
    }
}
