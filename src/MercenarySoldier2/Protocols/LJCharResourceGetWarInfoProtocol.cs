namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 根据战报ID获取战斗信息
	/// </summary>
	public class LJCharResourceGetWarInfoProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 战报记录id
		/// </summary>
		public string RecodeId { get; set; }
	}
}
