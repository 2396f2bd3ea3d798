using Cymevel.Mercenary2.Main;

namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// Switches the main state machine to NextState.
    /// </summary>
    public class LJMsgMainChangeState : LJMsgArgs
    {
        public MainStateEnum NextState { get; set; }
    }
}
