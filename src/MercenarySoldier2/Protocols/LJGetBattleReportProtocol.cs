/*
 * Request pulling a battle report by Id, with ChatId sent alongside.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 拉取战报
	/// </summary>
	public class LJGetBattleReportProtocol : LJClientSendProtocolBase
	{
		public string ChatId { get; set; }
		public string Id { get; set; }
	}
}
