namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtShopMatchTab rows.
    /// </summary>
    public abstract class LJDtShopMatchCfg : LJDtTabCfg<LJDtShopMatchTab>
    {
        protected LJDtShopMatchCfg()
        {
        }
    }
}
