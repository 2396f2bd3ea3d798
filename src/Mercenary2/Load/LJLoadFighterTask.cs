using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Character.Mercenary.Fighter;

namespace Cymevel.Mercenary2.Load
{
    /// <summary>
    /// Creates one enemy hero of an expedition fight in team 1: index is its fighter index, hero
    /// its position in the team's hero list.
    /// </summary>
    public class LJLoadFighterTask : LJLoadTask
    {
        private int index;
        private int hero;
        private LJLoadFighterTaskTeam team;

        public LJLoadFighterTask(int index, int hero, LJLoadFighterTaskTeam team)
        {
            this.index = index;
            this.hero = hero;
            this.team = team;
        }

        public override void Run()
        {
            LJDtHero dt = team.Heros[hero];
            LJFighter fighter = new LJFighter(team.Battle.LoadFighter(dt), dt.Tab.ModelResId, index);
            fighter.StandPosition = dt.StandPosition;
            fighter.TabId = dt.Tab.Id;
            fighter.DeadVoiceId = dt.Tab.DieVoice;
            fighter.IsPlayer = false;
            team.Battle.teams[1].Fighters.Add(fighter);
            team.Battle.AllFighter.Add(fighter);
        }
    }
}
