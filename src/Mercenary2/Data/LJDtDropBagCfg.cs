namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtDropBagTab rows.
    /// </summary>
    public abstract class LJDtDropBagCfg : LJDtTabCfg<LJDtDropBagTab>
    {
        protected LJDtDropBagCfg()
        {
        }
    }
}
