namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtModelTab rows.
    /// </summary>
    public abstract class LJDtModelCfg : LJDtTabCfg<LJDtModelTab>
    {
        protected LJDtModelCfg()
        {
        }
    }
}
