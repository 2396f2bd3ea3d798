namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 增强点产量
	/// </summary>
	public class LJCharResourceIncreaseOutPutProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 据点Id
		/// </summary>
		public int PointId { get; set; }
	}
}
