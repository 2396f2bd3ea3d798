namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtShopExpeditionTab rows.
    /// </summary>
    public abstract class LJDtShopExpeditionCfg : LJDtTabCfg<LJDtShopExpeditionTab>
    {
        protected LJDtShopExpeditionCfg()
        {
        }
    }
}
