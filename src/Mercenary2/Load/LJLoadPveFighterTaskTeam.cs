using Cymevel.Mercenary2.Logic.Battle;

namespace Cymevel.Mercenary2.Load
{
    /// <summary>
    /// The monsters of one PvE wave.
    /// </summary>
    public class LJLoadPveFighterTaskTeam : LJLoadTaskTeam
    {
        public LJPVEBattle Battle { get; private set; }

        public LJLoadPveFighterTaskTeam(LJPVEBattle battle)
        {
            Battle = battle;
        }
    }
}
