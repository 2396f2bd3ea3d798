/*
 * Declares the config type for alliance-icon rows through LJDtTabCfg; it adds no members.
 */
namespace Cymevel.Mercenary2.Data
{
    public abstract class LJDtAllianceIconCfg : LJDtTabCfg<LJDtAllianceIconTab>
    {
    }
}
