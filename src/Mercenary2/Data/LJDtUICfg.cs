namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtUITab rows.
    /// </summary>
    public abstract class LJDtUICfg : LJDtTabCfg<LJDtUITab>
    {
        protected LJDtUICfg()
        {
        }
    }
}
