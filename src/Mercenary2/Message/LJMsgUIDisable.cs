namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// Turns the input-blocking overlay on (Enable) or off; IsBlackMode darkens it.
    /// </summary>
    public class LJMsgUIDisable : LJMsgArgs
    {
        public LJMsgUIDisable(bool enable, bool isBlackMode = false)
        {
            Enable = enable;
            IsBlackMode = isBlackMode;
        }

        public LJMsgUIDisable(bool enable) : this(enable, false)
        {
        }

        public bool Enable { get; private set; }
        public bool IsBlackMode { get; private set; }
    }
}
