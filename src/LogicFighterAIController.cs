/*
 * Drives one fighter's battle behaviour as a state machine. Each UpDate call ticks skill
 * cooldowns, may fire the final skill, and then advances the current AIStateBase. When that
 * state's OnUpdate returns true, it is replaced by whatever its OnEndState returns. The states
 * share the controller's fighter, curSkill and MainTarget: OnBeginState usually picks the next
 * skill, and OnUpdate reselects the target each tick. The usual cycle is an opening walk, an
 * approach into range, a cast, and then another approach after a wait. Outside calls for death,
 * revival, fighter swaps, damage interrupts and skill replacement force other transitions, and
 * baseSkillList keeps the loaded skills so replacements can be undone.
 */
using LogicBattleTool;
using LogicBattleTool.Math;
using System.Collections.Generic;

public class LogicFighterAIController
{
    /// <summary>
    /// Base for the controller's states. After installing a state, the controller calls
    /// OnBeginState once, calls OnUpdate every tick until it returns true, and then calls
    /// OnEndState to obtain the next state.
    /// </summary>
    public abstract class AIStateBase
    {
        protected LogicFighterAIController controller;

        public abstract void OnBeginState();
        public abstract bool OnUpdate(FightNumber deltaTime);
        /// <summary>
        /// Returns the state to install next. AIStateMove may instead return the controller's
        /// current state after starting a skill through UseSkill.
        /// </summary>
        public abstract AIStateBase OnEndState();
    }

    /// <summary>
    /// Opening walk. The fighter moves straight toward the opposite side at MoveSpeed whatever the
    /// targets are, until it has advanced far enough or its chosen skill reaches a target.
    /// </summary>
    public class AIStatePreMove : AIStateBase
    {
        public AIStatePreMove(LogicFighterAIController c)
        {
            controller = c;
        }

        public override void OnBeginState()
        {
            // Picks the first ready skill so the range check in OnUpdate has a StandRange to use.
            controller.curSkill = controller.FindSkill();
        }

        public override bool OnUpdate(FightNumber deltaTime)
        {
            Vector2 dir;
            if (controller.fighter.IsBornLeft)
            {
                dir = new Vector2((FightNumber)1, (FightNumber)0);
            }
            else
            {
                dir = new Vector2((FightNumber)(-1), (FightNumber)0);
            }
            controller.fighter.LastPosition = controller.fighter.Position;
            controller.fighter.Position += dir.NormalizedVector() * controller.fighter.MoveSpeed * deltaTime;

            // Movement has already happened by this point, so with no skill or no target the
            // fighter simply keeps walking next tick.
            if (controller.curSkill == null) return false;
            controller.MainTarget = controller.fighter.BattleInstance.FindTarget(controller.fighter, controller.curSkill.SkillMainTarget);
            if (controller.MainTarget == null) return false;
            // Adding the target's bodyRadius measures the stand range to the edge of the target's
            // body rather than to its centre.
            FightNumber range = controller.curSkill.StandRange + controller.MainTarget.bodyRadius;
            if (controller.fighter.IsBornLeft)
            {
                // Left-born fighters finish once x exceeds PreMoveLength.
                if (controller.fighter.Position.x - LogicBattle.BattleTool.PreMoveLength > (FightNumber)0) return true;
            }
            else
            {
                // Right-born fighters finish once x drops below 21 minus PreMoveLength; with
                // PreMoveLength 3, for example, that means x below 18.
                if ((FightNumber)0 < (FightNumber)21 - LogicBattle.BattleTool.PreMoveLength - controller.fighter.Position.x) return true;
            }

            // Comparing squared lengths avoids a square root. The walk also ends early once the
            // target is already within the stand range.
            if ((FightNumber)0 < range * range - (controller.MainTarget.Position - controller.fighter.Position).SqrLength()) return true;
            return false;
        }

        public override AIStateBase OnEndState()
        {
            // Moves on without a post-skill wait because nothing has been cast yet.
            return new AIStateMove(controller, false);
        }
    }

    /// <summary>
    /// Walks the fighter toward x = 0 before it is swapped for CurChangeFighter. It always
    /// decreases x, whichever side the fighter was born on.
    /// </summary>
    public class AIStateOut : AIStateBase
    {
        public AIStateOut(LogicFighterAIController c)
        {
            controller = c;
        }

        public override void OnBeginState()
        {

        }

        public override bool OnUpdate(FightNumber deltaTime)
        {
            controller.fighter.LastPosition = controller.fighter.Position;
            controller.fighter.Position.x -= controller.fighter.MoveSpeed * deltaTime;
            controller.fighter.Position.x = controller.fighter.Position.x;
            // Clamping at 0 makes the swap happen exactly at the edge.
            if (controller.fighter.Position.x < (FightNumber)0)
            {
                controller.fighter.Position.x = (FightNumber)0;
                return true;
            }
            return false;
        }

        public override AIStateBase OnEndState()
        {
            // The swap runs only once x = 0 is reached. Clearing CurChangeFighter stops
            // AIStateSkill.OnEndState from sending the fighter out again later.
            controller.fighter.BattleInstance.ChangeFighter(controller.fighter, controller.CurChangeFighter);
            controller.CurChangeFighter = null;
            // Restarts the cycle with the opening walk.
            return new AIStatePreMove(controller);
        }
    }

