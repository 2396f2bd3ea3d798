namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtSkillTab rows.
    /// </summary>
    public abstract class LJDtSkillCfg : LJDtTabCfg<LJDtSkillTab>
    {
        protected LJDtSkillCfg()
        {
        }
    }
}
