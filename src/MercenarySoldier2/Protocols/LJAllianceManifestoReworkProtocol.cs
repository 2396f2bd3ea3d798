namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 军团宣言修改
	/// </summary>
	public class LJAllianceManifestoReworkProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 新的军团宣言
		/// </summary>
		public string NewManifesto { get; set; }
	}
}