    /// <summary>
    /// Idle state for a dead fighter. OnUpdate never returns true, so only SetFighterRevival leaves
    /// this state.
    /// </summary>
    public class AIStateDead : AIStateBase
    {
        public AIStateDead(LogicFighterAIController c)
        {
            controller = c;
        }

        public override void OnBeginState()
        {
            // Drops the skill that was being chosen or cast at death.
            controller.curSkill = null;
        }

        public override bool OnUpdate(FightNumber deltaTime)
        {
            return false;
        }

        public override AIStateBase OnEndState()
        {
            return new AIStateMove(controller, false);
        }
    }

    /// <summary>
    /// Approach state. It waits out the previous skill's recovery, walks straight at MainTarget
    /// until within the chosen skill's range, and then starts the skill through OnEndState.
    /// </summary>
    public class AIStateMove : AIStateBase
    {
        public AIStateMove(LogicFighterAIController c, bool needwait)
        {
            controller = c;
            needWait = needwait;
        }

        public override void OnBeginState()
        {
            // The wait is read from the skill just cast, before FindSkill below replaces curSkill.
            // WaitTime is multiplied by ActionSpeed, so a larger ActionSpeed means a longer wait.
            if (needWait && controller.curSkill != null)
            {
                waitTime = controller.curSkill.WaitTime * controller.fighter.ActionSpeed;
            }

            // The wait is measured on the fighter's ActionTime clock from this moment.
            waitStartTime = controller.fighter.ActionTime;
            controller.curSkill = controller.FindSkill();
        }

        public override bool OnUpdate(FightNumber deltaTime)
        {
            // The target is re-found every tick, so the approach follows a moving or changing
            // target. With no target the state just waits.
            controller.MainTarget = controller.fighter.BattleInstance.FindTarget(controller.fighter, controller.curSkill.SkillMainTarget);
            if (controller.MainTarget == null) return false;
            // Any queued special skill fires here, on a tick that has a target.
            controller.UseSpecialSkill();

            bool usePreSkill = false;
            bool moveFinish = false;
            bool waitOk = false;
            Vector2 offset = controller.MainTarget.Position - controller.fighter.Position;
            controller.fighter.LastPosition = controller.fighter.Position;
            // With needWait false, waitTime stays 0, so waiting ends as soon as ActionTime passes
            // the start time.
            if (controller.fighter.ActionTime > waitStartTime + waitTime)
            {
                waitOk = true;
            }

            // Only on the first tick after the wait ends, a target already inside Range (not
            // StandRange) lets the skill start without more movement.
            if (waitOk && isFirse)
            {
                isFirse = false;
                FightNumber range = controller.curSkill.Range + controller.MainTarget.bodyRadius;
                if (offset.SqrLength() < range * range)
                {
                    usePreSkill = true;
                }
            }
            // In DUNGEON, BOSS and AllianceBoss battles the fighter closes to StandRange instead
            // of Range before it stops.
            FightNumber cardRang = controller.curSkill.Range;
            if (controller.fighter.BattleInstance.BattleType == BattleType.DUNGEON
                || controller.fighter.BattleInstance.BattleType == BattleType.BOSS
                || controller.fighter.BattleInstance.BattleType == BattleType.AllianceBoss)
            {

                cardRang = controller.curSkill.StandRange;
            }

            FightNumber range2 = cardRang + controller.MainTarget.bodyRadius;
            // Middle-stand fighters that are not summons shift their stop distance by (Index - 2)
            // * 5 * float0_1, floored at 5 * float0_1. Index 4 adds 10 * float0_1 and Index 0
            // subtracts the same amount. CanUseSkill applies the identical adjustment.
            if (controller.fighter.fighterStandType == FighterStandType.Middle && controller.fighter.SummonMaster == null)
            {
                range2 += (FightNumber)((controller.fighter.Index - 2) * 5) * FightNumber.float0_1;
                if (range2 < (FightNumber)5 * FightNumber.float0_1)
                {
                    range2 = (FightNumber)5 * FightNumber.float0_1;
                }
            }
            // Outside the stop distance the fighter steps MoveSpeed * deltaTime straight toward
            // the target. The step is not clipped, so the fighter can end slightly inside the
            // range.
            if (offset.SqrLength() > range2 * range2)
            {
                controller.fighter.Position += offset.NormalizedVector() * controller.fighter.MoveSpeed * deltaTime;
            }
            else
            {
                moveFinish = true;
            }
            // Finishes only after the wait, and then either through the one-time in-range check or
            // once movement has stopped.
            return waitOk && (usePreSkill || moveFinish);
        }

