namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// Tells the resource manager that the resource index is ready to prepare.
    /// </summary>
    public class LJMsgResPrepare : LJMsgArgs
    {
    }
}
