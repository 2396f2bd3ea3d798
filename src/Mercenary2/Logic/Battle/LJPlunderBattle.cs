namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// A manual plunder (exclusive equipment rob) fight, played as a PvE battle.
    /// </summary>
    public class LJPlunderBattle : LJPVEBattle
    {
    }
}
