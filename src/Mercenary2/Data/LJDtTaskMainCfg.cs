namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtTaskMainTab rows.
    /// </summary>
    public abstract class LJDtTaskMainCfg : LJDtTabCfg<LJDtTaskMainTab>
    {
        protected LJDtTaskMainCfg()
        {
        }
    }
}
