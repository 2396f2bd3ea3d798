namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtVipTab rows.
    /// </summary>
    public abstract class LJDtVipCfg : LJDtTabCfg<LJDtVipTab>
    {
        protected LJDtVipCfg()
        {
        }
    }
}
