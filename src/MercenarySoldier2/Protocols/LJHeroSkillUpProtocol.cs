namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 技能升级
	/// </summary>
	public class LJHeroSkillUpProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 将领Id
		/// </summary>
		public int HeroId { get; set; }

		/// <summary>
		/// 技能类型
		/// </summary>
		public LJSkillTypeEnum SkillType { get; set; }
	}
}
