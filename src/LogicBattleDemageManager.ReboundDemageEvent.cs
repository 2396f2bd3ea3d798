/*
 * Stores one scheduled hop of a rebound shot: the amount, when it lands, who fires it and who
 * receives it. The fly fields tell the update loop when, and from whom, to launch the visible
 * shot.
 */
using LogicBattleTool;
using LogicBattleTool.Math;

public partial class LogicBattleDemageManager
{
	public class ReboundDemageEvent
	{
		public int demage;

		public FightNumber time;

		public int level;

		public LogicFighter attacker;

		public LogicFighter target;

		public DemageType demageType;

		public SkillSpecialEventType specialEventType;

		public string specialEventArgu;

		public float flyStartTime;

		public LogicFighter flyStarter;

		public int flyActionId;

		public ReboundDemageEvent(int d, FightNumber t, int l, LogicFighter a, LogicFighter ta, DemageType dt, SkillSpecialEventType st, string s)
		{
			demage = d;
			time = t;
			level = l;
			attacker = a;
			target = ta;
			demageType = dt;
			specialEventType = st;
			specialEventArgu = s;
		}
	}
}