        /// <summary>
        /// Before casting, looks for a same-side teammate that is moving, is not already
        /// sidestepping, and is within HeroRadiusSqr. If one is found, the fighter sidesteps
        /// instead of casting, so stacked fighters spread out.
        /// </summary>
        public override AIStateBase OnEndState()
        {
            //检测是否有人一起移动
            bool moveTogether = false;
            bool isMoveUp = false;
            if (controller.fighter.IsLeft)
            {
                var fighters = controller.fighter.BattleInstance.LeftActiveFighters;
                for (int i = 0; i < fighters.Count; i++)
                {
                    if (fighters[i].MoveSpeed > FightNumber.float0_0_0_1 && !fighters[i].AiController.isAdjustMoving && controller.fighter.Index != fighters[i].Index)
                    {
                        if ((controller.fighter.Position - fighters[i].Position).SqrLength() < LogicBattle.BattleTool.HeroRadiusSqr)
                        {
                            moveTogether = true;
                            // On the left side the fighter sidesteps up when it is above the
                            // teammate.
                            isMoveUp = controller.fighter.Position.y > fighters[i].Position.y;
                            break;
                        }
                    }
                }
            }
            else
            {
                var fighters = controller.fighter.BattleInstance.RightActiveFighters;
                for (int i = 0; i < fighters.Count; i++)
                {
                    if (fighters[i].MoveSpeed > FightNumber.float0_0_0_1 && !fighters[i].AiController.isAdjustMoving && controller.fighter.Index != fighters[i].Index)
                    {
                        if ((controller.fighter.Position - fighters[i].Position).SqrLength() < LogicBattle.BattleTool.HeroRadiusSqr)
                        {
                            moveTogether = true;
                            // The right side uses the reversed comparison.
                            isMoveUp = controller.fighter.Position.y < fighters[i].Position.y;
                            break;
                        }
                    }
                }
            }

            if (moveTogether)
            {
                return new AIStateAdjustMove(controller, isMoveUp);
            }

            // UseSkill installs and begins an AIStateSkill when the skill is usable. Otherwise
            // curState is still this state; it is returned, and UpDate begins it again, which
            // restarts the wait and the skill choice while isFirse stays false.
            controller.UseSkill(controller.curSkill);
            return controller.curState;
        }

        /// <summary>
        /// needWait selects whether OnBeginState loads a post-skill wait. isFirse limits the early
        /// in-range check to one tick. waitStartTime holds MaxValue until OnBeginState sets it.
        /// </summary>
        private bool needWait = false;
        private bool isFirse = true;
        private FightNumber waitStartTime = FightNumber.MaxValue;
        private FightNumber waitTime = (FightNumber)0;
    }

    /// <summary>
    /// Sidestep state. It moves the fighter around MainTarget by a small angle at the same
    /// distance, so teammates standing on the same spot separate.
    /// </summary>
    public class AIStateAdjustMove : AIStateBase
    {
        public AIStateAdjustMove(LogicFighterAIController c, bool up)
        {
            controller = c;
            isMoveUp = up;
        }

        public override void OnBeginState()
        {
            // Works on the vector from target to fighter, so the rotated vector plus the target
            // position gives a point at the same distance from the target.
            Vector2 v = controller.fighter.Position - controller.MainTarget.Position;
            FightNumber length = v.Length();
            FightNumber tempLength = length;
            // The floor of 1 applies only to the angle. The angle shrinks with distance so the arc
            // stays near AdjustMoveLenght: at distance 4 it is AdjustMoveAngle * AdjustMoveLenght
            // / 4, and at 0.5 it equals the angle used at 1.
            if (tempLength < (FightNumber)1) tempLength = (FightNumber)1;
            FightNumber angle = LogicBattle.BattleTool.AdjustMoveAngle * (LogicBattle.BattleTool.AdjustMoveLenght / tempLength);
            targetPosition = v.Rotation(isMoveUp ? -angle : angle) * length + controller.MainTarget.Position;
            // Marks this fighter so that other fighters' AIStateMove.OnEndState ignores it while
            // it sidesteps.
            controller.isAdjustMoving = true;
        }

        public override bool OnUpdate(FightNumber deltaTime)
        {
            Vector2 offset = targetPosition - controller.fighter.Position;
            controller.fighter.LastPosition = controller.fighter.Position;
            FightNumber speed = controller.fighter.MoveSpeed * deltaTime;
            // Takes steps of MoveSpeed * deltaTime until the remaining offset is within one step;
            // that final partial step is not taken.
            if (offset.SqrLength() > speed * speed)
            {
                controller.fighter.Position += offset.NormalizedVector() * speed;
                return false;
            }
            return true;
        }

        public override AIStateBase OnEndState()
        {
            // The flag is cleared only here, after which other fighters consider this one again.
            controller.isAdjustMoving = false;
            return new AIStateMove(controller, false);
        }

        private Vector2 targetPosition;
        public bool isMoveUp;
    }

    /// <summary>
    /// Casting state. It records targets at the start, fires each damage event once as skill time
    /// passes its damage time, and ends after EndTime.
    /// </summary>
    public class AIStateSkill : AIStateBase
    {
        public AIStateSkill(LogicFighterAIController c, ushort energy)
        {
            controller = c;
            // Splits the drained energy into the bands above one and two FinalSkillEnergy, each
            // clamped to 0..FinalSkillEnergy. If FinalSkillEnergy were 100, energy 250 gives left
            // 100 and right 50, so CostEnergyLevel = Level * (EnergyPower2 + EnergyPower3 * 0.5).
            // curSkill must already be the cast skill, which UseSkill ensures.
            int left = energy - LogicBattle.BattleTool.FinalSkillEnergy;
            int right = energy - LogicBattle.BattleTool.FinalSkillEnergy * 2;
            if (left < 0) left = 0;
            if (left > LogicBattle.BattleTool.FinalSkillEnergy) left = LogicBattle.BattleTool.FinalSkillEnergy;
            if (right < 0) right = 0;
            if (right > LogicBattle.BattleTool.FinalSkillEnergy) right = LogicBattle.BattleTool.FinalSkillEnergy;


            controller.curSkill.CostEnergyLevel = (FightNumber)controller.curSkill.Level * (LogicBattle.BattleTool.EnergyPower2 * (FightNumber)left / (FightNumber)(int)LogicBattle.BattleTool.FinalSkillEnergy + LogicBattle.BattleTool.EnergyPower3 * (FightNumber)right / (FightNumber)(int)LogicBattle.BattleTool.FinalSkillEnergy);
        }

