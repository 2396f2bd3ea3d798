namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// A player or robot that can be robbed of a material chip.
    /// </summary>
    public class LJRobableInfo
    {
        public int Index { get; set; }

        public bool IsRobot { get; set; }

        public int Icon { get; set; }

        public int FightValue { get; set; }

        /// <summary>
        /// War-character string of the target.
        /// </summary>
        public string WarCharInfo { get; set; }
    }
}
