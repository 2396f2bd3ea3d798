namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// Kind of floating text an item skill shows; the values are the BattleSkill table's PropType
    /// column (0 shows nothing).
    /// </summary>
    public enum FloatTextAndNumType
    {
        None = 0,
    }
}
