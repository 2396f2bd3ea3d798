namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// Asks the resource manager to drop cached resources before a scene change.
    /// </summary>
    public class LJMsgClearCache : LJMsgArgs
    {
    }
}
