namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtShopMysticCastleTab rows.
    /// </summary>
    public abstract class LJDtShopMysticCastleCfg : LJDtTabCfg<LJDtShopMysticCastleTab>
    {
        protected LJDtShopMysticCastleCfg()
        {
        }
    }
}
