namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtShopSpecialTab rows.
    /// </summary>
    public abstract class LJDtShopSpecialCfg : LJDtTabCfg<LJDtShopSpecialTab>
    {
        protected LJDtShopSpecialCfg()
        {
        }
    }
}
