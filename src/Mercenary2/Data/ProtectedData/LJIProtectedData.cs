/*
 * Query takes params plus a DataQueryHandler callback, and Change takes operation params; each has
 * a matching Set...Result method for results. DataChangeHandler subscribers are added and removed
 * here.
 */
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public interface LJIProtectedData
    {
        void Query(List<LJDtQueryParam> queryParams, DataQueryHandler queryHandler);
        void SetQueryResult(List<LJDtOperationParam> operationParams);
        void Change(List<LJDtOperationParam> operationParams);
        void SetChangeResult(List<LJDtOperationParam> operationParams);
        void AddChangeHandler(DataChangeHandler handler);
        void DelChangeHandler(DataChangeHandler handler);
    }
}
