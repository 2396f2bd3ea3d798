using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 掠夺-战斗准备信息
	/// 返回：  LJFightPrepareProtocol 
	/// </summary>
	public class LJCharResourceGrabProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 所选据点i
		/// </summary>
		public int PointId { get; set; }
		/// <summary>
		/// 玩家挑选好的英雄队阵
		/// </summary>
		public List<int> LineupHeroIds { get; set; }
	}
}
