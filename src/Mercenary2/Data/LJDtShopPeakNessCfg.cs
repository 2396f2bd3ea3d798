namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtShopPeakNessTab rows.
    /// </summary>
    public abstract class LJDtShopPeakNessCfg : LJDtTabCfg<LJDtShopPeakNessTab>
    {
        protected LJDtShopPeakNessCfg()
        {
        }
    }
}
