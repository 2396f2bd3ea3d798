/*
 * Shared base for alliance-war requests, carrying the chapter each request targets.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 军团战通用请求协议
	/// </summary>
	public class LJAllianceWarBaseProtocol : LJClientSendProtocolBase
	{
		public int ChapterId { get; set; }
	}
}
