/*
 * Client request reporting an ended alliance-war battle, tagged with its chapter.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
	public class LJAllianceFightEndProtocol : LJFighteEndBase
	{
		/// <summary>
		/// 章节Id
		/// </summary>
		public int ChapterId { get; set; }
	}
}
