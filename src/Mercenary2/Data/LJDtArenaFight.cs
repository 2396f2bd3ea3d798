namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Arena fight data (id 201). Nothing queries it: the arena fight itself is kept by the
    /// arena data.
    /// </summary>
    public class LJDtArenaFight : LJData
    {
    }
}
