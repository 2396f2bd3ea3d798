namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// PVE battle end; MapId and MissionId name the mission that was fought, in addition to the
    /// base battle record.
    /// </summary>
    public class LJPVEFighteEndProtocol : LJFighteEndBase
    {
        public int MapId { get; set; }

        public int MissionId { get; set; }
    }

    /// <summary>
    /// Per-hero battle state. Index is the lineup slot, and the same type also carries expedition
    /// hero state.
    /// </summary>
    public class LJFighterInfo
    {
    	/// <summary>
    	/// 武将位置
    	/// </summary>
    	public int Index { get; set; }
    
    	/// <summary>
        /// 武将Id
        /// </summary>
        public int Id { get; set; }
    	
    	/// <summary>
        /// 当前血量
        /// </summary>
        public int CurHealth { get; set; }
    	
    	/// <summary>
        /// 当前怒气
        /// </summary>
        public int CurEnergy { get; set; }
        /// <summary>
        /// 伤害值
        /// </summary>
        public int AttackDemage { get; set; }

        /// <summary>
        /// 是否已经重生
        /// </summary>
        public bool IsReborn { get; set; }
    }
}
