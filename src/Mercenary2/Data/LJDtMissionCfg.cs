namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtMissionTab rows.
    /// </summary>
    public abstract class LJDtMissionCfg : LJDtTabCfg<LJDtMissionTab>
    {
        protected LJDtMissionCfg()
        {
        }
    }
}
