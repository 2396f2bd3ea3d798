namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtEquipTab rows.
    /// </summary>
    public abstract class LJDtEquipCfg : LJDtTabCfg<LJDtEquipTab>
    {
        protected LJDtEquipCfg()
        {
        }
    }
}
