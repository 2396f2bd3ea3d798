namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtAchievementTab rows.
    /// </summary>
    public abstract class LJDtAchievementCfg : LJDtTabCfg<LJDtAchievementTab>
    {
        protected LJDtAchievementCfg()
        {
        }
    }
}
