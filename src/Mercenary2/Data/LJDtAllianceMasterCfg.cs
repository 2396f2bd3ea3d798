/*
 * Declares the config type for LJDtAllianceMasterTab rows; it adds no members of its own.
 */
namespace Cymevel.Mercenary2.Data
{
    public abstract class LJDtAllianceMasterCfg : LJDtTabCfg<LJDtAllianceMasterTab>
    {
    }
}
