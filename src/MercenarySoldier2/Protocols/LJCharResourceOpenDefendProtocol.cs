namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 开启防守
	/// </summary>
	public class LJCharResourceOpenDefendProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 据点Id
		/// </summary>
		public int PointId { get; set; }
	}
}
