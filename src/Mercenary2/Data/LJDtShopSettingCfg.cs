namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtShopSettingTab rows.
    /// </summary>
    public abstract class LJDtShopSettingCfg : LJDtTabCfg<LJDtShopSettingTab>
    {
        protected LJDtShopSettingCfg()
        {
        }
    }
}
