namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// Starts loading the UI root; the UI manager drops everything else until it has loaded.
    /// </summary>
    public class LJMsgUIRootLoad : LJMsgArgs
    {
    }
}
