namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// Shows panel Id with the display options in Arg.
    /// </summary>
    public class LJMsgUIShow : LJMsgArgs
    {
        /// <summary>
        /// How a panel is shown.
        /// </summary>
        public class MsgArg
        {
            /// <summary>
            /// Modal: input below the panel is blocked.
            /// </summary>
            public bool IsModel { get; set; }
            /// <summary>
            /// The panel closes when the player taps outside it.
            /// </summary>
            public bool IsCloseAuto { get; set; }
            public bool IsShowBlurBg { get; set; }
            public bool IsShowFullBack { get; set; }
            /// <summary>
            /// Extra data for the panel.
            /// </summary>
            public object obj { get; set; }
        }

        public LJMsgUIShow(int id, MsgArg arg)
        {
            Id = id;
            Arg = arg;
        }

        public int Id { get; private set; }
        public MsgArg Arg { get; private set; }
    }
}
