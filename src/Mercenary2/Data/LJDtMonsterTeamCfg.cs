namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtMonsterTeamTab rows.
    /// </summary>
    public abstract class LJDtMonsterTeamCfg : LJDtTabCfg<LJDtMonsterTeamTab>
    {
        protected LJDtMonsterTeamCfg()
        {
        }
    }
}
