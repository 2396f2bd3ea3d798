namespace Cymevel.Mercenary2.Message.Internal
{
    /// <summary>
    /// One queued message: who sent it, where it goes and what it carries.
    /// </summary>
    public sealed class LJMsgItem
    {
        public object Sender { get; set; }
        public MsgTarget Target { get; set; }
        public LJMsgArgs Args { get; set; }
    }
}
