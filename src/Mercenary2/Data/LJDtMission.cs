using System;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Progress of one PVE mission: stars won, fights today and resets.
    /// </summary>
    public class LJDtMission
    {
        public int Id { get; protected set; }
        public bool IsPass { get; protected set; }
        public byte StarCount { get; protected set; }
        public DateTime LastFightTime { get; protected set; }
        public DateTime LastWinFightTime { get; protected set; }
        public int DayFightCount { get; protected set; }
        public int DayWinFightCount { get; protected set; }
        public int ResetNumber { get; protected set; }

        /// <summary>
        /// A sweep counts as that many won fights today.
        /// </summary>
        public void OnWipe(ushort wipeTimes)
        {
            DayFightCount += wipeTimes;
            DayWinFightCount += wipeTimes;
        }

        /// <summary>
        /// A reset gives the day's fights back.
        /// </summary>
        public void ChangeResetNum(int resetNum)
        {
            ResetNumber = resetNum;
            DayFightCount = 0;
            DayWinFightCount = 0;
        }
    }
}
