using System;

namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// Delays or starts exploration on a resource point, as picked by Type.
	/// </summary>
	public class LJCharResourceDelayExploreProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 据点Id
		/// </summary>
		public int PointId { get; set; }
		/// <summary>
		/// 残局/开始
		/// </summary>
		public LJDelayExplorType Type { get; set; }
	}
}
