namespace Cymevel.Mercenary2.Load
{
    /// <summary>
    /// Creates one monster of a PvE wave: monster id, the wave (team number, 1-based) and the
    /// monster's slot in the wave.
    /// </summary>
    public class LJLoadPveFighterTask : LJLoadTask
    {
        private int order;
        private int monsterId;
        private int battle;
        private int index;
        private LJLoadPveFighterTaskTeam team;

        public LJLoadPveFighterTask(int order, int monsterId, int battle, int index, LJLoadPveFighterTaskTeam team)
        {
            this.order = order;
            this.monsterId = monsterId;
            this.battle = battle;
            this.index = index;
            this.team = team;
        }

        public override void Run()
        {
            team.Battle.InitMonsterFighter(monsterId, battle, index);
        }
    }
}
