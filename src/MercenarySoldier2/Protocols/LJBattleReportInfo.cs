namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// A stored fight that can be replayed. For peak arena reports the string fields hold one entry
    /// per round, separated by '*'.
    /// </summary>
    public class LJBattleReportInfo
    {
        public string Id { get; set; }

        public LJBattleReportTypeEnum Type { get; set; }

        public string ChallengerWarCharInfo { get; set; }

        public string AccepterWarCharInfo { get; set; }

        public string RandomSpeed { get; set; }

        /// <summary>
        /// "1" for a win of the challenger, per round.
        /// </summary>
        public string WarResult { get; set; }

        public string WinerId { get; set; }

        /// <summary>
        /// The challenger's fight end message as JSON.
        /// </summary>
        public string OperateMsg { get; set; }

        public bool IsCryptonym { get; set; }
    }
}
