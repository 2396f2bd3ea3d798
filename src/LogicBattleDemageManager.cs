/*
 * Schedules skill damage and resolves it once the caster's ActionTime passes the planned moment.
 * AddDemageEvent and ReboundShootDemage queue events into two lists, and Update, called
 * repeatedly, fires the due ones. Hit picks area targets through FindAoeTarget, computes every
 * amount with DemageFormula, then applies them. Sputtering, refraction and guard reactions act at
 * once on the battle's left and right active fighter lists. DemageFormula dispatches by number to
 * formulas that mostly return negative amounts of at most -1, while a few return non-negative
 * values floored at 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LogicBattleTool;
using LogicBattleTool.Math;

public partial class LogicBattleDemageManager
{
	private LogicBattle battleInstance;

	/// <summary>
	/// Pending skill hits, removed by Update as each one fires.
	/// </summary>
	private List<DemageEvent> allDemage = new List<DemageEvent>();

	/// <summary>
	/// Pending rebound hops. One shot can add several entries: one per hop and, with an area, one
	/// per fighter caught near the hop.
	/// </summary>
	private List<ReboundDemageEvent> reboundShootTarget = new List<ReboundDemageEvent>();

	public LogicBattleDemageManager(LogicBattle battle)
	{
		battleInstance = battle;
	}

	/// <summary>
	/// Both lists are walked from the end so RemoveAt never shifts an entry that still has to be
	/// checked. A skill hit fires on the first call where the caster's ActionTime is strictly past
	/// its stored time; it is resolved and dropped in the same step.
	/// </summary>
	public void Update(FightNumber deltaTime, int leftindex, int rightindex)
	{
		for (int num = allDemage.Count - 1; num >= 0; num--)
		{
			if (allDemage[num].user.ActionTime > allDemage[num].time)
			{
				Hit(allDemage[num]);
				allDemage.RemoveAt(num);
			}
		}
		for (int num2 = reboundShootTarget.Count - 1; num2 >= 0; num2--)
		{
			// Launches the visible shot once: flyStartTime is then set to float.MaxValue, so later
			// calls skip this branch. It is checked before the landing test, so a hop whose start
			// and landing both pass in one call still launches first.
			if (reboundShootTarget[num2].attacker.ActionTime > (FightNumber)reboundShootTarget[num2].flyStartTime && reboundShootTarget[num2].flyStarter != null)
			{
				reboundShootTarget[num2].flyStartTime = float.MaxValue;
				reboundShootTarget[num2].flyStarter.FighterReboundShoot(reboundShootTarget[num2].target, reboundShootTarget[num2].flyActionId);
			}
			// Rebound hops are timed on the attacker's clock, not the receiver's. The amount is
			// applied directly, then the special event runs, then the entry is removed.
			if (reboundShootTarget[num2].attacker.ActionTime > reboundShootTarget[num2].time)
			{
				reboundShootTarget[num2].target.AddDemageDirectly(reboundShootTarget[num2].demage, reboundShootTarget[num2].demageType, reboundShootTarget[num2].attacker, false, DemageShowType.SHOOT);
				reboundShootTarget[num2].target.SecondSpecialEvent(reboundShootTarget[num2].attacker, reboundShootTarget[num2].specialEventType, reboundShootTarget[num2].specialEventArgu, reboundShootTarget[num2].level);
				reboundShootTarget.RemoveAt(num2);
			}
		}
	}

	/// <summary>
	/// The delay comes from DemageTime[i][1]. A negative value with a target is read as a travel
	/// speed: the delay becomes distance divided by its magnitude, e.g. distance 10 and value -5
	/// give 2. Without a target, the magnitude is used as a plain delay. The event time is stored
	/// on the caster's ActionTime clock, the same clock Update checks.
	/// </summary>
	public void AddDemageEvent(LogicSkill s, LogicFighter u, LogicFighter target, int i)
	{
		FightNumber fightNumber = s.DemageTime[i][1];
		if (fightNumber < (FightNumber)0)
		{
			fightNumber = ((target == null) ? (-fightNumber) : (-(u.Position - target.Position).Length() / fightNumber));
		}
		DemageEvent item = new DemageEvent(u.ActionTime + fightNumber, s, u, target, i);
		allDemage.Add(item);
	}

	private void Hit(DemageEvent demage)
	{
		// Every range type except SINGLE rebuilds the target list from the battlefield here;
		// SINGLE keeps the target given at creation.
		if (IsTargetAoe(demage.skill.DemageTargetRangeType[demage.index]))
		{
			FindAoeTarget(ref demage);
		}
		// All amounts are computed before any is applied, so each formula reads fighter state from
		// before this hit. The target count is passed so formula 22 can scale by it, and the level
		// is the skill level plus CostEnergyLevel.
		List<int> list = new List<int>();
		for (int i = 0; i < demage.targets.Count; i++)
		{
			list.Add(DemageFormula(demage.user, demage.targets[i], (int)demage.skill.DemageFormulaIndex[demage.index], demage.skill.DemageArgument[demage.index], (FightNumber)demage.skill.Level + demage.skill.CostEnergyLevel, demage.targets.Count));
		}
		for (int j = 0; j < demage.targets.Count; j++)
		{
			demage.targets[j].AddDemage(list[j], demage, demage.user);
		}
	}

	/// <summary>
	/// Hits every active fighter on demager's side, except demager itself, whose distance is
	/// strictly below range. Squared lengths are compared to avoid a square root. The attacker is
	/// credited and the damage is shown as SPUTTERING.
	/// </summary>
	public void SputteringDemage(int demage, LogicFighter demager, FightNumber range, DemageType type, bool critical, LogicFighter attacker)
	{
		if (demager.IsLeft)
		{
			for (int i = 0; i < battleInstance.LeftActiveFighters.Count; i++)
			{
				LogicFighter curFighter = battleInstance.LeftActiveFighters[i];
				if (curFighter != demager && (demager.Position - curFighter.Position).SqrLength() < range * range)
				{
					curFighter.AddDemageDirectly(demage, type, attacker, critical, DemageShowType.SPUTTERING);
				}
			}
			return;
		}
		for (int j = 0; j < battleInstance.RightActiveFighters.Count; j++)
		{
			LogicFighter curFighter = battleInstance.RightActiveFighters[j];
			if (curFighter != demager && (demager.Position - curFighter.Position).SqrLength() < range * range)
			{
				curFighter.AddDemageDirectly(demage, type, attacker, critical, DemageShowType.SPUTTERING);
			}
		}
	}

	/// <summary>
	/// Sends the amount to one fighter picked by GerRandomRange(0, Count) from the side opposite
	/// demager, with no attacker credited, then tells demager which fighter was hit. Nothing
	/// happens if that side has no active fighters.
	/// </summary>
	public void RefractionDemage(int demage, LogicFighter demager, DemageType type, bool critical)
	{
		if (demager.IsLeft)
		{
			if (battleInstance.RightActiveFighters.Count > 0)
			{
				int gerRandomRange = battleInstance.RandomInstance.GerRandomRange(0, battleInstance.RightActiveFighters.Count);
				battleInstance.RightActiveFighters[gerRandomRange].AddDemageDirectly(demage, type, null, critical, DemageShowType.REFRACTION);
				demager.FighterSpecialDemageEvent(battleInstance.RightActiveFighters[gerRandomRange], SpecialDemageEventType.REFRACTION);
			}
		}
		else if (battleInstance.LeftActiveFighters.Count > 0)
		{
			int gerRandomRange2 = battleInstance.RandomInstance.GerRandomRange(0, battleInstance.LeftActiveFighters.Count);
			battleInstance.LeftActiveFighters[gerRandomRange2].AddDemageDirectly(demage, type, null, critical, DemageShowType.REFRACTION);
			demager.FighterSpecialDemageEvent(battleInstance.LeftActiveFighters[gerRandomRange2], SpecialDemageEventType.REFRACTION);
		}
	}

	/// <summary>
	/// Lets the battle's StickSummoner answer a fighter from the side other than its IsBornLeft. It
	/// needs a set OnEnemyUseSkill, a probability above FightNumber.float0_0_1, and a GetRandom100
	/// roll below the probability times 100. On success the skill is added to its AI and aimed at
	/// damager.
	/// </summary>
	public void GuardDamage(LogicFighter damager)
	{
		if (battleInstance.StickSummoner != null && damager.IsLeft != battleInstance.StickSummoner.IsBornLeft && battleInstance.StickSummoner.OnEnemyUseSkillProbability > FightNumber.float0_0_1 && battleInstance.StickSummoner.OnEnemyUseSkill != null && (FightNumber)battleInstance.RandomInstance.GetRandom100() < battleInstance.StickSummoner.OnEnemyUseSkillProbability * (FightNumber)100)
		{
			battleInstance.StickSummoner.AiController.AddSpecialSkill(battleInstance.StickSummoner.OnEnemyUseSkill);
			battleInstance.StickSummoner.AiController.UseSpecialSkill(damager);
		}
	}

	/// <summary>
	/// Builds a bouncing shot through demager's side, then queues one ReboundDemageEvent per hit.
	/// The chain starts at demager at the attacker's current ActionTime and adds up to count hops,
	/// each to the nearest fighter picked by FindReboundShootTarget. Each hop lands later by
	/// distance over speed, e.g. hops 6 apart at speed 3 land 2 later. Each hop's amount is scaled
	/// by ratio raised to the hop number.
	/// </summary>
	public void ReboundShootDemage(byte index, List<FightNumber> demageargu, LogicFighter attacker, LogicFighter demager, byte count, FightNumber ratio, FightNumber speed, FightNumber area, FightNumber aoeRatio, SkillSpecialEventType type, string specialargu, DemageType demagetype, int level, int actionid)
	{
		List<LogicFighter> list = ((!demager.IsLeft) ? battleInstance.RightActiveFighters : battleInstance.LeftActiveFighters);
		List<LogicFighter> list2 = new List<LogicFighter>();
		List<FightNumber> list3 = new List<FightNumber>();
		if (list == null || list.Count == 0)
		{
			return;
		}
		list2.Add(demager);
		list3.Add(attacker.ActionTime);
		// With a single fighter there is nowhere to bounce, so only demager is hit.
		if (list.Count > 1)
		{
			for (int i = 0; i < count; i++)
			{
				LogicFighter logicFighter = FindReboundShootTarget(list, list2);
				if (logicFighter == null)
				{
					break;
				}
				list2.Add(logicFighter);
				list3.Add((list2[list2.Count - 1].Position - list2[list2.Count - 2].Position).Length() / speed + list3[list3.Count - 1]);
			}
		}
		FightNumber fightNumber = FightNumber.float1;
		// Squared once so it can be compared with the squared distances below.
		area *= area;
		for (int j = 0; j < list2.Count; j++)
		{
			// With an area, every fighter on that side within the radius of the hop target is hit
			// at the same landing time. The hop target itself takes the hop scale; the others take
			// it times aoeRatio.
			if (area > FightNumber.float0_0_1)
			{
				for (int k = 0; k < list.Count; k++)
				{
					if (list[k] == list2[j])
					{
						reboundShootTarget.Add(new ReboundDemageEvent((int)((FightNumber)DemageFormula(attacker, list2[j], index, demageargu, (FightNumber)level) * fightNumber), list3[j], level, attacker, list2[j], demagetype, type, specialargu));
					}
					else if ((list[k].Position - list2[j].Position).SqrLength() < area)
					{
						reboundShootTarget.Add(new ReboundDemageEvent((int)((FightNumber)DemageFormula(attacker, list[k], index, demageargu, (FightNumber)level) * fightNumber * aoeRatio), list3[j], level, attacker, list[k], demagetype, type, specialargu));
					}
				}
			}
			else
			{
				reboundShootTarget.Add(new ReboundDemageEvent((int)((FightNumber)DemageFormula(attacker, list2[j], index, demageargu, (FightNumber)level) * fightNumber), list3[j], level, attacker, list2[j], demagetype, type, specialargu));
			}
			// Scale for the next hop; e.g. ratio 0.5 halves each successive hop.
			fightNumber *= ratio;
			// Fly data is written onto the most recently queued event. With an area, that is the
			// last matching fighter in list order.
			if (reboundShootTarget.Count == 0)
			{
				continue;
			}
			// The first hop gets float.MaxValue as its start time, with the attacker as starter.
			// Later hops start from the previous hop's target at that hop's landing time, so
			// Update launches each shot when the one before lands.
			if (j == 0)
			{
				reboundShootTarget[reboundShootTarget.Count - 1].flyStartTime = float.MaxValue;
				reboundShootTarget[reboundShootTarget.Count - 1].flyStarter = attacker;
			}
			else
			{
				reboundShootTarget[reboundShootTarget.Count - 1].flyStartTime = (float)list3[j - 1];
				reboundShootTarget[reboundShootTarget.Count - 1].flyStarter = list2[j - 1];
			}
			reboundShootTarget[reboundShootTarget.Count - 1].flyActionId = actionid;
		}
	}

	/// <summary>
	/// Only SINGLE counts as non-area; every other range type goes through FindAoeTarget.
	/// </summary>
	public static bool IsTargetAoe(SkillDemageTargetRangeEnum type)
	{
		if (type == SkillDemageTargetRangeEnum.SINGLE)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// The first current target is kept as the reference fighter before the list is cleared. Each
	/// range type refills the list from the active fighters, and types not handled here leave it
	/// empty. Several branches read the reference fighter's position or side, so they need a target
	/// to have been given. Every fighter found is then told of the area hit.
	/// </summary>
	public void FindAoeTarget(ref DemageEvent demage)
	{
		LogicFighter logicFighter = null;
		if (demage.targets.Count > 0)
		{
			logicFighter = demage.targets[0];
		}
		demage.targets.Clear();
		// Circle of radius DemageArea[index][0] around the reference fighter's position at hit
		// time.
		if (demage.skill.DemageTargetRangeType[demage.index] == SkillDemageTargetRangeEnum.ROUND_TARGET)
		{
			FightNumber num = demage.skill.DemageArea[demage.index][0];
			bool flag = false;
			bool flag2 = false;
			// When true, flag2 picks the left list. SELF takes the user's side, SELF_ENEMY the
			// other side, and any other target kind takes the reference fighter's side. Trace: a
			// left reference gives flag equal to user.IsLeft, so flag2 is true; a right reference
			// gives flag2 false.
			if (demage.skill.DemageTarget[demage.index] == SkillDemageTargetEnum.SELF)
			{
				flag2 = demage.user.IsLeft;
			}
			else if (demage.skill.DemageTarget[demage.index] == SkillDemageTargetEnum.SELF_ENEMY)
			{
				flag2 = !demage.user.IsLeft;
			}
			else
			{
				flag = demage.user.IsLeft == logicFighter.IsLeft;
				flag2 = flag == demage.user.IsLeft;
			}
			if (flag2)
			{
				for (int i = 0; i < battleInstance.LeftActiveFighters.Count; i++)
				{
					if ((logicFighter.Position - battleInstance.LeftActiveFighters[i].Position).SqrLength() < num * num)
					{
						demage.targets.Add(battleInstance.LeftActiveFighters[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < battleInstance.RightActiveFighters.Count; j++)
				{
					if ((logicFighter.Position - battleInstance.RightActiveFighters[j].Position).SqrLength() < num * num)
					{
						demage.targets.Add(battleInstance.RightActiveFighters[j]);
					}
				}
			}
		}
		// Same side rule as the constructor, around the map centre stored in pos. A left user with
		// ROUND_MAP_FRIEND gets true and the left list; a left user with ROUND_MAP_ENEMY gets
		// false and the right list.
		if (demage.skill.DemageTargetRangeType[demage.index] == SkillDemageTargetRangeEnum.ROUND_MAP_ENEMY || demage.skill.DemageTargetRangeType[demage.index] == SkillDemageTargetRangeEnum.ROUND_MAP_FRIEND)
		{
			FightNumber num2 = demage.skill.DemageArea[demage.index][0];
			bool flag3 = demage.user.IsLeft == (demage.skill.DemageTargetRangeType[demage.index] == SkillDemageTargetRangeEnum.ROUND_MAP_FRIEND);
			if (flag3)
			{
				for (int k = 0; k < battleInstance.LeftActiveFighters.Count; k++)
				{
					if ((demage.pos - battleInstance.LeftActiveFighters[k].Position).SqrLength() < num2 * num2)
					{
						demage.targets.Add(battleInstance.LeftActiveFighters[k]);
					}
				}
			}
			else
			{
				for (int l = 0; l < battleInstance.RightActiveFighters.Count; l++)
				{
					if ((demage.pos - battleInstance.RightActiveFighters[l].Position).SqrLength() < num2 * num2)
					{
						demage.targets.Add(battleInstance.RightActiveFighters[l]);
					}
				}
			}
		}
		// Like ROUND_TARGET, but centred on pos, the target position saved when the event was
		// created, so a target that has moved since is not followed.
		if (demage.skill.DemageTargetRangeType[demage.index] == SkillDemageTargetRangeEnum.ROUND_TARGET_MAP)
		{
			FightNumber num3 = demage.skill.DemageArea[demage.index][0];
			bool flag4 = false;
			bool flag5 = false;
			if (demage.skill.DemageTarget[demage.index] == SkillDemageTargetEnum.SELF)
			{
				flag5 = demage.user.IsLeft;
			}
			else if (demage.skill.DemageTarget[demage.index] == SkillDemageTargetEnum.SELF_ENEMY)
			{
				flag5 = !demage.user.IsLeft;
			}
			else
			{
				flag4 = demage.user.IsLeft == logicFighter.IsLeft;
				flag5 = flag4 == demage.user.IsLeft;
			}
			if (flag5)
			{
				for (int m = 0; m < battleInstance.LeftActiveFighters.Count; m++)
				{
					if ((demage.pos - battleInstance.LeftActiveFighters[m].Position).SqrLength() < num3 * num3)
					{
						demage.targets.Add(battleInstance.LeftActiveFighters[m]);
					}
				}
			}
			else
			{
				for (int n = 0; n < battleInstance.RightActiveFighters.Count; n++)
				{
					if ((demage.pos - battleInstance.RightActiveFighters[n].Position).SqrLength() < num3 * num3)
					{
						demage.targets.Add(battleInstance.RightActiveFighters[n]);
					}
				}
			}
		}
		// Enemy side only. pos and forward were fixed at creation from DemageArea[index][0] and
		// [1]; here [1] and [2] are passed to IsInRect along with them.
		if (demage.skill.DemageTargetRangeType[demage.index] == SkillDemageTargetRangeEnum.RECT_ENEMY)
		{
			FightNumber z = demage.skill.DemageArea[demage.index][1];
			FightNumber z2 = demage.skill.DemageArea[demage.index][2];
			if (demage.user.IsLeft)
			{
				for (int num4 = 0; num4 < battleInstance.RightActiveFighters.Count; num4++)
				{
					if (battleInstance.RightActiveFighters[num4].Position.IsInRect(demage.pos, demage.forward, z, z2))
					{
						demage.targets.Add(battleInstance.RightActiveFighters[num4]);
					}
				}
			}
			else
			{
				for (int num5 = 0; num5 < battleInstance.LeftActiveFighters.Count; num5++)
				{
					if (battleInstance.LeftActiveFighters[num5].Position.IsInRect(demage.pos, demage.forward, z, z2))
					{
						demage.targets.Add(battleInstance.LeftActiveFighters[num5]);
					}
				}
			}
		}
		// Fighters on the reference fighter's side whose SummonMaster is that fighter.
		if (demage.skill.DemageTargetRangeType[demage.index] == SkillDemageTargetRangeEnum.ALL_SUMMON)
		{
			demage.targets.Clear();
			if (logicFighter.IsLeft)
			{
				for (int num6 = 0; num6 < battleInstance.LeftActiveFighters.Count; num6++)
				{
					if (battleInstance.LeftActiveFighters[num6].SummonMaster == logicFighter)
					{
						demage.targets.Add(battleInstance.LeftActiveFighters[num6]);
					}
				}
			}
			else
			{
				for (int num7 = 0; num7 < battleInstance.RightActiveFighters.Count; num7++)
				{
					if (battleInstance.RightActiveFighters[num7].SummonMaster == logicFighter)
					{
						demage.targets.Add(battleInstance.RightActiveFighters[num7]);
					}
				}
			}
		}
		// Every fighter on the reference fighter's side that shares its fighterStandType, the
		// reference itself included. With no reference, the list stays empty.
		if (demage.skill.DemageTargetRangeType[demage.index] == SkillDemageTargetRangeEnum.ALL_ATTACK_RANGE)
		{
			demage.targets.Clear();
			if (logicFighter != null)
			{
				if (logicFighter.IsLeft)
				{
					for (int num8 = 0; num8 < battleInstance.LeftActiveFighters.Count; num8++)
					{
						if (battleInstance.LeftActiveFighters[num8].fighterStandType == logicFighter.fighterStandType)
						{
							demage.targets.Add(battleInstance.LeftActiveFighters[num8]);
						}
					}
				}
				else
				{
					for (int num9 = 0; num9 < battleInstance.RightActiveFighters.Count; num9++)
					{
						if (battleInstance.RightActiveFighters[num9].fighterStandType == logicFighter.fighterStandType)
						{
							demage.targets.Add(battleInstance.RightActiveFighters[num9]);
						}
					}
				}
			}
		}
		for (int num10 = 0; num10 < demage.targets.Count; num10++)
		{
			if (demage.targets[num10] != null)
			{
				demage.targets[num10].FighterAoeHit(demage.skill, demage.user);
			}
		}
	}

	/// <summary>
	/// Picks the next bounce from the last fighter in targets. While some fighter is still unhit,
	/// only unhit fighters are candidates. Once targets holds as many entries as fighters, the
	/// candidates are earlier targets without repeats, so the shot bounces back. Because targets
	/// can repeat, its count keeps growing and the second branch stays in use. The nearest
	/// candidate by squared distance wins, never the current fighter. Returns null with fewer than
	/// two fighters or no candidate.
	/// </summary>
	private LogicFighter FindReboundShootTarget(List<LogicFighter> fighters, List<LogicFighter> targets)
	{
		if (fighters == null || fighters.Count <= 1)
		{
			return null;
		}
		LogicFighter logicFighter = targets[targets.Count - 1];
		List<LogicFighter> list = new List<LogicFighter>();
		if (fighters.Count > targets.Count)
		{
			for (int i = 0; i < fighters.Count; i++)
			{
				if (targets.IndexOf(fighters[i]) < 0)
				{
					list.Add(fighters[i]);
				}
			}
		}
		else
		{
			// Example: with fighters A, B and C and targets A, B, C, the candidates are A and B,
			// and whichever is nearer to C is chosen.
			for (int j = 0; j < targets.Count - 1; j++)
			{
				if (list.IndexOf(targets[j]) < 0)
				{
					list.Add(targets[j]);
				}
			}
		}
		FightNumber fightNumber = FightNumber.MaxValue;
		int result = -1;
		for (int k = 0; k < list.Count; k++)
		{
			FightNumber fightNumber2 = (logicFighter.Position - list[k].Position).SqrLength();
			if (logicFighter != list[k] && fightNumber2 < fightNumber)
			{
				result = k;
				fightNumber = fightNumber2;
			}
		}
		if (result == -1)
		{
			return null;
		}
		return list[result];
	}

	public int DemageFormula(LogicFighter attacker, LogicFighter defender, int index, List<FightNumber> argu, FightNumber level)
	{
		return DemageFormula(attacker, defender, index, argu, level, 1);
	}

	/// <summary>
	/// Dispatches on index; numbers not listed give 0. count reaches only formula 22; the
	/// five-argument overload passes 1.
	/// </summary>
	public int DemageFormula(LogicFighter attacker, LogicFighter defender, int index, List<FightNumber> argu, FightNumber level, int count)
	{
		int result = 0;
		switch (index)
		{
		case 0:
			result = DemageFormula0(attacker, defender, argu, level);
			break;
		case 1:
			result = DemageFormula1(attacker, defender, argu, level);
			break;
		case 2:
			result = DemageFormula2(attacker, defender, argu, level);
			break;
		case 3:
			result = DemageFormula3(attacker, defender, argu, level);
			break;
		case 4:
			result = DemageFormula4(attacker, defender, argu, level);
			break;
		case 5:
			result = DemageFormula5(attacker, defender, argu, level);
			break;
		case 6:
			result = DemageFormula6(attacker, defender, argu, level);
			break;
		case 7:
			result = DemageFormula7(attacker, defender, argu, level);
			break;
		case 8:
			result = DemageFormula8(attacker, defender, argu, level);
			break;
		case 9:
			result = DemageFormula9(attacker, defender, argu, level);
			break;
		case 10:
			result = DemageFormula10(attacker, defender, argu, level);
			break;
		case 11:
			result = DemageFormula11(attacker, defender, argu, level);
			break;
		case 12:
			result = DemageFormula12(attacker, defender, argu, level);
			break;
		case 13:
			result = DemageFormula13(attacker, defender, argu, level);
			break;
		case 14:
			result = DemageFormula14(attacker, defender, argu, level);
			break;
		case 15:
			result = DemageFormula15(attacker, defender, argu, level);
			break;
		case 21:
			result = DemageFormula21(attacker, defender, argu, level);
			break;
		case 22:
			result = DemageFormula22(attacker, defender, argu, level, count);
			break;
		case 31:
			result = DemageFormula31(attacker, defender, argu, level);
			break;
		case 32:
			result = DemageFormula32(attacker, defender, argu, level);
			break;
		case 33:
			result = DemageFormula33(attacker, defender, argu, level);
			break;
		case 42:
			result = DemageFormula42(attacker, defender, argu, level);
			break;
		case 43:
			result = DemageFormula43(attacker, defender, argu, level);
			break;
		}
		return result;
	}

	private int DemageFormula0(LogicFighter attacker, LogicFighter defender, List<FightNumber> s, FightNumber level)
	{
		return 0;
	}

	/// <summary>
	/// The base is attacker attribute 12 times s[0] plus level*s[1] plus s[2]. It is cut by 1 -
	/// x/(180 + x), where x is (defender attribute 13 minus attacker attribute 105) times
	/// FightNumber.float0_1; e.g. x = 20 gives 1 - 20/200 = 0.9, and a negative x raises the factor
	/// above 1. The result is then scaled by a GerRandomRange(90, 110) roll times
	/// FightNumber.float0_0_1 and truncated.
	/// </summary>
	private int DemageFormula1(LogicFighter attacker, LogicFighter defender, List<FightNumber> s, FightNumber level)
	{
		FightNumber fightNumber = (attacker.AttributeFinal[12] * s[0] + level * s[1] + s[2]) * (FightNumber.float1 - (defender.AttributeFinal[13] - attacker.AttributeFinal[105]) * FightNumber.float0_1 / ((FightNumber)180 + (defender.AttributeFinal[13] - attacker.AttributeFinal[105]) * FightNumber.float0_1)) * (FightNumber)battleInstance.RandomInstance.GerRandomRange(90, 110) * FightNumber.float0_0_1;
		int num = (int)fightNumber;
		// The magnitude is at least 1, so the result is -1 or below.
		if (num <= 0)
		{
			num = 1;
		}
		return -num;
	}

	/// <summary>
	/// Same shape as formula 1, using attacker attribute 15 for the base and defender 16 minus
	/// attacker 106 for the reduction.
	/// </summary>
	private int DemageFormula2(LogicFighter attacker, LogicFighter defender, List<FightNumber> s, FightNumber level)
	{
		FightNumber fightNumber = (attacker.AttributeFinal[15] * s[0] + level * s[1] + s[2]) * (FightNumber.float1 - (defender.AttributeFinal[16] - attacker.AttributeFinal[106]) * FightNumber.float0_1 / ((FightNumber)180 + (defender.AttributeFinal[16] - attacker.AttributeFinal[106]) * FightNumber.float0_1)) * (FightNumber)battleInstance.RandomInstance.GerRandomRange(90, 110) * FightNumber.float0_0_1;
		int num = (int)fightNumber;
		if (num <= 0)
		{
			num = 1;
		}
		return -num;
	}

	/// <summary>
	/// Non-negative result: the base from attacker attribute 15 is raised by a factor that grows
	/// with attacker attribute 110, with no reduction from the defender. Values at or below 0
	/// become 0.
	/// </summary>
	private int DemageFormula3(LogicFighter attacker, LogicFighter defender, List<FightNumber> s, FightNumber level)
	{
		FightNumber fightNumber = (attacker.AttributeFinal[15] * s[0] + level * s[1] + s[2]) * (FightNumber.float1 + attacker.AttributeFinal[110] * FightNumber.float0_0_0_0_1 * (FightNumber)25) * (FightNumber)battleInstance.RandomInstance.GerRandomRange(90, 110) * FightNumber.float0_0_1;
		int num = (int)fightNumber;
		if (num <= 0)
		{
			num = 0;
		}
		return num;
	}

	/// <summary>
	/// Like formula 1, but the level and flat parts are scaled by attacker attribute 11 divided by
	/// 1000; e.g. an attribute 11 of 2000 doubles them.
	/// </summary>
	private int DemageFormula4(LogicFighter attacker, LogicFighter defender, List<FightNumber> s, FightNumber level)
	{
		FightNumber fightNumber = defender.AttributeFinal[13] - attacker.AttributeFinal[105];
		FightNumber fightNumber2 = (attacker.AttributeFinal[12] * s[0] + (level * s[1] + s[2]) * attacker.AttributeFinal[11] / (FightNumber)1000) * ((FightNumber)1 - fightNumber * FightNumber.float0_1 / ((FightNumber)180 + fightNumber * FightNumber.float0_1));
		fightNumber2 = fightNumber2 * (FightNumber)battleInstance.RandomInstance.GerRandomRange(90, 110) * FightNumber.float0_0_1;
		int num = (int)fightNumber2;
		if (num <= 0)
		{
			num = 1;
		}
		return -num;
	}

	/// <summary>
	/// Base from attacker attribute 12 with the random roll only; the defender is not read.
	/// </summary>
	private int DemageFormula5(LogicFighter attacker, LogicFighter defender, List<FightNumber> s, FightNumber level)
	{
		FightNumber fightNumber = attacker.AttributeFinal[12] * s[0] + level * s[1] + s[2];
		fightNumber = fightNumber * (FightNumber)battleInstance.RandomInstance.GerRandomRange(90, 110) * FightNumber.float0_0_1;
		int num = (int)fightNumber;
		if (num <= 0)
		{
			num = 1;
		}
		return -num;
	}

	/// <summary>
	/// Same as formula 5 on attacker attribute 15, but reduced by 33 times FightNumber.float0_0_1
	/// while defender.Hp is above defender attribute 11 times 3 times FightNumber.float0_1.
	/// </summary>
	private int DemageFormula6(LogicFighter attacker, LogicFighter defender, List<FightNumber> s, FightNumber level)
	{
		FightNumber fightNumber = attacker.AttributeFinal[15] * s[0] + level * s[1] + s[2];
		fightNumber = fightNumber * (FightNumber)battleInstance.RandomInstance.GerRandomRange(90, 110) * FightNumber.float0_0_1;
		if ((FightNumber)defender.Hp > defender.AttributeFinal[11] * (FightNumber)3 * FightNumber.float0_1)
		{
			fightNumber *= (FightNumber)33 * FightNumber.float0_0_1;
		}
		int num = (int)fightNumber;
		if (num <= 0)
		{
			num = 1;
		}
		return -num;
	}

	/// <summary>
	/// Uses formula 1's reduction, with a base that adds defender attribute 1 times (s[2] +
	/// s[3]*level), so it reads four arguments.
	/// </summary>
	private int DemageFormula7(LogicFighter attacker, LogicFighter defender, List<FightNumber> s, FightNumber level)
	{
		FightNumber fightNumber = defender.AttributeFinal[13] - attacker.AttributeFinal[105];
		FightNumber fightNumber2 = (attacker.AttributeFinal[12] * s[0] + level * s[1] + defender.AttributeFinal[1] * (s[2] + s[3] * level)) * (FightNumber.float1 - fightNumber * FightNumber.float0_1 / ((FightNumber)180 + fightNumber * FightNumber.float0_1));
		fightNumber2 = fightNumber2 * (FightNumber)battleInstance.RandomInstance.GerRandomRange(90, 110) * FightNumber.float0_0_1;
		int num = (int)fightNumber2;
		if (num <= 0)
		{
			num = 1;
		}
		return -num;
	}

	/// <summary>
	/// Multiplies (attacker attribute 12 * s[0] + s[1]) by (level*s[2] + s[3]), then applies
	/// formula 1's reduction and roll; e.g. 100*1 + 0 and 2*0.5 + 1 give 200 before the reduction.
	/// </summary>
	private int DemageFormula8(LogicFighter attacker, LogicFighter defender, List<FightNumber> s, FightNumber level)
	{
		FightNumber fightNumber = defender.AttributeFinal[13] - attacker.AttributeFinal[105];
		FightNumber fightNumber2 = (attacker.AttributeFinal[12] * s[0] + s[1]) * (level * s[2] + s[3]) * ((FightNumber)1 - fightNumber * FightNumber.float0_1 / ((FightNumber)180 + fightNumber * FightNumber.float0_1));
		fightNumber2 = fightNumber2 * (FightNumber)battleInstance.RandomInstance.GerRandomRange(90, 110) * FightNumber.float0_0_1;
		int num = (int)fightNumber2;
		if (num <= 0)
		{
			num = 1;
		}
		return -num;
	}

	/// <summary>
	/// Non-negative with no roll: defender attribute 11 times (level*s[0] + s[1]), truncated and
	/// floored at 0.
	/// </summary>
	private int DemageFormula9(LogicFighter attacker, LogicFighter defender, List<FightNumber> s, FightNumber level)
	{
		FightNumber fightNumber = defender.AttributeFinal[11] * (level * s[0] + s[1]);
		int num = (int)fightNumber;
		if (num <= 0)
		{
			num = 0;
		}
		return num;
	}

	/// <summary>
	/// Formula 4 with attacker attribute 2 divided by 10 as the level multiplier.
	/// </summary>
	private int DemageFormula10(LogicFighter attacker, LogicFighter defender, List<FightNumber> s, FightNumber level)
	{
		FightNumber fightNumber = defender.AttributeFinal[13] - attacker.AttributeFinal[105];
		FightNumber fightNumber2 = (attacker.AttributeFinal[12] * s[0] + (level * s[1] + s[2]) * attacker.AttributeFinal[2] / (FightNumber)10) * ((FightNumber)1 - fightNumber * FightNumber.float0_1 / ((FightNumber)180 + fightNumber * FightNumber.float0_1));
		fightNumber2 = fightNumber2 * (FightNumber)battleInstance.RandomInstance.GerRandomRange(90, 110) * FightNumber.float0_0_1;
		int num = (int)fightNumber2;
		if (num <= 0)
		{
			num = 1;
		}
		return -num;
	}

	/// <summary>
	/// Formula 10 using attacker attribute 1 instead.
	/// </summary>
	private int DemageFormula11(LogicFighter attacker, LogicFighter defender, List<FightNumber> s, FightNumber level)
	{
		FightNumber fightNumber = defender.AttributeFinal[13] - attacker.AttributeFinal[105];
		FightNumber fightNumber2 = (attacker.AttributeFinal[12] * s[0] + (level * s[1] + s[2]) * attacker.AttributeFinal[1] / (FightNumber)10) * ((FightNumber)1 - fightNumber * FightNumber.float0_1 / ((FightNumber)180 + fightNumber * FightNumber.float0_1));
		fightNumber2 = fightNumber2 * (FightNumber)battleInstance.RandomInstance.GerRandomRange(90, 110) * FightNumber.float0_0_1;
		int num = (int)fightNumber2;
		if (num <= 0)
		{
			num = 1;
		}
		return -num;
	}

	/// <summary>
	/// Non-negative like formula 3, with a further factor that falls as attacker.Hp rises against
	/// attacker attribute 11. If that factor turns negative, the result is floored at 0.
	/// </summary>
	private int DemageFormula12(LogicFighter attacker, LogicFighter defender, List<FightNumber> s, FightNumber level)
	{
		FightNumber fightNumber = (attacker.AttributeFinal[15] * s[0] + level * s[1] + s[2]) * ((FightNumber)1 - (FightNumber)5 * FightNumber.float0_1 * (FightNumber)attacker.Hp / attacker.AttributeFinal[11]) * ((FightNumber)1 + attacker.AttributeFinal[110] * FightNumber.float0_0_0_0_1 * (FightNumber)25) * (FightNumber)battleInstance.RandomInstance.GerRandomRange(90, 110) * FightNumber.float0_0_1;
		int num = (int)fightNumber;
		if (num <= 0)
		{
			num = 0;
		}
		return num;
	}

	/// <summary>
	/// Returns s[0] truncated and floored at 0; attacker, defender and level are ignored.
	/// </summary>
	private int DemageFormula13(LogicFighter attacker, LogicFighter defender, List<FightNumber> s, FightNumber level)
	{
		int i = (int)s[0];
		if (i <= 0)
		{
			i = 0;
		}
		return i;
	}

	/// <summary>
	/// Formula 9 with the sign flipped and a magnitude of at least 1.
	/// </summary>
	private int DemageFormula14(LogicFighter attacker, LogicFighter defender, List<FightNumber> s, FightNumber level)
	{
		FightNumber fightNumber = defender.AttributeFinal[11] * (level * s[0] + s[1]);
		int num = (int)fightNumber;
		if (num <= 0)
		{
			num = 1;
		}
		return -num;
	}

	/// <summary>
	/// Depends on the defender's current skill. SKILL gives -(level*s[0] + s[1]) and FINAL_SKILL
	/// 1.5 times that; e.g. level 2, s[0] 10 and s[1] 5 give -25 or -37.5 before the int cast.
	/// Missing data, fewer than two arguments, or another skill type give -1. No floor is applied
	/// here.
	/// </summary>
	private int DemageFormula15(LogicFighter attacker, LogicFighter defender, List<FightNumber> s, FightNumber level)
	{
		if (defender == null || defender.AiController == null || defender.AiController.curSkill == null || s == null || s.Count < 2)
		{
			return -1;
		}
		if (defender.AiController.curSkill.SkillUseType == SkillType.SKILL)
		{
			return (int)(-(level * s[0] + s[1]));
		}
		if (defender.AiController.curSkill.SkillUseType == SkillType.FINAL_SKILL)
		{
			return (int)(-(level * s[0] + s[1]) * (FightNumber)15 / (FightNumber)10);
		}
		return -1;
	}

	/// <summary>
	/// Formula 2 with the defence term multiplied by 1 + s[3] * (1 - defender.Hp / defender
	/// attribute 11), so with a positive s[3] a lower Hp ratio strengthens that term.
	/// </summary>
	private int DemageFormula21(LogicFighter attacker, LogicFighter defender, List<FightNumber> s, FightNumber level)
	{
		FightNumber fightNumber = (attacker.AttributeFinal[15] * s[0] + level * s[1] + s[2]) * (FightNumber.float1 - (defender.AttributeFinal[16] - attacker.AttributeFinal[106]) * FightNumber.float0_1 * ((FightNumber)1 + s[3] * ((FightNumber)1 - (FightNumber)defender.Hp / defender.AttributeFinal[11])) / ((FightNumber)180f + (defender.AttributeFinal[16] - attacker.AttributeFinal[106]) * FightNumber.float0_1)) * (FightNumber)battleInstance.RandomInstance.GerRandomRange(90, 110) * FightNumber.float0_0_1;
		int num = (int)fightNumber;
		if (num <= 0)
		{
			num = 1;
		}
		return -num;
	}

	/// <summary>
	/// Formula 2 times s[3] + s[4]*count, where count is the number of targets hit together; e.g.
	/// s[3] 1.2, s[4] -0.1 and 3 targets give 0.9 times.
	/// </summary>
	private int DemageFormula22(LogicFighter attacker, LogicFighter defender, List<FightNumber> s, FightNumber level, int count)
	{
		FightNumber fightNumber = defender.AttributeFinal[16] - attacker.AttributeFinal[106];
		FightNumber fightNumber2 = (attacker.AttributeFinal[15] * s[0] + level * s[1] + s[2]) * ((FightNumber)1f - fightNumber * FightNumber.float0_1 / ((FightNumber)180 + fightNumber * FightNumber.float0_1)) * (FightNumber)battleInstance.RandomInstance.GerRandomRange(90, 110) * FightNumber.float0_0_1;
		fightNumber2 *= s[3] + s[4] * (FightNumber)count;
		int num = (int)fightNumber2;
		if (num <= 0)
		{
			num = 1;
		}
		return -num;
	}

	/// <summary>
	/// Attacker attribute 1 times (level*s[0] + s[1]), with formula 1's reduction and roll.
	/// Formulas 32 and 33 below use attributes 2 and 3.
	/// </summary>
	private int DemageFormula31(LogicFighter attacker, LogicFighter defender, List<FightNumber> s, FightNumber level)
	{
		FightNumber fightNumber = defender.AttributeFinal[13] - attacker.AttributeFinal[105];
		FightNumber fightNumber2 = attacker.AttributeFinal[1] * (level * s[0] + s[1]) * ((FightNumber)1 - fightNumber * FightNumber.float0_1 / ((FightNumber)180 + fightNumber * FightNumber.float0_1));
		fightNumber2 = fightNumber2 * (FightNumber)battleInstance.RandomInstance.GerRandomRange(90, 110) * FightNumber.float0_0_1;
		int num = (int)fightNumber2;
		if (num <= 0)
		{
			num = 1;
		}
		return -num;
	}

	private int DemageFormula32(LogicFighter attacker, LogicFighter defender, List<FightNumber> s, FightNumber level)
	{
		FightNumber fightNumber = defender.AttributeFinal[13] - attacker.AttributeFinal[105];
		FightNumber fightNumber2 = attacker.AttributeFinal[2] * (level * s[0] + s[1]) * ((FightNumber)1 - fightNumber * FightNumber.float0_1 / ((FightNumber)180 + fightNumber * FightNumber.float0_1));
		fightNumber2 = fightNumber2 * (FightNumber)battleInstance.RandomInstance.GerRandomRange(90, 110) * FightNumber.float0_0_1;
		int num = (int)fightNumber2;
		if (num <= 0)
		{
			num = 1;
		}
		return -num;
	}

	private int DemageFormula33(LogicFighter attacker, LogicFighter defender, List<FightNumber> s, FightNumber level)
	{
		FightNumber fightNumber = defender.AttributeFinal[13] - attacker.AttributeFinal[105];
		FightNumber fightNumber2 = attacker.AttributeFinal[3] * (level * s[0] + s[1]) * ((FightNumber)1 - fightNumber * FightNumber.float0_1 / ((FightNumber)180 + fightNumber * FightNumber.float0_1));
		fightNumber2 = fightNumber2 * (FightNumber)battleInstance.RandomInstance.GerRandomRange(90, 110) * FightNumber.float0_0_1;
		int num = (int)fightNumber2;
		if (num <= 0)
		{
			num = 1;
		}
		return -num;
	}

	/// <summary>
	/// Formula 2, doubled when the defender has a SummonMaster.
	/// </summary>
	private int DemageFormula42(LogicFighter attacker, LogicFighter defender, List<FightNumber> s, FightNumber level)
	{
		FightNumber fightNumber = (attacker.AttributeFinal[15] * s[0] + level * s[1] + s[2]) * ((FightNumber)1 - (defender.AttributeFinal[16] - attacker.AttributeFinal[106]) * FightNumber.float0_1 / ((FightNumber)180f + (defender.AttributeFinal[16] - attacker.AttributeFinal[106]) * FightNumber.float0_1)) * (FightNumber)battleInstance.RandomInstance.GerRandomRange(90, 110) * FightNumber.float0_0_1;
		if (defender.SummonMaster != null)
		{
			fightNumber *= (FightNumber)2;
		}
		int num = (int)fightNumber;
		if (num <= 0)
		{
			num = 1;
		}
		return -num;
	}

	/// <summary>
	/// Formula 2 only against the stick summoner; every other defender gets 0.
	/// </summary>
	private int DemageFormula43(LogicFighter attacker, LogicFighter defender, List<FightNumber> s, FightNumber level)
	{
		if (defender.IsStickSummoner)
		{
			return DemageFormula2(attacker, defender, s, level);
		}
		return 0;
	}
}
