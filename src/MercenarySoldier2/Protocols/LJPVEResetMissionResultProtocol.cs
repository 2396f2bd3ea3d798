namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Mission MissionId was reset; ResetNum is its reset count now.
    /// </summary>
    public class LJPVEResetMissionResultProtocol : LJClientReicveProtocolBase
    {
        public int MissionId { get; set; }

        public int ResetNum { get; set; }
    }
}
