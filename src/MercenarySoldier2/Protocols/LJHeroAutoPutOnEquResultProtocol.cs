using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// Equipment put on a hero in one go: slot (position as a string) to equipment config id.
	/// </summary>
	public class LJHeroAutoPutOnEquResultProtocol : LJClientReicveProtocolBase
	{
		public int HeroId { get; set; }

		public Dictionary<string, int> AddEquipments { get; set; }
	}
}