        public override void OnBeginState()
        {
            // The cooldown starts when the cast begins, not when it ends. The hit flags and target
            // list are rebuilt so that their indexes match DemageTarget.
            skillTime = (FightNumber)0;
            controller.fighter.SkillStartPosition = controller.fighter.Position;
            controller.isUsingSkill = true;
            controller.curSkill.CoolDownNow = controller.curSkill.CoolDown;
            controller.curSkill.IsDemage.Clear();
            controller.curSkill.SkillTarget.Clear();
            // With IsTargetSame, each damage entry is resolved against the first target already
            // chosen (MainTarget for the first entry), so several entries may pick the same
            // fighter.
            if (controller.curSkill.IsTargetSame)
            {
                for (int i = 0; i < controller.curSkill.DemageTarget.Count; i++)
                {
                    LogicFighter temp = controller.fighter.BattleInstance.FindTarget(
                        controller.fighter,
                        controller.curSkill.DemageTarget[i],
                        controller.curSkill.SkillTarget.Count > 0 ? controller.curSkill.SkillTarget[0] : controller.MainTarget);
                    controller.curSkill.SkillTarget.Add(temp);
                    controller.curSkill.IsDemage.Add(false);
                }
            }
            else
            {
                // Otherwise, copies of both sides' active lists serve as candidate pools. Each
                // chosen fighter is removed from them so that later entries pick different
                // fighters.
                List<LogicFighter> targets = new List<LogicFighter>();
                List<LogicFighter> targets2 = new List<LogicFighter>();
                for (int i = 0; i < controller.fighter.BattleInstance.LeftActiveFighters.Count; i++)
                {
                    targets.Add(controller.fighter.BattleInstance.LeftActiveFighters[i]);
                }
                for (int i = 0; i < controller.fighter.BattleInstance.RightActiveFighters.Count; i++)
                {
                    targets2.Add(controller.fighter.BattleInstance.RightActiveFighters[i]);
                }
                for (int i = 0; i < controller.curSkill.DemageTarget.Count; i++)
                {
                    LogicFighter temp = controller.fighter.BattleInstance.FindTarget(
                        controller.fighter,
                        controller.curSkill.DemageTarget[i],
                        controller.curSkill.SkillTarget.Count > 0 ? controller.curSkill.SkillTarget[0] : controller.MainTarget,
                        targets,
                        targets2);
                    targets.Remove(temp);
                    targets2.Remove(temp);
                    controller.curSkill.SkillTarget.Add(temp);
                    controller.curSkill.IsDemage.Add(false);
                }
            }
            controller.fighter.FighterSkillBegin(controller.curSkill);
        }

        public override bool OnUpdate(FightNumber deltaTime)
        {
            // Skill time runs at deltaTime / ActionSpeed, the same scale as cooldowns, so a larger
            // ActionSpeed stretches the cast.
            skillTime += deltaTime / controller.fighter.ActionSpeed;
            // Each DemageTime entry fires once, on the first tick after its [0] time has passed,
            // against the target at the same index. This relies on SkillTarget having at least as
            // many entries as DemageTime.
            for (int i = 0; i < controller.curSkill.DemageTime.Count; i++)
            {
                if (skillTime - controller.curSkill.DemageTime[i][0] > (FightNumber)0 && !controller.curSkill.IsDemage[i])
                {
                    // Skills with positive Ep grant energy on every hit: the skill's Ep, then the
                    // EnergyExtra attribute, each scaled by EnergeRate and truncated to int,
                    // capped at MaxEnergy. For example, Ep 10 with rate 1 and extra 2 adds 12.
                    if (controller.curSkill.Ep > 0)
                    {
                        controller.fighter.Ep = (int)((FightNumber)controller.fighter.Ep + (FightNumber)controller.curSkill.Ep * controller.BattleInstance.EnergeRate);
                        controller.fighter.Ep = (int)((FightNumber)controller.fighter.Ep + controller.fighter.AttributeFinal[(int)FighterAttribute.EnergyExtra] * controller.BattleInstance.EnergeRate);
                        if (controller.fighter.Ep > LogicBattle.BattleTool.MaxEnergy)
                        {
                            controller.fighter.Ep = LogicBattle.BattleTool.MaxEnergy;
                        }
                        controller.fighter.FighterEnergyChange();
                    }
                    // Only the first hit of a non-normal skill calls GuardDamage.
                    if (i == 0 && controller.curSkill.SkillUseType != SkillType.NORMAL_ATTACK)
                    {
                        controller.fighter.BattleInstance.DemageManager.GuardDamage(controller.fighter);
                    }
                    controller.curSkill.IsDemage[i] = true;
                    controller.fighter.BattleInstance.DemageManager.AddDemageEvent(controller.curSkill, controller.fighter, controller.curSkill.SkillTarget[i], i);
                }
            }

            // Ends once skill time passes EndTime, even if a damage time lies beyond it.
            return (skillTime - controller.curSkill.EndTime > (FightNumber)0);
        }

