namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Level and experience of a hero.
    /// </summary>
    public class LJHeroInfoBase
    {
        public int HeroId { get; set; }

        public int Level { get; set; }

        public int Exp { get; set; }

        public int StarPiece { get; set; }
    }
}
