using Cymevel.Mercenary2.Resource;

namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// Asks the resource manager to load the resource Id and hand it to Handler; bNeedCache
    /// false drops it from the cache once handed over.
    /// </summary>
    public class LJMsgResLoad : LJMsgArgs
    {
        public int Id;
        public bool bNeedCache = true;
        public ResLoadedHandler Handler;
    }
}
