namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// End reply of a story mission fight, with the mission's new state.
    /// </summary>
    public class LJPVEFighteEndResultProtocol : LJFightEndResultBaseProtocol
    {
        public int MapId { get; set; }

        public int MissionId { get; set; }

        public LJWarRankEnum WarRank { get; set; }

        public LJMissionInfo Info { get; set; }
    }
}
