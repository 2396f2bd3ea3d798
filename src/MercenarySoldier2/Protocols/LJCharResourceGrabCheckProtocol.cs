namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 掠夺前检查
	/// </summary>
	public class LJCharResourceGrabCheckProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 据点Id
		/// </summary>
		public int PointId { get; set; }
	}
}
