using System.Collections.Generic;
using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// Asks data object DataId to change; the subclasses in Message.ProtectedData carry server
    /// results instead.
    /// </summary>
    public class LJMsgDtOperation : LJMsgArgs
    {
        public LJMsgDtOperation(int dataId, params LJDtOperationParam[] operationParams)
        {
            DataId = (byte)dataId;
            OperationParams = operationParams == null ? null : new List<LJDtOperationParam>(operationParams);
        }

        public byte DataId { get; private set; }
        public List<LJDtOperationParam> OperationParams { get; private set; }
    }
}