        public override AIStateBase OnEndState()
        {
            // A pending fighter swap takes priority and walks the fighter out right after the
            // cast. Otherwise the fighter returns to the approach with the post-skill wait.
            controller.isUsingSkill = false;
            if (controller.CurChangeFighter != null)
            {
                return new AIStateOut(controller);
            }

            return new AIStateMove(controller, true);
        }

        private FightNumber skillTime;
    }

    /// <summary>
    /// Loads skills in priority order: OtherSkills from last to first, then the normal attack at
    /// the end, which FindSkill uses as its fallback. The init flag chooses between the opening
    /// walk and a direct approach.
    /// </summary>
    public LogicFighterAIController(LogicFighter f, bool init)
    {
        fighter = f;
        LogicSkill skill;
        for (int i = fighter.OtherSkills.Count - 1; i >= 0; i--)
        {
            if (fighter.OtherSkills[i].battleSkillId > 0)
            {
                skill = LogicBattle.BattleTool.LoadSkill(fighter.OtherSkills[i].battleSkillId, fighter.OtherSkills[i].skillLevel, fighter.OtherSkills[i]);
                // baseSkillList and skillList start out holding the same objects, so restoring by
                // reference later keeps their cooldown state.
                baseSkillList.Add(skill);
                skillList.Add(skill);
            }
        }
        skill = LogicBattle.BattleTool.LoadSkill(fighter.NormalAttack.battleSkillId, fighter.NormalAttack.skillLevel, null);
        baseSkillList.Add(skill);
        skillList.Add(skill);


        baseFinalSkill = LogicBattle.BattleTool.LoadSkill(fighter.FinalSkill.battleSkillId, fighter.FinalSkill.skillLevel, null);
        finalSkill = baseFinalSkill;
        // fighterSkillLevels gets the final skill level at index 0, followed by the OtherSkills
        // levels in their original order. The index arguments of ChangeSkill read from this list.
        fighter.fighterSkillLevels.Add(fighter.FinalSkill.skillLevel);
        for (int i = 0; i < fighter.OtherSkills.Count; i++)
        {
            fighter.fighterSkillLevels.Add(fighter.OtherSkills[i].skillLevel);
        }

        if (init)
        {
            curState = new AIStatePreMove(this);
        }
        else
        {
            curState = new AIStateMove(this, false);
        }
        curState.OnBeginState();
    }

    /// <summary>
    /// Resets every skill's cooldown to its battle-start value, drops any pending swap, and
    /// restarts with the opening walk.
    /// </summary>
    public void ReInit()
    {
        for (int i = 0; i < skillList.Count; i++)
        {
            if (skillList[i] != null)
            {
                skillList[i].CoolDownNow = skillList[i].BattleBeginCoolDown;
            }
        }

        if (finalSkill != null)
        {
            finalSkill.CoolDownNow = finalSkill.BattleBeginCoolDown;
        }

        CurChangeFighter = null;
        curState = new AIStatePreMove(this);
        curState.OnBeginState();
    }

    /// <summary>
    /// One tick: cooldowns first, then the final-skill check, then the current state. A final skill
    /// started here replaces curState before that state updates.
    /// </summary>
    public void UpDate(FightNumber deltaTime, bool issilent)
    {
        slient = issilent;
        if (finalSkill != null)
        {
            // Cooldowns fall at deltaTime / ActionSpeed and are clamped at 0.
            finalSkill.CoolDownNow -= deltaTime / fighter.ActionSpeed;
            if (finalSkill.CoolDownNow < (FightNumber)0)
            {
                finalSkill.CoolDownNow = (FightNumber)0;
            }
        }

        for (int i = 0; i < skillList.Count; i++)
        {
            if (skillList[i] == null)
            {
                continue;
            }

            skillList[i].CoolDownNow -= deltaTime / fighter.ActionSpeed;
            if (skillList[i].CoolDownNow < (FightNumber)0)
            {
                skillList[i].CoolDownNow = (FightNumber)0;
            }
        }

        //如果官方玩家 特殊处理 使用输入的大招 因为自动播放回放
        if (fighter.IsLeft && fighter.BattleInstance.BattleType != BattleType.PVP && (!fighter.BattleInstance.IsAutoBattle))
        {
            // PlayerInput is a bitmask with one bit per fighter Index, and << binds tighter than
            // &. For Index 2 the tested bit is 1 << 2 = 4.
            if ((fighter.BattleInstance.PlayerInput & 1 << fighter.Index) > 0)
            {
                UseSkill(finalSkill);
            }
        }
        else if (CheckUseFinalSkill())
        {
            // UseSkill still applies CanUseSkill, so a final skill that is ready but out of range
            // waits for a later tick.
            UseSkill(finalSkill);
        }


        // A finished state is replaced by its successor. AIStateSkill is not begun here because
        // UseSkill has already begun it.
        if (curState.OnUpdate(deltaTime))
        {
            curState = curState.OnEndState();
            if (!(curState is AIStateSkill))
            {
                curState.OnBeginState();
            }
        }
    }

