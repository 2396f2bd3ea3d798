/*
 * Holds one pending skill damage hit: the ActionTime moment it lands, which skill damage entry
 * (index) it uses, who casts it, and the area it covers. The constructor fixes the area's centre
 * and direction from the entry's range type, so the hit later checks the area chosen at cast time.
 */
using System.Collections.Generic;
using LogicBattleTool;
using LogicBattleTool.Math;

public partial class LogicBattleDemageManager
{
	public class DemageEvent
	{
		public FightNumber time;

		public int index;

		public LogicSkill skill;

		public LogicFighter user;

		public Vector2 pos;

		public Vector2 forward;

		public List<LogicFighter> targets = new List<LogicFighter>();

		public DemageEvent(FightNumber t, LogicSkill s, LogicFighter u, LogicFighter target, int i)
		{
			time = t;
			skill = s;
			user = u;
			index = i;
			if (target != null)
			{
				targets.Add(target);
			}
			if (skill.DemageTargetRangeType[i] == SkillDemageTargetRangeEnum.ROUND_MAP_ENEMY || skill.DemageTargetRangeType[i] == SkillDemageTargetRangeEnum.ROUND_MAP_FRIEND)
			{
				// True selects the left centre: friend range for a left user, or enemy range for a
				// right user.
				bool flag = user.IsLeft == (skill.DemageTargetRangeType[index] == SkillDemageTargetRangeEnum.ROUND_MAP_FRIEND);
				pos = ((!flag) ? LogicBattle.BattleTool.RightCenter : LogicBattle.BattleTool.LeftCenter);
				forward = new Vector2((FightNumber)1, (FightNumber)0);
				user.FighterSkillMap(pos, forward, skill);
			}
			else if (skill.DemageTargetRangeType[i] == SkillDemageTargetRangeEnum.RECT_ENEMY)
			{
				FightNumber fightNumber = skill.DemageArea[index][0];
				FightNumber fightNumber2 = skill.DemageArea[index][1];
				// This needs a non-null target. pos is pushed out from the user along the
				// user-to-target direction by an amount built from DemageArea[index][0] and [1].
				forward = (target.Position - user.Position).NormalizedVector();
				pos = user.Position + forward * (fightNumber + fightNumber2 * (FightNumber)5 * FightNumber.float0_1);
				user.FighterSkillMap(pos, forward, skill);
			}
			else if (skill.DemageTargetRangeType[i] == SkillDemageTargetRangeEnum.ROUND_TARGET_MAP)
			{
				// Snapshot of the target's position at creation; the hit later centres on this
				// point even if the target moves.
				pos = target.Position;
			}
		}
	}
}
