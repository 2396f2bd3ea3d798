namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// How much of one material the character holds.
    /// </summary>
    public class LJMaterialDetail
    {
        public int Number { get; set; }
    }
}
