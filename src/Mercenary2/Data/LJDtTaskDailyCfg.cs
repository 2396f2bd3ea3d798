namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtTaskDailyTab rows.
    /// </summary>
    public abstract class LJDtTaskDailyCfg : LJDtTabCfg<LJDtTaskDailyTab>
    {
        protected LJDtTaskDailyCfg()
        {
        }
    }
}
