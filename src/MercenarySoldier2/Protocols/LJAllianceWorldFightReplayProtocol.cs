/*
 * Client request fetching a single alliance-world battle report by its id.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
	public class LJAllianceWorldFightReplayProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 战报Id
		/// </summary>
		public string Id { get; set; }
	}
}
