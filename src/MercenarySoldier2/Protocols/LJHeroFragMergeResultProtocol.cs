namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// The hero summoned from its fragments.
	/// </summary>
	public class LJHeroFragMergeResultProtocol : LJClientReicveProtocolBase
	{
		public LJHeroInfo HeroInfo { get; set; }
	}
}
