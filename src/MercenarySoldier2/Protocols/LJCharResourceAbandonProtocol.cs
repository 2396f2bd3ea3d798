namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 放弃据点
	/// </summary>
	public class LJCharResourceAbandonProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 据点Id
		/// </summary>
		public int PointId { get; set; }
	}
}
