/*
 * Story activation kinds, from Null = 0 through End = 7, one apart in declared order.
 */
namespace Cymevel.Mercenary2.Story
{
    public enum StoryActiveType
    {
        Null = 0,
        PlayerMaxLevel = 1,
        TaskFinishNum = 2,
        MissionFinishNum = 3,
        ReleseSkill = 4,
        MissionFightNum = 5,
        MissionIdNoPass = 6,
        End = 7, // 无
    }
}
