namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtSignTab rows.
    /// </summary>
    public abstract class LJDtSignCfg : LJDtTabCfg<LJDtSignTab>
    {
        protected LJDtSignCfg()
        {
        }
    }
}
