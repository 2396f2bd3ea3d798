namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtCreateCharSettingTab rows.
    /// </summary>
    public abstract class LJDtCreateCharSettingCfg : LJDtTabCfg<LJDtCreateCharSettingTab>
    {
        protected LJDtCreateCharSettingCfg()
        {
        }
    }
}
