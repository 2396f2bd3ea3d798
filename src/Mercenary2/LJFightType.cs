namespace Cymevel.Mercenary2
{
    /// <summary>
    /// Kind of fight LJUIHelperFight runs; its int value keys the helper's dispatch tables.
    /// None is 0, for no fight.
    /// </summary>
    public enum LJFightType
    {
        None = 0,
        PveFight,
        PvpFight,
        ActivityFgiht,
        ExpeditionFight,
        PvpReplayFight,
        VirtualFight,
        MazeFight,
        PlunderFight,
        PlunderReplayFight,
        PlunderAutoFight,
        PeakedFight,
        PeakedReplayFight,
        PeakedViewFight,
        PvpTestFight,
        PvpTestReplayFight,
        AllianceFight,
        ResourceFight,
        ResourceReplayFight,
        ResourceAutoFight,
        AllianceWorldFight,
        AllianceWorldAutoReplayFight,
    }
}
