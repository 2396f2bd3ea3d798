/*
 * Fragment refresh request naming the material chip by MaterialChipId.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 碎片刷新
	/// </summary>
	public class LJExclusiveRefreshProtocol : LJClientSendProtocolBase
	{
		public int MaterialChipId { get; set; }
	}
}
