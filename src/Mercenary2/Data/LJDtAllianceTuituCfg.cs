/*
 * Declares the config table whose rows are LJDtAllianceTuituTab chapters.
 */
namespace Cymevel.Mercenary2.Data
{
    public abstract class LJDtAllianceTuituCfg : LJDtTabCfg<LJDtAllianceTuituTab>
    {
    }
}
