namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtSkillActionTab rows.
    /// </summary>
    public abstract class LJDtSkillActionCfg : LJDtTabCfg<LJDtSkillActionTab>
    {
        protected LJDtSkillActionCfg()
        {
        }
    }
}
