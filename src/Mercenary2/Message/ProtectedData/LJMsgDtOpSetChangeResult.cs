using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.Message.ProtectedData
{
    /// <summary>
    /// Carries a server reply that answers a change of data object DataId.
    /// </summary>
    public class LJMsgDtOpSetChangeResult : LJMsgDtOperation
    {
        public LJMsgDtOpSetChangeResult(int dataId, params LJDtOperationParam[] operationParams)
            : base(dataId, operationParams)
        {
        }
    }
}
