namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Empty base type. It adds nothing to LJDtConfig.
    /// </summary>
    public abstract class LJDtCharFaceCfg : LJDtTabCfg<LJDtCharFaceTab>
    {
        protected LJDtCharFaceCfg()
        {
        }
    }
}
