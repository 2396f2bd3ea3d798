namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtStorySettingTab rows.
    /// </summary>
    public abstract class LJDtStorySettingCfg : LJDtTabCfg<LJDtStorySettingTab>
    {
        protected LJDtStorySettingCfg()
        {
        }
    }
}
