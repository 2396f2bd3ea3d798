namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// The hero-gain screen's state: the fragment (soul stone) of the hero, how many the player
    /// holds and how many summoning takes, and whether the hero is still to be summoned.
    /// </summary>
    public class LJUIDataHeroGain : LJUIData
    {
        public ushort flagCount;
        public ushort flagMaxCount;
        public int flagId;
        public bool bUnSummonHero;

        private static LJUIDataHeroGain handler = null;

        public static LJUIDataHeroGain Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataHeroGain();
                }
                return handler;
            }
        }
    }
}
