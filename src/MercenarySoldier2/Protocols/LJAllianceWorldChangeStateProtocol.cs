/*
 * Client request changing the alliance-world lineup state for the character named by CharId.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 更换群雄队阵状态
	/// </summary>
	public class LJAllianceWorldChangeStateProtocol : LJClientSendProtocolBase
	{
		public string CharId { get; set; }
	}
}
