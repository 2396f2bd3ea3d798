namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// Releases the panels Id, one or several.
    /// </summary>
    public class LJMsgUIDispose : LJMsgArgs
    {
        public LJMsgUIDispose(params byte[] id)
        {
            Id = id ?? new byte[0];
        }

        public byte[] Id { get; private set; }
    }
}
