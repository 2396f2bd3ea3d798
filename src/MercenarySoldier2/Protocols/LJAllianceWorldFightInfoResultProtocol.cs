namespace Cymevel.MercenarySoldier2.Protocols {
	/// <summary>
	/// Overall world battle outcome and honour earned.
	/// </summary>
	public class LJAllianceWorldFightInfoResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 是否获胜
        /// </summary>
        public bool IsWin { get; set; }

        /// <summary>
        /// 本队星数
        /// </summary>
        public int Star { get; set; }

        /// <summary>
        /// 敌方星数
        /// </summary>
        public int EnemyStar { get; set; }

        /// <summary>
        /// 荣誉
        /// </summary>
        public int Honour { get; set; }

        /// <summary>
        /// 军团荣誉
        /// </summary>
        public int AllianceHonour { get; set; }
    }
}
