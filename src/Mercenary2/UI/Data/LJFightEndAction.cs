namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// What the player chose on a result panel; LJUIHelperFight.OnFightEnd passes it on as its
    /// int value. StayCity is 0: back to the city with nothing more to do.
    /// </summary>
    public enum LJFightEndAction
    {
        StayCity = 0,
        FightAgain,
        PveFightRepeat,
        PvpFightReplay,
        PvpTestFightAgain,
        PvpTestFightReplay,
        PeakedAgain,
        PeakedReplayFight,
        PlunderFightAgain,
        PlunderFightRepeat,
        PlunderFightReplay,
        PlunderAutoFightReplay,
        ResourceFight,
        ResourceFightAgain,
        ResourceFightReplay,
        AllianceWorldFightAgain,
        AllianceWorldReplayAgin,
    }
}
