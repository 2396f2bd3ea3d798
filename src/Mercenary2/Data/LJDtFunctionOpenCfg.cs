namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtFunctionOpenTab rows.
    /// </summary>
    public abstract class LJDtFunctionOpenCfg : LJDtTabCfg<LJDtFunctionOpenTab>
    {
        protected LJDtFunctionOpenCfg()
        {
        }
    }
}
