/*
 * Client request donating the skill book ItemId into slot Pos of member CharId.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 军团内玩家捐赠下阵将领技能书
	/// </summary>
	public class LJAllianceWorldDonateItemProtocol : LJClientSendProtocolBase
	{
		public string CharId { get; set; }
		/// <summary>
		/// (1,2)
		/// </summary>
		public string Pos { get; set; }
		/// <summary>
		/// Pos is a string, unlike the int positions LJUseItem.Set accepts.
		/// </summary>
		public int ItemId { get; set; }
	}
}
