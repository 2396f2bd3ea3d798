namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtMysticCastleTab rows.
    /// </summary>
    public abstract class LJDtMysticCastleCfg : LJDtTabCfg<LJDtMysticCastleTab>
    {
        protected LJDtMysticCastleCfg()
        {
        }
    }
}
