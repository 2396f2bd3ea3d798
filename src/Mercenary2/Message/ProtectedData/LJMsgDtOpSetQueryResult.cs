using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.Message.ProtectedData
{
    /// <summary>
    /// Carries a server reply that answers a query of data object DataId.
    /// </summary>
    public class LJMsgDtOpSetQueryResult : LJMsgDtOperation
    {
        public LJMsgDtOpSetQueryResult(int dataId, params LJDtOperationParam[] operationParams)
            : base(dataId, operationParams)
        {
        }
    }
}
