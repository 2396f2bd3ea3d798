namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtShopResourceWarTab rows.
    /// </summary>
    public abstract class LJDtShopResourceWarCfg : LJDtTabCfg<LJDtShopResourceWarTab>
    {
        protected LJDtShopResourceWarCfg()
        {
        }
    }
}
