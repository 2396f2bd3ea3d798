using System;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// One plunder record.
    /// </summary>
    public class LJRobRecodeInfo
    {
        public DateTime RecodeTime { get; set; }

        public int MaterialChipId { get; set; }

        public string RobberName { get; set; }

        public int RobberIcon { get; set; }

        /// <summary>
        /// War-character string of the robber.
        /// </summary>
        public string RobberWarInfo { get; set; }

        public string TargetName { get; set; }

        public int TargetIcon { get; set; }

        /// <summary>
        /// War-character string of the victim.
        /// </summary>
        public string VictimWarInfo { get; set; }

        public bool IsAuto { get; set; }

        public int RandomSpeed { get; set; }

        /// <summary>
        /// The robber's fight end message, for the replay.
        /// </summary>
        public LJFighteEndBase OperateMsg { get; set; }
    }
}
