namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtMonsterTab rows.
    /// </summary>
    public abstract class LJDtMonsterCfg : LJDtTabCfg<LJDtMonsterTab>
    {
        protected LJDtMonsterCfg()
        {
        }
    }
}
