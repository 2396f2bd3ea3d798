namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Caldalio account data of a character.
    /// </summary>
    public class LJCaldalioCharInfo
    {
    }
}
