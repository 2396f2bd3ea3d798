/*
 * Copies a server mission record into the mission data, converting its war rank into a star count.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtMission : LJDtMission
    {
        /// <summary>
        /// Ranks One to Three are 1 to 3 stars; any other rank is none.
        /// </summary>
        public void Prepare(LJMissionInfo info)
        {
            Id = info.MissionId;
            IsPass = info.IsPass;
            // For example, WarRank Two gives Two - One + 1 = 2 stars; a rank below One or above
            // Three gives 0.
            StarCount = (info.WarRank >= LJWarRankEnum.One && info.WarRank <= LJWarRankEnum.Three) ? (byte)(info.WarRank - LJWarRankEnum.One + 1) : (byte)0;
            LastFightTime = info.LastFightTime;
            LastWinFightTime = info.LastWinFightTime;
            DayFightCount = info.DayFightCount;
            DayWinFightCount = info.DayWinFightCount;
            ResetNumber = info.ResetNumber;
        }
    }
}
