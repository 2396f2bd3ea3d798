namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtShopAllianceTab rows.
    /// </summary>
    public abstract class LJDtShopAllianceCfg : LJDtTabCfg<LJDtShopAllianceTab>
    {
        protected LJDtShopAllianceCfg()
        {
        }
    }
}
