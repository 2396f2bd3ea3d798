namespace Cymevel.Mercenary2.Data.Util
{
    /// <summary>
    /// Which line-ups an alliance-world fight fills: 1 the first round's (fight start), 2 the
    /// later ones (fight end).
    /// </summary>
    public static class TeamType
    {
        public const int FightStart = 1;
        public const int FightEnd = 2;
    }
}
