namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// One hero of a side as a fight panel lists it in LJUIDataFight.LeftPartHeros/RightPartHeros.
    /// </summary>
    public class LJHeroElement
    {
        public ushort HeroId;
        public int HeroIconId;
        public byte HeroQuality;
        public ushort HeroLevel;
        public byte HeroStar;
    }
}
