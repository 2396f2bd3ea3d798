/*
 * Guide activation kinds and guide end kinds, each running without gaps from Null = 0 to an End
 * marker one past the last real kind.
 */
namespace Cymevel.Mercenary2.UI.Guide
{
    public enum GuideActiveType
    {
        Null = 0,
        FunctionStart = 1,
        MissionSucceed = 2,
        MissionFail = 3,
        StoryFinish = 4,
        PlayerMinLevel = 5,
        PlayerMaxLevel = 6,
        HeroMinLevel = 7,
        HeroMaxLevel = 8,
        FunctionNoOpen = 9,
        HasTask = 10,
        MissionFightNum = 11,
        BattleMission = 12,
        GuiderFinish = 13,
        PlayerLevel = 14,
        TaskCompleteNoGet = 15,
        ParentGuideIsFinish = 16,
        MissionNoPass = 17,
        MissionPass = 18,
        CanCallHero = 19,
        CanUpQuality = 20,
        CanUpStar = 21,
        /// <summary>
        /// End is 22, so a kind added before it needs End moved up to stay last.
        /// </summary>
        End = 22
    }

    public enum GuideOverType
    {
        Null = 0,
        PreGuideIsFinish = 1,
        OnFightEnd = 2,
        End = 3
    }
}
