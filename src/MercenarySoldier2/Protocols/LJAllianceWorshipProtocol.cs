/*
 * Worship request: WorshipType gives the kind of worship, WorshipId what it is aimed at.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 参拜
	/// </summary>
	public class LJAllianceWorshipProtocol : LJClientSendProtocolBase
	{
		public string WorshipId { get; set; }
		public LJAllianceWorshipType WorshipType { get; set; }
	}
}
