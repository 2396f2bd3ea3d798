/*
 * Arena challenge against player CharId at Rank, fought with the hero ids in LineupHeroIds.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 竞技场挑战
	/// </summary>
	public class LJArenaChallengeProtocol : LJClientSendProtocolBase
	{
		public string CharId { get; set; }
		public int Rank { get; set; }
		public List<int> LineupHeroIds { get; set; }
	}
}
