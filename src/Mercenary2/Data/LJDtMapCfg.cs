namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtMapTab rows.
    /// </summary>
    public abstract class LJDtMapCfg : LJDtTabCfg<LJDtMapTab>
    {
        protected LJDtMapCfg()
        {
        }
    }
}
