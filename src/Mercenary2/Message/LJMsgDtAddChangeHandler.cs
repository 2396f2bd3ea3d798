using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// Registers Handler for every change result of data object DataId.
    /// </summary>
    public class LJMsgDtAddChangeHandler : LJMsgArgs
    {
        public LJMsgDtAddChangeHandler(int dataId, DataChangeHandler handler)
        {
            DataId = (byte)dataId;
            Handler = handler;
        }

        public byte DataId { get; private set; }
        public DataChangeHandler Handler { get; private set; }
    }
}
