namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 军团设置
	/// </summary>
	public class LJAllianceSettingProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 军徽
		/// </summary>
		public int LogoId { get; set; }
		/// <summary>
		/// 直接加入条件类型
		/// </summary>
		public LJAllianceSettingType SettingType { get; set; }
		/// <summary>
		/// 直接加入的最低主角等级限制
		/// </summary>
		public int MinLevelLimit { get; set; }
		/// <summary>
		/// Alliance language; sent with each settings change alongside the logo and join rules.
		/// </summary>
		public int Language { get; set; }
	}
}
