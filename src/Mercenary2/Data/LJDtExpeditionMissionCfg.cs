namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtExpeditionMissionTab rows.
    /// </summary>
    public abstract class LJDtExpeditionMissionCfg : LJDtTabCfg<LJDtExpeditionMissionTab>
    {
        protected LJDtExpeditionMissionCfg()
        {
        }
    }
}
