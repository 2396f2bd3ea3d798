using System.Collections.Generic;
using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// Asks data object DataId for the parts named by QueryParams; Handler gets the data object
    /// once every part has answered.
    /// </summary>
    public class LJMsgDtQuery : LJMsgArgs
    {
        public LJMsgDtQuery(int dataId, DataQueryHandler handler, params LJDtQueryParam[] queryParams)
        {
            DataId = (byte)dataId;
            Handler = handler;
            QueryParams = queryParams == null ? null : new List<LJDtQueryParam>(queryParams);
        }

        public byte DataId { get; private set; }
        public DataQueryHandler Handler { get; private set; }
        public List<LJDtQueryParam> QueryParams { get; private set; }
    }
}
