namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Data ids that operations are sent to.
    /// </summary>
    public enum LJOperationTypeEnum
    {
        /// <summary>
        /// The arena data (LJDataGlobal.IdDtArena).
        /// </summary>
        DOP_ArenaLineup = 188,
    }
}
