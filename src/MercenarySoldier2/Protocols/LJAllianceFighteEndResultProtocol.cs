namespace Cymevel.MercenarySoldier2.Protocols {
	/// <summary>
	/// Guild fight end reply, adding the opponent, the damage dealt and the gold that can be taken.
	/// </summary>
	public class LJAllianceFighteEndResultProtocol  : LJFightEndResultBaseProtocol
    {
        /// <summary>
        /// 对方用户ID
        /// </summary>
        public string Accepter { get; set; }

        /// <summary>
        /// 本次伤害
        /// </summary>
        public int DamageValue { get; set; }

        /// <summary>
        /// 可抢金币
        /// </summary>
        public int Gold { get; set; }
    }
}
