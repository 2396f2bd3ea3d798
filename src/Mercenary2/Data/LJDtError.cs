namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Errors reported to the player. An OPError change shows the error; change handlers then get
    /// an OPErrorNotice for it.
    /// </summary>
    public class LJDtError : LJData
    {
        public enum TypeEnum : byte
        {
            /// <summary>
            /// An error code sent by the server; its text is the language key "E_S" + code.
            /// </summary>
            Server = 0,
        }

        public class OPError : LJDtOperationParam
        {
            public int ErrorId { get; set; }
            public TypeEnum ErrorType { get; set; }
            /// <summary>
            /// Extra text sent with the error.
            /// </summary>
            public string param { get; set; }
        }

        public class OPErrorNotice : LJDtOperationParam
        {
            public int ErrorId { get; set; }
            public TypeEnum ErrorType { get; set; }
            public string param { get; set; }
        }
    }
}