    /// <summary>
    /// Starts a skill immediately, abandoning the running state, if CanUseSkill passes for the
    /// target picked by the skill's main-target rule.
    /// </summary>
    public void UseSkill(LogicSkill skill)
    {
        if (skill == null) return;
        LogicFighter mainTarget = fighter.BattleInstance.FindTarget(fighter, skill.SkillMainTarget);
        if (!CanUseSkill(skill, mainTarget))
        {
            return;
        }

        ushort energy = 0;
        // A negative Ep marks a skill that costs energy. The whole current energy is drained, not
        // just -Ep, and passed to AIStateSkill to scale CostEnergyLevel.
        if (skill.Ep < 0)
        {
            energy = ((ushort)fighter.Ep);
            fighter.Ep = 0;
            fighter.FighterEnergyChange();
        }

        // The AIStateSkill constructor and OnBeginState read MainTarget and curSkill, so both must
        // be set first.
        MainTarget = mainTarget;
        curSkill = skill;
        curState = new AIStateSkill(this, energy);
        curState.OnBeginState();
        // Final skills stop time in PVP and AllianceWorld battles and for any left-side fighter.
        // Right-side bosses outside PVP also trigger UseBossSkill.
        if (skill.SkillUseType == SkillType.FINAL_SKILL)
        {
            if (fighter.BattleInstance.BattleType == BattleType.PVP || fighter.BattleInstance.BattleType == BattleType.AllianceWorld
                || fighter.IsLeft)
            {
                fighter.BattleInstance.TimeStop(skill.StopTime * fighter.ActionSpeed, fighter.Index, fighter.IsLeft);
            }

            if (fighter.BattleInstance.BattleType != BattleType.PVP && !fighter.IsLeft && fighter.IsBoss)
            {
                fighter.BattleInstance.UseBossSkill((float)(skill.StopTime * fighter.ActionSpeed));
            }
        }
        fighter.LastPosition = fighter.Position;
    }

    public bool CanUseFinalSkill()
    {
        return CanUseSkill(finalSkill);
    }

    public bool CanUseSkill(LogicSkill skill)
    {
        if (skill == null) return false;
        LogicFighter mainTarget = fighter.BattleInstance.FindTarget(fighter, skill.SkillMainTarget);
        return CanUseSkill(skill, mainTarget);
    }

