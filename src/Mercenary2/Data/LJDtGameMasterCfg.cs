namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtGameMasterTab rows.
    /// </summary>
    public abstract class LJDtGameMasterCfg : LJDtTabCfg<LJDtGameMasterTab>
    {
        protected LJDtGameMasterCfg()
        {
        }
    }
}
