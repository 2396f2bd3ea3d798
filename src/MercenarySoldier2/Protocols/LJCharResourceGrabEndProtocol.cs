namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 掠夺对战结果
	/// </summary>
	public class LJCharResourceGrabEndProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// Resource point that was fought over.
		/// </summary>
		public int PointId { get; set; }
		/// <summary>
		/// 是否胜利
		/// </summary>
		public LJFighteEndBase FighteEndBase { get; set; }
	}
}
