/*
 * Client request for the alliance-world fight declaration, sending only FighterNum.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 群雄逐鹿战斗宣言
	/// </summary>
	public class LJAllianceWorldDeclareProtocol : LJClientSendProtocolBase
	{
		public int FighterNum { get; set; }
	}
}
