/// <summary>
/// Animation clip names of a fighter model, as LJFighter.PlayAnimation takes them.
/// </summary>
public static class FighterAnimation
{
    public const string Stand = "stand";
    public const string Run = "run";
    public const string Suffer = "suffer";
    public const string Die = "die";
    public const string Reborn = "reborn";
}

/// <summary>
/// Animation layers: a clip on a higher layer plays over the lower ones. Stand is 1.
/// </summary>
public static class FighterAnimationLayer
{
    public const int Stand = 1;
    public const int Run = 2;
    public const int Skill = 3;
    public const int Suffer = 4;
    public const int Victory = 5;
    public const int BattleVictory = 6;
    public const int Dead = 7;
}

/// <summary>
/// What the fighter's view is doing, so a speed change restarts the right animation.
/// </summary>
public enum FighterAnimationState
{
    STAND,
    RUN,
    ATTACK,
    SUFFER,
}
