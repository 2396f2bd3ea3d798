namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Empty base type. It adds nothing to LJDtTabCfg.
    /// </summary>
    public abstract class LJDtCharFaceCfg : LJDtTabCfg<LJDtCharFaceTab>
    {
        protected LJDtCharFaceCfg()
        {
        }
    }
}
