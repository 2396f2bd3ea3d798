using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// A hero's contacts active after activating one.
	/// </summary>
	public class LJHeroContactActiveResultProtocol : LJClientReicveProtocolBase
	{
		public int HeroId { get; set; }

		public List<int> AlreadyActiveContacts { get; set; }
	}
}
