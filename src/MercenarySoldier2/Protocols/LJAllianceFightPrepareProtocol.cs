namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 军团战-战斗准备
	/// 			会根据选择的防守英雄，进行防守配置的校验
	/// </summary>
	public class LJAllianceFightPrepareProtocol : LJFightPrepareBase
	{
		/// <summary>
		/// 章节Id
		/// </summary>
		public int ChapterId { get; set; }
	}
}
