namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtShopGoodsTab rows.
    /// </summary>
    public abstract class LJDtShopGoodsCfg : LJDtTabCfg<LJDtShopGoodsTab>
    {
        protected LJDtShopGoodsCfg()
        {
        }
    }
}