    /// <summary>
    /// Checks run in order. Silence and taunt allow only the normal attack, and a time stop owned
    /// by the other side blocks everything. Action ability, target presence, range and energy are
    /// checked after that.
    /// </summary>
    private bool CanUseSkill(LogicSkill skill, LogicFighter target)
    {
        if (skill == null)
        {
            return false;
        }

        if (slient && skill.SkillUseType != SkillType.NORMAL_ATTACK)
        {
            return false;
        }

        if (skill.SkillUseType != SkillType.NORMAL_ATTACK && fighter.TauntTarget != null)
        {
            return false;
        }

        if (fighter.BattleInstance.IsTimeStop && fighter.IsLeft != fighter.BattleInstance.IsLeftTimeStop)
        {
            return false;
        }
        if (!fighter.CanAction)
        {
            return false;
        }

        if (target == null)
        {
            return false;
        }
        // Range is measured to the target's body edge with the same middle-stand adjustment as
        // AIStateMove. Range is used here even in battles where AIStateMove stops at StandRange.
        FightNumber realRange = skill.Range + target.bodyRadius;
        if (fighter.fighterStandType == FighterStandType.Middle && fighter.SummonMaster == null)
        {
            realRange += (FightNumber)((fighter.Index - 2) * 5) * FightNumber.float0_1;
            if (realRange < (FightNumber)5 * FightNumber.float0_1)
            {
                realRange = (FightNumber)5 * FightNumber.float0_1;
            }
        }

        if ((target.Position - fighter.Position).SqrLength() > realRange * realRange)
        {
            return false;
        }

        // Energy-costing skills need at least -Ep energy; for example, Ep -100 requires 100.
        if (skill.Ep < 0 && fighter.Ep < -skill.Ep)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Queues a one-shot skill for the next UseSpecialSkill call; a second call before then
    /// replaces the queued skill.
    /// </summary>
    public void AddSpecialSkill(LogicSkill skill)
    {
        specialSkill = skill;
    }

    /// <summary>
    /// Interrupts only while casting. The cast stops if the incoming skill interrupts and the
    /// current skill is interruptible. It also stops if the damage exceeds MaxHp * InterruptDemage
    /// and the current skill breaks on damage; damage arrives negative, hence -demage.
    /// </summary>
    public void OnDemage(LogicSkill skill, FightNumber demage)
    {
        if (curSkill != null && isUsingSkill)
        {
            if ((skill.IsInterrupt && curSkill.IsInterrupted)
             || (curSkill.IsDemageInterrupted && -demage > fighter.AttributeFinal[(int)FighterAttribute.MaxHp] * LogicBattle.BattleTool.InterruptDemage))
            {
                StopSkillNow();
            }
        }
    }

    /// <summary>
    /// Cancels the current cast, except that a normal attack is kept when the cause is SILENT or
    /// TAUNT, since CanUseSkill still allows it in those states.
    /// </summary>
    public void StopSkill(BuffStateType curBuffState = BuffStateType.NORMAL_MIN)
    {
        fighter.LastPosition = fighter.Position;
        if (curSkill != null && isUsingSkill)
        {
            if (curSkill.SkillUseType == SkillType.NORMAL_ATTACK)
            {
                if (curBuffState == BuffStateType.SILENT || curBuffState == BuffStateType.TAUNT)
                {
                    return;
                }
            }
            StopSkillNow();
        }
    }

    /// <summary>
    /// Replaces every skill with id skill1 by a freshly loaded skill2 at the same level. The swap
    /// is counted in changeSkillCount so that ReChangeSkill knows whether to stop the cast.
    /// </summary>
    public void ChangeSkill(int skill1, int skill2)
    {
        StopSkill();
        changeSkillCount++;
        if (finalSkill != null && finalSkill.Id == skill1)
        {
            finalSkill = LogicBattle.BattleTool.LoadSkill(skill2, finalSkill.Level, null);
        }

        for (int i = 0; i < skillList.Count; i++)
        {
            if (skillList[i] != null && skillList[i].Id == skill1)
            {
                skillList[i] = LogicBattle.BattleTool.LoadSkill(skill2, skillList[i].Level, null);
            }
        }

        ReFindSkill();
    }

    /// <summary>
    /// Same swap, but the level comes from fighterSkillLevels[index], or 0 if index is out of
    /// range. When buffIndex is given and valid, specialBuffLevel is set from
    /// fighterSkillLevels[buffIndex]; otherwise a given buffIndex leaves specialBuffLevel at
    /// int.MaxValue.
    /// </summary>
    public void ChangeSkill(int skill1, int skill2, int index, int buffIndex = int.MaxValue)
    {
        int level = 0;
        if (index >= 0 && index < fighter.fighterSkillLevels.Count)
        {
            level = fighter.fighterSkillLevels[index];
        }

        int level2 = int.MaxValue;
        if (buffIndex != int.MaxValue && buffIndex >= 0 && buffIndex < fighter.fighterSkillLevels.Count)
        {
            level2 = fighter.fighterSkillLevels[buffIndex];
        }

        StopSkill();
        changeSkillCount++;
        if (finalSkill != null && finalSkill.Id == skill1)
        {
            finalSkill = LogicBattle.BattleTool.LoadSkill(skill2, level, null);
            if (buffIndex != int.MaxValue)
            {
                finalSkill.specialBuffLevel = level2;
            }
        }

        for (int i = 0; i < skillList.Count; i++)
        {
            if (skillList[i] != null && skillList[i].Id == skill1)
            {
                skillList[i] = LogicBattle.BattleTool.LoadSkill(skill2, level, null);
                if (buffIndex != int.MaxValue)
                {
                    skillList[i].specialBuffLevel = level2;
                }
            }
        }

        ReFindSkill();
    }

    /// <summary>
    /// Undoes all swaps at once; the cast is stopped only if a swap was recorded.
    /// </summary>
    public void ReChangeSkill()
    {
        if (changeSkillCount > 0)
        {
            StopSkill();
        }
        changeSkillCount = 0;
        finalSkill = baseFinalSkill;
        // This restores by position. Entries inserted by AddSkill sit in front of the base
        // entries, so restored slots are aligned from the end of the list.
        int offset = skillList.Count - baseSkillList.Count;
        for (int i = 0; i < baseSkillList.Count; i++)
        {
            if (i + offset >= 0)
            {
                skillList[i + offset] = baseSkillList[i];
            }
        }

        ReFindSkill();
    }

    /// <summary>
    /// Undoes the swap of one skill id, matched against the original skills. The counter drops by
    /// one with no floor.
    /// </summary>
    public void ReChangeSkill(int skill1)
    {
        changeSkillCount--;
        StopSkill();
        if (baseFinalSkill != null && baseFinalSkill.Id == skill1)
        {
            finalSkill = baseFinalSkill;
        }
        int offset = skillList.Count - baseSkillList.Count;
        for (int i = 0; i < baseSkillList.Count; i++)
        {
            if (baseSkillList[i] != null && baseSkillList[i].Id == skill1 && i + offset >= 0)
            {
                skillList[i + offset] = baseSkillList[i];
            }
        }

        ReFindSkill();
    }

    /// <summary>
    /// Added skills go to the front of skillList, so FindSkill tries them first.
    /// </summary>
    public void AddSkill(int id, int level)
    {
        StopSkill();
        skillList.Insert(0, LogicBattle.BattleTool.LoadSkill(id, level, null));
        ReFindSkill();
    }

    /// <summary>
    /// Removes only the last entry with the given id, and does not reselect curSkill.
    /// </summary>
    public void RemoveSkill(int id)
    {
        int removeIndex = -1;
        for (int i = 0; i < skillList.Count; i++)
        {
            if (skillList[i].Id == id)
            {
                removeIndex = i;
            }
        }
        if (removeIndex > -1)
        {
            skillList.RemoveAt(removeIndex);
        }
    }

    /// <summary>
    /// Makes every skill with the given id ready at once.
    /// </summary>
    public void RefreshSkillCd(int id)
    {
        if (finalSkill != null && finalSkill.Id == id)
        {
            finalSkill.CoolDownNow = (FightNumber)0;
        }

        for (int i = 0; i < skillList.Count; i++)
        {
            if (skillList[i].Id == id)
            {
                skillList[i].CoolDownNow = (FightNumber)0;
            }
        }
    }

    /// <summary>
    /// Forced end of a cast. The fighter goes straight to the approach with the skill's wait, and
    /// the fighter is told the skill has ended.
    /// </summary>
    private void StopSkillNow()
    {
        isUsingSkill = false;
        curState = new AIStateMove(this, true);
        curState.OnBeginState();
        fighter.FighterSkillEnd();
    }

    /// <summary>
    /// Fires the queued special skill at once: each damage index gets its own target and an
    /// immediate damage event, and then the queue is cleared.
    /// </summary>
    public void UseSpecialSkill()
    {
        if (specialSkill != null)
        {
            specialSkill.SkillTarget.Clear();
            for (int i = 0; i < specialSkill.DemageTime.Count; i++)
            {
                specialSkill.SkillTarget.Add(fighter.BattleInstance.FindTarget(fighter, specialSkill.DemageTarget[i]));
                fighter.BattleInstance.DemageManager.AddDemageEvent(specialSkill, fighter, specialSkill.SkillTarget[i], i);
            }
            fighter.FighterSkillBegin(specialSkill);
            specialSkill = null;
        }
    }

    /// <summary>
    /// Variant that aims every damage event at damager, so SkillTarget holds only that one entry.
    /// </summary>
    public void UseSpecialSkill(LogicFighter damager)
    {
        if (specialSkill != null)
        {
            specialSkill.SkillTarget.Clear();
            specialSkill.SkillTarget.Add(damager);
            fighter.FighterSkillBegin(specialSkill);

            for (int i = 0; i < specialSkill.DemageTime.Count; i++)
            { 
                fighter.BattleInstance.DemageManager.AddDemageEvent(specialSkill, fighter, damager, i);
            }
            specialSkill = null;
        }
    }

    /// <summary>
    /// Returns the first skill in skillList order whose cooldown is under float0_1, skipping
    /// non-normal skills while silenced. Under taunt, or when nothing is ready, it returns the last
    /// entry, which the constructor fills with the normal attack.
    /// </summary>
    LogicSkill FindSkill()
    {
        if (fighter.TauntTarget == null)
        {
            for (int i = 0; i < skillList.Count; i++)
            {
                if (skillList[i] != null && skillList[i].CoolDownNow < FightNumber.float0_1)
                {
                    if (skillList[i].SkillUseType == SkillType.NORMAL_ATTACK || !slient)
                    {
                        return skillList[i];
                    }
                }
            }
        }

        return skillList[skillList.Count - 1];
    }
    /// <summary>
    /// Looks up a skill by id, checking the final skill first.
    /// </summary>
    public LogicSkill FindSkill(int id)
    {
        if (id == finalSkill.Id)
        {
            return finalSkill;
        }
        for (int i = 0; i < skillList.Count; i++)
        {
            if (id == skillList[i].Id)
            {
                return skillList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Allows the final skill once energy reaches -Ep. For skill id 24 it also requires the
    /// MainTarget's Hp to be below MaxHp * 3 * float0_1.
    /// </summary>
    bool CheckUseFinalSkill()
    {
        if (finalSkill != null && fighter.Ep >= -finalSkill.Ep)
        {
            //吸血大招的特殊处理
            if (finalSkill.Id == 24)
            {
                if (MainTarget == null)
                {
                    return false;
                }

                if ((FightNumber)MainTarget.Hp < (MainTarget.AttributeFinal[(int)FighterAttribute.MaxHp] * (FightNumber)3 * FightNumber.float0_1))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }

    void ReFindSkill()
    {
        curSkill = FindSkill();
    }    

    /// <summary>
    /// Queues a swap. If a skill is being cast, the walk-out waits until AIStateSkill ends;
    /// otherwise it starts now.
    /// </summary>
    public void ChangeFighter(LogicFighter f)
    {
        CurChangeFighter = f;
        if (!(curState is AIStateSkill))
        {
            curState = new AIStateOut(this);
            curState.OnBeginState();
        }
    }

    /// <summary>
    /// Repeated calls keep the existing dead state instead of building a new one.
    /// </summary>
    public void SetFighterDead()
    {
        if (!(curState is AIStateDead))
        {
            curState = new AIStateDead(this);
            curState.OnBeginState();
        }
    }

    /// <summary>
    /// Revival resumes the approach without a wait, and does nothing unless the fighter is dead.
    /// </summary>
    public void SetFighterRevival()
    {
        if (curState is AIStateDead)
        {
            curState = new AIStateMove(this, false);
            curState.OnBeginState();
        }
    }

    /// <summary>
    /// skillList is the live priority list, while baseSkillList and baseFinalSkill keep the loaded
    /// originals for ReChangeSkill.
    /// </summary>
    LogicFighter fighter;
    List<LogicSkill> baseSkillList = new List<LogicSkill>();
    List<LogicSkill> skillList = new List<LogicSkill>();
    LogicSkill baseFinalSkill;
    LogicSkill finalSkill;
    /// <summary>
    /// slient is refreshed from UpDate's argument on every tick.
    /// </summary>
    bool slient = false;
    bool isUsingSkill = false;

    public AIStateBase curState { get; private set; }
    public LogicSkill curSkill { get; private set; }
    /// <summary>
    /// MainTarget is written by the states and by UseSkill, and CheckUseFinalSkill reads whatever
    /// value was last written.
    /// </summary>
    public LogicFighter MainTarget;
    public LogicFighter CurChangeFighter { get; private set; }
    /// <summary>
    /// isAdjustMoving is read by other controllers in AIStateMove.OnEndState.
    /// </summary>
    bool isAdjustMoving = false;

    LogicSkill specialSkill = null;

    public LogicBattle BattleInstance
    {
        get
        {
            return fighter.BattleInstance;
        }
    }
    /// <summary>
    /// Counts skill swaps minus single-skill restores.
    /// </summary>
    int changeSkillCount = 0;
}
