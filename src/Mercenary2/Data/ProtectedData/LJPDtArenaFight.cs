/*
 * Exposes the inherited arena fight data through the protected-data and network interfaces by
 * forwarding each interface call, unchanged, to the base method with the Imp suffix. SetNetManager
 * only stores the manager in the inherited netMgr field. The class registers no parts of its own,
 * so every query and change is served by what the base class sets up.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data.Net;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtArenaFight : LJDtArenaFight, LJIPDtNet, LJIProtectedData
    {
        public void SetNetManager(LJNetManager netMgr)
        {
            this.netMgr = netMgr;
        }

        public void Query(List<LJDtQueryParam> queryParams, DataQueryHandler queryHandler)
        {
            this.QueryImp(queryParams, queryHandler);
        }

        public void SetQueryResult(List<LJDtOperationParam> operationParams)
        {
            this.SetQueryResultImp(operationParams);
        }

        public void Change(List<LJDtOperationParam> operationParams)
        {
            this.ChangeImp(operationParams);
        }

        public void SetChangeResult(List<LJDtOperationParam> operationParams)
        {
            this.SetChangeResultImp(operationParams);
        }

        public void AddChangeHandler(DataChangeHandler handler)
        {
            this.AddChangeHandlerImp(handler);
        }

        public void DelChangeHandler(DataChangeHandler handler)
        {
            this.DelChangeHandlerImp(handler);
        }
    }
}
