/*
 * Declares the config type for activity-mission rows through LJDtTabCfg; it adds no members.
 */
namespace Cymevel.Mercenary2.Data
{
    public abstract class LJDtActivityMissionCfg : LJDtTabCfg<LJDtActivityMissionTab>
    {
    }
}
