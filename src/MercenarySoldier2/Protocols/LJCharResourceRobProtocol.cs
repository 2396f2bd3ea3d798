using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 掠夺
	/// </summary>
	public class LJCharResourceRobProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 据点编号
		/// </summary>
		public int PointId { get; set; }

		/// <summary>
		/// 英雄队阵
		/// </summary>
		public List<int> LineupHeroIds { get; set; }

		/// <summary>
		/// 是否为处地
		/// </summary>
		public bool IsCryptonym { get; set; }
	}
}
