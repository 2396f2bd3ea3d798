namespace Cymevel.Mercenary2.Load
{
    /// <summary>
    /// One piece of work of a loading task team, run by LJLoadTaskManager one a frame so that a
    /// wave of fighters does not load in a single frame.
    /// </summary>
    public abstract class LJLoadTask
    {
        public abstract void Run();
    }
}
