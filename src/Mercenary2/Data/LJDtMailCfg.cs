namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtMailTab rows.
    /// </summary>
    public abstract class LJDtMailCfg : LJDtTabCfg<LJDtMailTab>
    {
        protected LJDtMailCfg()
        {
        }
    }
}
