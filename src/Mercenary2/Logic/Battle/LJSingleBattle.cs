/*
 * Connects a fixed-step LogicBattle simulation to the Unity scene by wrapping logic fighters in
 * LJFighter objects for the left team, the right team and the left bench, and by owning the
 * battle's effects and sounds. Each Update call runs at most one logic frame once enough real time
 * has built up. That frame applies UI input gathered since the last frame, records it by frame
 * number, steps the battle and then each fighter's logic, and finally interpolates visuals by the
 * share of the next frame already elapsed. UpdateWarRecord runs the same loop with input read from
 * the recorded dictionaries, so a replay feeds each frame the same commands. Events raised by
 * LogicBattle are turned into scene and UI changes by handlers that the full constructor
 * subscribes and OnBattleEnd removes before clearing the static Instance.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using LogicBattleTool;
using LogicBattleTool.Math;
using Cymevel.MercenarySoldier2.Protocols;

using Cymevel.Mercenary2.Effect;
using Cymevel.Mercenary2.Sound;
using Cymevel.Mercenary2.Character.Mercenary.Fighter;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Logic.Guide;
using Cymevel.Mercenary2.UI;
namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// Each constructor overwrites the static Instance, so the most recently built battle is the
    /// current one; OnUseItem in this class reads ItemUser through it.
    /// </summary>
    public class LJSingleBattle
    {
        /// <summary>
        /// GetFighter indexes these lists with LogicFighter.Index, so list position must match the
        /// logic index. OnFighterAdd appends summons built with f.Index, and OnChangeFighter
        /// replaces entries in place rather than reordering them.
        /// </summary>
        List<LJFighter> leftFighters = new List<LJFighter>();
        List<LJFighter> rightFighters = new List<LJFighter>();
        /// <summary>
        /// Left-side bench used for fighter swaps. It is null when the battle was built with the
        /// shorter constructor, which is why the end-of-battle methods check it before use.
        /// </summary>
        List<LJFighter> leftWaitFighters = new List<LJFighter>();
        /// <summary>
        /// UpdateEffectAndSound unloads and drops each of these once its own Update reports it
        /// finished, and DestroyEffectAndSound unloads whatever is left.
        /// </summary>
        List<LJBattleEffect> effects = new List<LJBattleEffect>();
        List<LJSound> sounds = new List<LJSound>();

		public LogicBattle Battle;
        /// <summary>
        /// Source of recorded inputs for PlayBackOption; when it is null, that method does nothing.
        /// </summary>
        public LJFighteEndBase FighteEndBase;
        /// <summary>
        /// A fighter built on an empty GameObject in the middle of the field that plays item
        /// skills, giving item effects a position and an action player outside either team list.
        /// </summary>
        public LJFighter ItemUser;

        /// <summary>
        /// Seconds of logic battle time after which UpdateScreenPrint asks LJBattle for its screen
        /// print, once per battle.
        /// </summary>
        const float screenPrintTime = 8.0f;

        /// <summary>
        /// Real time accumulated toward the next logic frame. A logic step runs when it reaches
        /// LogicBattle.BattleTool.FrameTime, and the step's length is subtracted so the remainder
        /// carries over.
        /// </summary>
        float frameTime = 0;

        /// <summary>
        /// Battle-field frame in world space: an origin plus the world directions of field x and
        /// field y. The constructor sets it, and GetPosition and GetVector use it.
        /// </summary>
        Vector3 battleFieldOrg;
        Vector3 battleFieldRight;
        Vector3 battleFieldForward;

        /// <summary>
        /// Bitmasks of the fighters that keep acting during a time stop, with bit i for list index
        /// i on each side; both being zero means no time stop is active.
        /// </summary>
        int leftTimeStopIndex = 0;
        int rightTimeStopIndex = 0;

        #region 回放数据
        /// <summary>
        /// Keyed by the logic frame number at which the input was applied; the byte is the
        /// skill-button bitmask built by OnFighterInputChange.
        /// </summary>
        public Dictionary<ushort, byte> PlayerInput = new Dictionary<ushort, byte>(); //玩家技能操作
        public List<ushort> AutoBattle = new List<ushort>(); //自动战斗操作
        /// <summary>
        /// Skill buttons pressed since the last logic frame, one bit per button, cleared to 0 after
        /// each frame.
        /// </summary>
        byte curPlayerInput = 0;
        /// <summary>
        /// curAutoBattleInput is the wanted auto-battle state and lastAutoBattleInput the one
        /// already applied; a logic frame calls SetAutoBattle only when they differ.
        /// </summary>
        bool curAutoBattleInput = false;
        bool lastAutoBattleInput = false;
        #endregion

        #region 道具操作相关
        /// <summary>
        /// -1 means no click is pending. A new click overwrites the pending index, so only the last
        /// click before a logic frame is applied.
        /// </summary>
        int curClickedItem = -1;
        int curClickedDropItem = -1;
        public Dictionary<ushort, int> PlayerClickItem = new Dictionary<ushort, int>(); //玩家道具操作
        public Dictionary<ushort, int> PlayerClickDropItem = new Dictionary<ushort, int>(); //副本掉落道具操作
        #endregion

        #region 换人操作
        /// <summary>
        /// Pending swap: "out" is the active slot and "in" the bench slot. It is applied only when
        /// both are set, and both return to -1 after every logic frame.
        /// </summary>
        int curChangeOutFighter = -1;
        int curChangeInFighter = -1;
        public Dictionary<ushort, int> PlayerClickChangeOut = new Dictionary<ushort, int>(); //玩家换人操作的下阵武将
        public Dictionary<ushort, int> PlayerClickChangeIn = new Dictionary<ushort, int>(); //玩家换人操作的上阵武将
        #endregion

        /// <summary>
        /// Scratch list for PlayBackOption, so matched frames are removed after scanning a list
        /// rather than while iterating it.
        /// </summary>
        List<ushort> removeAutoInput = new List<ushort>();

        /// <summary>
        /// upDateTime sums logic frame time and triggers a countdown refresh each time it passes
        /// one second; battleTime holds the remaining time last shown.
        /// </summary>
        float upDateTime = 0;//1 s 计算一次时间
        float battleTime = 0;//显示倒计时时间

        /// <summary>
        /// Set once the screen print has fired, so it happens at most once per battle.
        /// </summary>
        bool screenPrint = false;

        /// <summary>
        /// Node passed to the full constructor; UpdateTeamCollect hands it to each fighter's
        /// UpdateCollect.
        /// </summary>
        Transform _fightNode;

        public static LJSingleBattle Instance
        {
            get;
            private set;
        }

        public List<LJFighter> LeftFighters
        {
            get { return leftFighters; }
        }

        public List<LJFighter> RightFighters
        {
            get { return rightFighters; }
        }
        public List<LJFighter> LeftWaitFighters
        {
            get { return leftWaitFighters; }
        }

        /// <summary>
        /// Lightweight constructor that stores the fighter lists and sets Instance only. It leaves
        /// Battle, the field frame and ItemUser unset and subscribes to nothing, so methods that
        /// use those are not ready after it.
        /// </summary>
        public LJSingleBattle(List<LJFighter> left, List<LJFighter> right)
        {
            Instance = this;

            leftFighters = left;
            rightFighters = right;
        }

        /// <summary>
        /// Non-dungeon battle with no bench; delegates with wait set to null and isDungeon false.
        /// </summary>
        public LJSingleBattle(LogicBattle logic, List<LJFighter> left, List<LJFighter> right, Transform trans):this( logic, left,  right,  null,  trans, false)
		{
		}
		
        public LJSingleBattle(LogicBattle logic, List<LJFighter> left, List<LJFighter> right, List<LJFighter> wait, Transform trans, bool isDungeon)
        {
            Instance = this;
            _fightNode = trans;
            // Dungeon layout: field x runs along the node's forward and field y along its negative
            // right, with the origin placed so that field point (10.5, 2.5) lands on the node. The
            // normal layout uses the node's right and forward and moves the origin 2.5 units back
            // along forward.
            if (isDungeon)
            {
                battleFieldOrg = trans.position - trans.forward.normalized * 21.0f * 0.5f + trans.right.normalized * 5.0f * 0.5f;
                battleFieldRight = trans.forward;
                battleFieldForward = -trans.right;
            }
            else
            {
                battleFieldOrg = trans.position - trans.forward.normalized * 5.0f * 0.5f;
                battleFieldRight = trans.right;
                battleFieldForward = trans.forward;
            }

			Battle = logic;
            leftFighters = left;
            rightFighters = right;
            leftWaitFighters = wait;

            //道具特效位置
            GameObject itemUser = new GameObject("ItemUser");
            // Places ItemUser at field point (10.5, 2.5), half of 21 and half of 5. In the dungeon
            // layout this works out to the node's own position; in the normal layout it is 10.5
            // units along the node's right.
            itemUser.transform.position = battleFieldOrg + battleFieldRight * 21.0f * 0.5f + battleFieldForward * 5.0f * 0.5f;
            // Faces the opposite way from the node by turning 180 degrees about up.
            itemUser.transform.rotation = trans.rotation * Quaternion.Euler(Vector3.up * 180.0f);
            ItemUser = new LJFighter(logic.ItemSkillUser, itemUser);

            // Each subscription here is removed one-for-one in OnBattleEnd, so any handler added
            // here needs a matching removal there.
            logic.OnTimeStop += OnTimeStop;
            logic.OnFighterAdd += OnFighterAdd;
            logic.OnUseBossSkill += OnUseBossSkill;
            logic.OnUseItemSkill += OnUseItem;
            logic.OnItemIconChange += OnItemIconChange;
            logic.OnDropItemChange += OnDropItemChange;
            logic.OnDropBattleItem += OnDropBattleItem;
            logic.OnChangeFighter += OnChangeFighter;
            logic.OnChangeFighterBegin += OnChangeFighterBegin;
            logic.OnUseItemQuick += OnUseItemQuick;

            // UI clicks only set pending fields; they take effect at the next logic frame in
            // Update.
            LJUIDataFight.Instance.OnSkillButtonClick += OnFighterInputChange;
            LJUIDataFight.Instance.OnAutoToggleClick += OnAutoBattleChange;
            LJUIDataFight.Instance.OnItemButtonClick += ClickItem;
            LJUIDataFight.Instance.OnHeroChange += ClickChangeFighter;
            // If the UI toggle is already on, the first logic frame sees a difference from
            // lastAutoBattleInput and turns auto battle on.
            if (LJUIDataFight.Instance.GetAutoToggleState())
            {
                curAutoBattleInput = true;
            }

            // Shows the full battle time before any frame has run.
            LJUIDataFight.Instance.SetFightTime((int)Battle.battleTime);
        }
        #region 回放战斗数据设置
        /// <summary>
        /// Replaces the replay sources read by UpdateWarRecord. Each may be null, which skips that
        /// kind of input there.
        /// </summary>
        public void InitRecordData(Dictionary<ushort, byte> playerInput, List<ushort> autoBattle, Dictionary<ushort, int> fightItemClick)
        {
            AutoBattle = autoBattle;
            PlayerInput = playerInput;
            PlayerClickItem = fightItemClick;
            //直接播放战报显示为自动战斗
            if (null == AutoBattle && null == PlayerInput)
            {
                curAutoBattleInput = true;
            }
        }

        //更新战报记录
        public BattleResult UpdateWarRecord()
        {
            // Replay counterpart of Update: same frame stepping, but input comes from the recorded
            // collections instead of UI clicks, nothing is added to them, and no screen print is
            // checked.
            BattleResult result = BattleResult.NONE;

            // Read before Battle.Update, just as Update records each input under the frame number
            // current before that same call, so a replayed input lands on the frame it was
            // recorded on.
            ushort curFrame = Battle.FrameCount;

            // Runs at most one logic frame per call. Because the time added per call is capped at
            // one FrameTime, frameTime stays below two frames, and a long real frame slows the
            // battle instead of queuing catch-up steps.
            if (frameTime >= LogicBattle.BattleTool.FrameTime)
            {
                frameTime -= LogicBattle.BattleTool.FrameTime;


                // Replay only ever switches auto-battle on; a recorded frame in AutoBattle forces
                // it true (a replay with no inputs starts with it true), and SetAutoBattle is
                // called only when that differs from the last applied state.
                if (null != AutoBattle && AutoBattle.Count > 0 && 0 <= AutoBattle.IndexOf(curFrame))
                {
                    curAutoBattleInput = true;
                }
                if (lastAutoBattleInput != curAutoBattleInput)
                {
                    Battle.SetAutoBattle(curAutoBattleInput);
                }

                // The stored byte is the same button bitmask that live play passed to
                // UseFighterFinalSkill.
                if (null != PlayerInput && PlayerInput.Count > 0)
                {
                    if (PlayerInput.TryGetValue(curFrame, out curPlayerInput))
                    {
                        Battle.UseFighterFinalSkill(curPlayerInput);
                    }
                }


                if (null != PlayerClickItem && PlayerClickItem.Count > 0)
                {
                    int index = -1;
                    if (PlayerClickItem.TryGetValue(curFrame, out index))
                    {
                        Battle.ClickItem(index);
                    }
                }


                // Steps the logic after this frame's input has been applied; result is passed by
                // ref so the logic can set the outcome.
                Battle.Update(ref result);
                // Per-frame input is cleared after the step, so a press applies to one frame only.
                curPlayerInput = 0;


                curClickedItem = -1;
                curClickedDropItem = -1;


                curChangeOutFighter = -1;
                curChangeInFighter = -1;


                lastAutoBattleInput = curAutoBattleInput;

                // Fighter logic updates follow Battle.Update, so they see this frame's logic
                // state.
                for (int i = 0; i < leftFighters.Count; i++)
                {
                    leftFighters[i].UpdateLogic();
                }
                for (int i = 0; i < rightFighters.Count; i++)
                {
                    rightFighters[i].UpdateLogic();
                }

                ItemUser.UpdateLogicItemUser();

                upDateTime += LogicBattle.BattleTool.FrameTime;
                // Refreshes the countdown about once per second of logic time, and resetting to
                // zero drops any overshoot. Example: if FrameTime were 0.25 s, four frames give
                // exactly 1.0, which is not above 1.0, so the refresh happens on the fifth frame.
                if (upDateTime > 1.0f)
                {
                    upDateTime = 0.0f;
                    // Remaining time is the configured battle length minus elapsed TrueTime,
                    // truncated to whole seconds for the UI.
                    battleTime = (float)(Battle.battleTime - GetBattleTime());
                    LJUIDataFight.Instance.SetFightTime((int)battleTime);
                }
            }

            // Share of the way to the next logic frame, taken before this call's time is added,
            // which the fighters use to interpolate. Example: with FrameTime 0.1 and 0.03 left
            // after a step, frameRate is 0.3.
            float frameRate = (float)(frameTime / LogicBattle.BattleTool.FrameTime);

            // Caps the added delta at one FrameTime, so a long hitch counts as at most one frame.
            frameTime += LJMathf.Min(Time.deltaTime, (float)LogicBattle.BattleTool.FrameTime);

            for (int i = 0; i < leftFighters.Count; i++)
            {
                leftFighters[i].UpdateGame(frameRate);
            }
            for (int i = 0; i < rightFighters.Count; i++)
            {
                rightFighters[i].UpdateGame(frameRate);
            }

            // Effects and sounds advance on every rendered frame, not only on logic frames.
            UpdateEffectAndSound(frameRate);

            return result;
        }


        /// <summary>
        /// 播放战斗时，查找上阵武将使用大招时间点（战报）
        /// 添加自动战斗时间点（GJP）
        /// </summary>
        public void PlayBackOption()
        {
            // Issues only the stored commands whose frame equals Battle.FrameCount; it does not
            // advance the battle itself.
            if (FighteEndBase != null)
            {
                if (FighteEndBase.FireSkillInfo != null)
                {
                    List<LJFireSkillInput> fireSkillInput = null;

                    for (int j = 0; j < FighteEndBase.FireSkillInfo.Count; j++)
                    {
                        fireSkillInput = FighteEndBase.FireSkillInfo[j];
                        for (int i = 0; i < fireSkillInput.Count; i++)
                        {
                            // Every matching entry across all lists fires, so two entries for one
                            // frame issue two calls.
                            if (fireSkillInput[i].Frame == Battle.FrameCount)
                            {
                                Battle.UseFighterFinalSkill(fireSkillInput[i].InputData);
                            }
                        }
                    }
                }

                //自动战斗时间点
                if (FighteEndBase.AutoBattleInfo != null)
                {
                    List<ushort> autoBattleFrame = null;
                    for (int j = 0; j < FighteEndBase.AutoBattleInfo.Count; j++)
                    {
                        autoBattleFrame = FighteEndBase.AutoBattleInfo[j];
                        for (int i = 0; i < autoBattleFrame.Count; i++)
                        {
                            if (autoBattleFrame[i] == Battle.FrameCount)
                            {
                                // Toggles rather than sets, so each recorded frame flips the
                                // current auto-battle state.
                                Battle.SetAutoBattle(!Battle.IsAutoBattle);
                                // Matched frames are removed after the scan, so a frame toggles
                                // only once even if this runs again while FrameCount is unchanged.
                                removeAutoInput.Add(autoBattleFrame[i]);
                            }
                        }

                        if (removeAutoInput.Count != 0)
                        {
                            foreach (ushort item in removeAutoInput)
                            {
                                autoBattleFrame.Remove(item);
                            }
                            removeAutoInput.Clear();
                        }
                    }
                }
            }
        }
        #endregion

        //更新战报记录
        public BattleResult Update()
        {

            /* 1.逻辑帧按固定帧时间更新
             * 2.逻辑都处理完后，更新效果的表现
             */

            BattleResult result = BattleResult.NONE;

            if (frameTime >= LogicBattle.BattleTool.FrameTime)
            {
                frameTime -= LogicBattle.BattleTool.FrameTime;


                // Live input is recorded under the current frame number before being applied,
                // building the collections that UpdateWarRecord later reads.
                if (curPlayerInput != 0)
                {
                    PlayerInput.Add(Battle.FrameCount,curPlayerInput);
                    Battle.UseFighterFinalSkill(curPlayerInput);
                }

                // Only changes are recorded: AutoBattle holds the frames where the wanted state
                // differed from the applied one.
                if (curAutoBattleInput != lastAutoBattleInput)
                {
                    AutoBattle.Add(Battle.FrameCount);
                    Battle.SetAutoBattle(curAutoBattleInput);
                }


                if (curClickedItem >= 0)
                {
                    PlayerClickItem.Add(Battle.FrameCount,curClickedItem);
                    Battle.ClickItem(curClickedItem);
                }

                if (curClickedDropItem >= 0)
                {
                    PlayerClickDropItem.Add(Battle.FrameCount, curClickedDropItem);
                    Battle.ClickDropItem(curClickedDropItem);
                }


                // A swap needs both slots, and a half-set pair is discarded by the reset below.
                if (curChangeOutFighter >= 0 && curChangeInFighter >= 0)
                {
                    PlayerClickChangeOut.Add(Battle.FrameCount,curChangeOutFighter);
                    PlayerClickChangeIn.Add(Battle.FrameCount, curChangeInFighter);
                    Battle.ChangeFighterBegin(curChangeOutFighter, curChangeInFighter);
                }

                Battle.Update(ref result);
                curPlayerInput = 0;


                curClickedItem = -1;
                curClickedDropItem = -1;


                curChangeOutFighter = -1;
                curChangeInFighter = -1;


                lastAutoBattleInput = curAutoBattleInput;

                for (int i = 0; i < leftFighters.Count; i++)
                {
                    leftFighters[i].UpdateLogic();
                }
                for (int i = 0; i < rightFighters.Count; i++)
                {
                    rightFighters[i].UpdateLogic();
                }

                ItemUser.UpdateLogicItemUser();

                upDateTime += LogicBattle.BattleTool.FrameTime;
                if (upDateTime > 1.0f)
                {
                    upDateTime = 0.0f;
                    battleTime = (float)(Battle.battleTime - GetBattleTime());
                    LJUIDataFight.Instance.SetFightTime((int)battleTime);
                }
            }

            float frameRate = (float)(frameTime / LogicBattle.BattleTool.FrameTime);

            frameTime += LJMathf.Min(Time.deltaTime, (float)LogicBattle.BattleTool.FrameTime);

            for (int i = 0; i < leftFighters.Count; i++)
            {
                leftFighters[i].UpdateGame(frameRate);
            }
            for (int i = 0; i < rightFighters.Count; i++)
            {
                rightFighters[i].UpdateGame(frameRate);
            }

            UpdateEffectAndSound(frameRate);
            // Only the live loop checks the screen print.
            UpdateScreenPrint();

            return result;
        }

        /// <summary>
        /// 设置特殊战斗
        /// </summary>
        public void SetSpecialBattle()
        {
            // Does nothing when the battle was built by the lightweight constructor, which leaves
            // Battle null.
            if (null != Battle)
            {
                Battle.SetSpecialBattleState(true);
            }
        }

        /// <summary>
        /// True when no fighter on either side has an action playing; empty sides count as ended,
        /// and the bench is not checked.
        /// </summary>
        public bool IsBattleActionEnd()
        {
            bool end = true;
            for (int i = 0; i < leftFighters.Count; i++)
            {
                if (leftFighters[i].ActionPlayer.IsPlaying())
                {
                    end = false;
                    break;
                }
            }
            for (int i = 0; i < rightFighters.Count; i++)
            {
                if (rightFighters[i].ActionPlayer.IsPlaying())
                {
                    end = false;
                    break;
                }
            }
            return end;
        }

        /// <summary>
        /// Post-battle loop driven by Time.deltaTime instead of fixed logic frames; each fighter's
        /// logic data receives the real delta converted to FightNumber.
        /// </summary>
        public void UpdateBattleEnd()
        {
            for (int i = 0; i < leftFighters.Count; i++)
            {
                leftFighters[i].LogicFighterDate.UpdateEditor((FightNumber)Time.deltaTime);
                leftFighters[i].UpdateBattleEnd();
            }
            for (int i = 0; i < rightFighters.Count; i++)
            {
                rightFighters[i].LogicFighterDate.UpdateEditor((FightNumber)Time.deltaTime);
                rightFighters[i].UpdateBattleEnd();
            }
            UpdateEffectAndSound(Time.deltaTime);
        }

        /// <summary>
        /// Puts every idle fighter, bench included, into the stand animation; fighters still
        /// playing an action are left alone until a later call.
        /// </summary>
        public void OnBattleEndWait()
        {
            for (int i = 0; i < leftFighters.Count; i++)
            {
                if (!leftFighters[i].ActionPlayer.IsPlaying())
                {
                    leftFighters[i].StopAnimation("run");
                    leftFighters[i].PlayAnimation("stand",2, 1, FighterAnimationLayer.Stand);
                }
            }

            if (leftWaitFighters != null)
            {
                for (int i = 0; i < leftWaitFighters.Count; i++)
                {
                    if (!leftWaitFighters[i].ActionPlayer.IsPlaying())
                    {
                        leftWaitFighters[i].StopAnimation("run");
                        leftWaitFighters[i].PlayAnimation("stand", 2, 1, FighterAnimationLayer.Stand);
                    }
                }
            }

            for (int i = 0; i < rightFighters.Count; i++)
            {
                if (!rightFighters[i].ActionPlayer.IsPlaying())
                {
                    rightFighters[i].StopAnimation("run");
                    rightFighters[i].PlayAnimation("stand",2, 1, FighterAnimationLayer.Stand);
                }
            }
        }

        /// <summary>
        /// Teardown order: unload effects and sounds, end and destroy ItemUser, clear highlights
        /// and actions, drop summons, lock skills, clear reward box items, unsubscribe, then clear
        /// Instance.
        /// </summary>
        public void OnBattleEnd()
        {
            DestroyEffectAndSound();

            if (ItemUser != null)
            {
                ItemUser.ActionPlayer.EndAction();
                ItemUser.Destroy();
                ItemUser = null;
            }
            
            // Iterates backwards so RemoveAt does not skip the entry after a removed summon;
            // summons are fighters with a SummonMaster.
            for (int i = leftFighters.Count - 1; i >= 0; i--)
            {
                leftFighters[i].ChangeHighLightShader(false);
                leftFighters[i].ActionPlayer.EndAction();

                if (leftFighters[i].LogicFighterDate.SummonMaster != null)
                {
                    leftFighters.RemoveAt(i);
                }
            }
            if (leftWaitFighters != null)
            {
                for (int i = leftWaitFighters.Count - 1; i >= 0; i--)
                {
                    leftWaitFighters[i].ChangeHighLightShader(false);
                    leftWaitFighters[i].ActionPlayer.EndAction();
                }
            }

            for (int i = rightFighters.Count - 1; i >= 0; i--)
            {
                rightFighters[i].ChangeHighLightShader(false);
                rightFighters[i].ActionPlayer.EndAction();

                if (rightFighters[i].LogicFighterDate.SummonMaster != null)
                {
                    rightFighters.RemoveAt(i);
                }
            }

            // Disables skill UI slots 0 through 4.
            for (int i = 0; i < 5; i++)
            {
                LJUIDataFight.Instance.SetSkillState(i,LJUISkillState.Disable);
            }

            if (leftFighters != null)
            {
                for (int i = leftFighters.Count - 1; i >= 0; i--)
                {
                    leftFighters[i].canUseSkill = false;
                }

            }
            if (rightFighters != null)
            {
                for (int i = rightFighters.Count - 1; i >= 0; i--)
                {
                    rightFighters[i].canUseSkill = false;
                }

            }



            if (LJRewardBoxManager.Instance != null)
            {
                LJRewardBoxManager.Instance.ClearItem();
            }

            LJUIDataFight.Instance.OnSkillButtonClick -= OnFighterInputChange;
            LJUIDataFight.Instance.OnAutoToggleClick -= OnAutoBattleChange;
            LJUIDataFight.Instance.OnItemButtonClick -= ClickItem;
            LJUIDataFight.Instance.OnHeroChange -= ClickChangeFighter;

            if (Battle != null)
			{
                Battle.OnTimeStop -= OnTimeStop;
                Battle.OnFighterAdd -= OnFighterAdd;
                Battle.OnUseBossSkill -= OnUseBossSkill;
                Battle.OnUseItemSkill -= OnUseItem;
                Battle.OnItemIconChange -= OnItemIconChange;
                Battle.OnDropItemChange -= OnDropItemChange;
                Battle.OnDropBattleItem -= OnDropBattleItem;
                Battle.OnChangeFighter -= OnChangeFighter;
                Battle.OnChangeFighterBegin -= OnChangeFighterBegin;
                Battle.OnUseItemQuick -= OnUseItemQuick;
			}

            // Hides the guide UI when the guide manager reports that it reset a battle-end guide
            // state.
            if (Singleton<LJGuideEventManager>.GetSingleton.ResetBattleEndGuideState())
            {
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIGuide));
            }

            // After this, Instance stays null until another battle is constructed.
            Instance = null;
        }

        /// <summary>
        /// Sounds are unloaded with true here, while UpdateEffectAndSound passes false when a sound
        /// finishes on its own.
        /// </summary>
        public void DestroyEffectAndSound()
        {
            for (int i = effects.Count - 1; i >= 0; i--)
            {
                effects[i].UnloadEffect();
            }
            for (int i = sounds.Count - 1; i >= 0; i--)
            {
                sounds[i].Unload(true);
            }

            effects.Clear();
            sounds.Clear();
        }

        /// <summary>
        /// 所有左边角色都已到位
        /// </summary>
        /// <returns></returns>
        public bool UpdateTeamCollect()
        {
            // Starts true, so a team that is empty, or has only dead or summoned fighters, counts
            // as gathered.
            bool allCollectOver = true;
            for (int i = 0; i < leftFighters.Count; i++)
            {
                // Dead fighters and summons are skipped and never hold up the result.
                if (!leftFighters[i].IsDead && leftFighters[i].LogicFighterDate.SummonMaster == null)
                {
                    // UpdateCollect reports whether this fighter is in place; run is started while
                    // it is not and stopped once it is.
                    bool collected = leftFighters[i].UpdateCollect(_fightNode);
                    if (collected)
                    {
                        if (leftFighters[i].IsPlayingAnimation("run"))
                        {
                            leftFighters[i].StopAnimation("run");
                        }
                    }
                    else
                    {
                        if (!leftFighters[i].IsPlayingAnimation("run"))
                        {
                            leftFighters[i].PlayAnimation("run", 2, 1.1f,FighterAnimationLayer.Run);
                        }
                    }

                    if (allCollectOver && !collected)
                    {
                        allCollectOver = false;
                    }
                }
            }

            return allCollectOver;
        }

        
        
        /// <summary>
        /// Maps a logic fighter to its scene fighter by birth side and Index, returning null for
        /// null; this relies on list position equalling Index.
        /// </summary>
        public LJFighter GetFighter(LogicFighter fighter)
        {
            if (fighter == null)
            {
                return null;
            }

            if (fighter.IsBornLeft)
            {
                return leftFighters[fighter.Index];
            }
            else
            {
                return rightFighters[fighter.Index];
            }
        }

        /// <summary>
        /// 战斗场景中的坐标系用的是世界坐标系
        /// 所以需要把战场坐标（x,y）转换到场景坐标(x,0,y)
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public Vector3 GetPosition(float x, float y)
        {
            // Example: in the normal layout GetPosition(0, 0) is 2.5 units behind the fight node
            // along its forward.
            return battleFieldOrg + battleFieldRight * x + battleFieldForward * y;
        }
        /// <summary>
        /// 这是向量，需要跟点（GetPosition）区分
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public Vector3 GetVector(float x, float y)
        {
            // Leaves out the origin, so the result is a direction or offset; GetVector(1, 0) is
            // just battleFieldRight.
            return battleFieldRight * x + battleFieldForward * y;
        }

        public void AddEffect(LJBattleEffect eff)
        {
            effects.Add(eff);
        }

        public void AddSound(LJSound sound)
        {
            sounds.Add(sound);
        }

        /// <summary>
        /// Walks backwards so RemoveAt keeps indices valid. time is the interpolation share in the
        /// battle loops but Time.deltaTime in UpdateBattleEnd.
        /// </summary>
        public void UpdateEffectAndSound(float time)
        {
            for (int i = effects.Count - 1; i >= 0; i--)
            {
                if (effects[i].Update(time))
                {
                    effects[i].UnloadEffect();
                    effects.RemoveAt(i);
                }
            }

            for (int i = sounds.Count - 1; i >= 0; i--)
            {
                if (sounds[i].Update())
                {
                    sounds[i].Unload(false);
                    sounds.RemoveAt(i);
                }
            }
        }

        public void UpdateScreenPrint()
        {
            if (!screenPrint)
            {
                // GetBattleTime is the logic battle's TrueTime, so this fires once more than 8
                // seconds of it have passed.
                if (GetBattleTime() > screenPrintTime)
                {
                    screenPrint = true;
                    if (LJBattle.Instance != null)
                    {
                        LJBattle.Instance.PrintScreen();
                    }
                }
            }
        }

        public float GetBattleTime()
        {
            return (float)Battle.TrueTime;
        }


        /// <summary>
        /// 点击技能按钮
        /// </summary>
        /// <param name="index"></param>
        void OnFighterInputChange(int index)
        {
            // Sets bit index in the pending mask, so several buttons pressed before one logic
            // frame combine. Example: buttons 0 and 2 give 1 | 4 = 5.
            curPlayerInput |= (byte)(1 << index);
        }

        /// <summary>
        /// 点击自动战斗按钮
        /// </summary>
        /// <param name="state"></param>
        void OnAutoBattleChange(bool state)
        {
            // Only stores the wanted state; Update applies and records it if it differs from the
            // last applied one.
            curAutoBattleInput = state;
        }
		
		/// <summary>
        /// 客户端使用道具
        /// </summary>
        /// <param name="index">道具在逻辑层的序号</param>
        public void ClickItem(int index)
        {
            // Stays pending until the next logic frame; a second click before then replaces it.
            curClickedItem = index;
        }


        public void ClickDropItem(int index)
        {
            curClickedDropItem = index;
        }

        public void ClickChangeFighter(int index,int waitIndex)
        {
            curChangeOutFighter = index;
            curChangeInFighter = waitIndex;
        }


        /// <summary>
        /// Highlights fighters whose bit is set in their side's mask. Effects with a skill target
        /// are highlighted when their owner is flagged and paused otherwise. Example: left = 5
        /// (binary 101) highlights left fighters 0 and 2.
        /// </summary>
        public void OnTimeStop(float time, int left, int right)
        {
            LJTimeStopManager.Instance.TimeStop(time);

            leftTimeStopIndex = left;
            rightTimeStopIndex = right;

            for (int i = 0; i < leftFighters.Count; i++)
            {
                if ((1 << i & left) > 0)
                {
                    leftFighters[i].ChangeHighLightShader(true);
                }
            }
            for (int i = 0; i < rightFighters.Count; i++)
            {
                if ((1 << i & right) > 0)
                {
                    rightFighters[i].ChangeHighLightShader(true);
                }
            }

            for (int i = 0; i < effects.Count; i++)
            {
                // Effects without a skill target are neither highlighted nor paused.
                if (null != effects[i].skillTarget)
                {
                    bool isBornLeft = effects[i].SkillUser.IsBornLeft;
                    if (isBornLeft)
                    {
                        if ((1 << effects[i].SkillUser.Index & left) > 0)
                        {
                            effects[i].ChangeHighLightShader(true);
                        }
                        else
                        {
                            effects[i].SetPause(true);
                        }
                    }
                    else
                    {
                        if ((1 << effects[i].SkillUser.Index & right) > 0)
                        {
                            effects[i].ChangeHighLightShader(true);
                        }
                        else
                        {
                            effects[i].SetPause(true);
                        }
                    }
                }
            }
        }

        public bool GetFighterTimeStop(LogicFighter f)
        {
            // False for null or when no time stop is active; otherwise tests the fighter's bit in
            // its side's mask.
            if (null == f || (leftTimeStopIndex == 0 && rightTimeStopIndex == 0))
            {
                return false;
            }
            else if (f.IsBornLeft)
            {
                return ((leftTimeStopIndex & 1 << f.Index) > 0);
            }
            else
            {
                return ((rightTimeStopIndex & 1 << f.Index) > 0);
            }
        }

        /// <summary>
        /// Clears highlights and pauses on all fighters and all effects, not just those OnTimeStop
        /// changed.
        /// </summary>
        public void OnEndTimeStop()
        {
            leftTimeStopIndex = 0;
            rightTimeStopIndex = 0;

            for (int i = 0; i < leftFighters.Count; i++)
            {
                leftFighters[i].ChangeHighLightShader(false);
            }
            for (int i = 0; i < rightFighters.Count; i++)
            {
                rightFighters[i].ChangeHighLightShader(false);
            }

            for (int i = 0; i < effects.Count; i++)
            {
                effects[i].ChangeHighLightShader(false);
                effects[i].SetPause(false);
            }
        }

        public void OnUseBossSkill(float time)
        {
            LJTimeStopManager.Instance.UseBossSkill(time);
        }

        /// <summary>
        /// 由战斗逻辑驱动使用道具
        /// </summary>
        /// <param name="skill"></param>
        public void OnUseItem(LogicSkill skill)
        {
            if (skill == null)
            {
                return;
            }

            // A positive PropType shows floating text 1.5 units above ItemUser, with PropType cast
            // to FloatTextAndNumType.
            LJDtBattleSkillTab skillData = LJBattle.Instance.GetBattleSkill(skill.Id);
            if (skillData.PropType > 0)
            {
                LJDemageShower.Instance.UseItem((FloatTextAndNumType)skillData.PropType, skillData.PropAttr, Instance.ItemUser.entity.Trans.position + Vector3.up * 1.5f, Time.time);
            }

            // The item's action plays on ItemUser against the skill's target.
            ItemUser.ActionPlayer.PlayAction((int)skill.ActionId, skill.SkillTarget);
        }

        public void OnUseItemQuick(int itemid)
        {
            LJUIDataFight.Instance.SetItemQuickUse(itemid);
        }

        public void OnItemIconChange(int index, int id)
        {
            if (id == 0)//技能玩了
            {
                LJUIDataFight.Instance.SetItemRelease(index);
            }
        }

        /// <summary>
        /// index 0 uses the drop at dropIndex; any other index makes it fly with that index and
        /// item id.
        /// </summary>
        public void OnDropItemChange(int index, int dropIndex, int itemId)
        {
            if (index == 0)
            {
                LJRewardBoxManager.Instance.UseItem(dropIndex);
            }
            else
            {
                LJRewardBoxManager.Instance.FlyItem(index, dropIndex, itemId);
            }
        }

        public void OnDropBattleItem(int id, LogicBattleTool.Math.Vector2 pos)
        {
            // Converts the logic field position to world space through GetPosition.
            LJRewardBoxManager.Instance.DropItem(id, GetPosition((float)pos.x, (float)pos.y));
        }

        /// <summary>
        /// Swaps the active slot and the bench slot in place, so the incoming fighter takes the
        /// outgoing one's slot index. The outgoing GameObject is hidden, the incoming one shown,
        /// and blood bars hidden by OnChangeFighterBegin are turned back on.
        /// </summary>
        public void OnChangeFighter(int outIndex, int inIndex)
        {
            LJFighter outF = leftFighters[outIndex];
            LJFighter inF = leftWaitFighters[inIndex];

            
            leftFighters[outIndex] = inF;
            leftWaitFighters[inIndex] = outF;

            if (null != outF && null != outF.entity)
            {
                outF.entity.GameObj.SetActive(false);
                outF.SetBloodBarVis(true);
            }

            if (null != inF && null != inF.entity)
            {
                inF.entity.GameObj.SetActive(true);
                inF.SetBloodBarVis(true);
            }

            LJUIDataFight.Instance.SetHeroUnLock(outIndex, inIndex);
            LJUIDataFight.Instance.SetHeroChangeReplay(outIndex, inIndex,true);
        }

        public void OnChangeFighterBegin(int outindex, int inindex,bool change)
        {
            LJFighter outF = leftFighters[outindex];
            outF.SetBloodBarVis(false);

            LJFighter inF = leftWaitFighters[inindex];
            inF.SetBloodBarVis(false);
        }

        Vector3 FindCameraPosition()
        {
            // Finds the midpoint between the leftmost living left fighter and the rightmost living
            // right fighter, at field y 2.5. Example: xl 3 and xr 9 give GetPosition(6, 2.5). If
            // either side has no living fighter, it returns Vector3.zero.
            float xl = float.MaxValue;
            float xr = float.MinValue;
            bool bl = false;
            bool br = false;
            for (int i = 0; i < leftFighters.Count; ++i)
            {
                if (!leftFighters[i].LogicFighterDate.IsDead && leftFighters[i].LogicFighterDate.Position.x < xl)
                {
                    bl = true;
                    xl = (float)leftFighters[i].LogicFighterDate.Position.x;
                }
            }
            for (int i = 0; i < rightFighters.Count; ++i)
            {
                if (!rightFighters[i].LogicFighterDate.IsDead && rightFighters[i].LogicFighterDate.Position.x > xr)
                {
                    br = true;
                    xr = (float)rightFighters[i].LogicFighterDate.Position.x;
                }
            }
            if (br && bl)
            {
                float xc = (float)((xl + xr) * 0.5f);
                return GetPosition(xc, 2.5f);
            }
            else
            {
                return Vector3.zero; //无意义
            }
        }
        /// <summary>
        /// 召唤武将
        /// </summary>
        /// <param name="f"></param>
        public void OnFighterAdd(LogicFighter f, int id)
        {
            // Builds a scene fighter for a fighter the logic added, from the monster table row for
            // id; an unknown id adds nothing. The new fighter is appended to its side, so its list
            // position must equal f.Index for GetFighter to find it.
            LJDtMonsterTab dtMonster = LJBattle.Instance.GetMonster(id);
            if (dtMonster != null)
            {
                LJFighter fighter = new LJFighter(f, dtMonster.ModelResId, f.Index);

                // This one monster id gets no blood bar.
                if (id == 30003)
                {
                    fighter.SetBloodBarVis(false);
                }
                fighter.InitMonster(dtMonster);
                
                if (f.IsBornLeft)
                {
                    leftFighters.Add(fighter);
                }
                else
                {
                    rightFighters.Add(fighter);
                }

                // Also registered with LJBattle.
                LJBattle.Instance.AddFighter(fighter);
            }
        }

        public void GetAttackDemage(ref List<int> left, ref List<int> right)
        {
            // Both lists are cleared first, then filled with each non-summoned fighter's
            // AttackDemage in list order.
            left.Clear();
            right.Clear();


            for (int i = 0; i < leftFighters.Count; i++)
            {
                if (leftFighters[i].LogicFighterDate.SummonMaster != null)
                    continue;

                left.Add(leftFighters[i].LogicFighterDate.AttackDemage);
            }

            for (int i = 0; i < rightFighters.Count; i++)
            {
                if (rightFighters[i].LogicFighterDate.SummonMaster != null)
                    continue;

                right.Add(rightFighters[i].LogicFighterDate.AttackDemage);
            }
        }


        public void GetAttackDicDemage(ref List<int> left, ref SortedList right)
        {
            // Same as GetAttackDemage, except that right-side values go into a SortedList keyed by
            // TabId, so they come out ordered by TabId rather than by slot.
            left.Clear();
            right.Clear();


            for (int i = 0; i < leftFighters.Count; i++)
            {
                if (leftFighters[i].LogicFighterDate.SummonMaster != null)
                    continue;

                left.Add(leftFighters[i].LogicFighterDate.AttackDemage);
            }

            for (int i = 0; i < rightFighters.Count; i++)
            {
                if (rightFighters[i].LogicFighterDate.SummonMaster != null)
                    continue;

                right.Add(rightFighters[i].TabId, rightFighters[i].LogicFighterDate.AttackDemage);
            }
        }
    }
}
