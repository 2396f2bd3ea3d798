/*
 * Carries a data id and a change handler so the data layer can drop that registration.
 */
using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// Removes a Handler registered with LJMsgDtAddChangeHandler.
    /// </summary>
    public class LJMsgDtDelChangeHandler : LJMsgArgs
    {
        public LJMsgDtDelChangeHandler(int dataId, DataChangeHandler handler)
        {
            // The cast keeps only the low byte, so id 300 becomes 44.
            DataId = (byte)dataId;
            Handler = handler;
        }

        public byte DataId { get; private set; }
        public DataChangeHandler Handler { get; private set; }
    }
}
