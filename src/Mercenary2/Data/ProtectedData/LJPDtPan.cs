/*
 * Client-side wheel data in the shared query and change scheme. The constructor maps five protocol
 * param types to one PartPan, and the public interface methods pass their lists to the base
 * class's Imp methods. PartPan stores a QPPanInfoRes payload as PanInfo and then reports the query
 * done. On a change result it copies the current value and today's count from an exchange reply,
 * then forwards that result, whatever its type, to the change handlers as a one-item list.
 * PartPan's QueryImp and ChangeImp do nothing, so no request is sent from this class.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data.Net;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    /// <summary>
    /// Keeps the wheel's info when it arrives and passes every later wheel result to the change
    /// handlers; an exchange also updates the current value and today's count.
    /// </summary>
    public class LJPDtPan : LJDtPan, LJIPDtNet, LJIProtectedData
    {
        /// <summary>
        /// One PartPan instance serves all five types, so the wheel info and every wheel result go
        /// through the same part and share its state.
        /// </summary>
        public LJPDtPan()
        {
            Part partPan = new PartPan(this);
            parts[typeof(QPPanInfoRes)] = partPan;
            parts[typeof(OPExchargeRes)] = partPan;
            parts[typeof(OPOpenPanRes)] = partPan;
            parts[typeof(OPPlayRes)] = partPan;
            parts[typeof(OPGetRewardRes)] = partPan;
        }

        public void SetNetManager(LJNetManager netMgr)
        {
            this.netMgr = netMgr;
        }

        /// <summary>
        /// Each interface method passes its list unchanged to the base method of the same name with
        /// Imp added.
        /// </summary>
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

        protected class PartPan : Part
        {
            public PartPan(LJData data) : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtPan p = (LJPDtPan)this.data;
                // Only a QPPanInfoRes sets PanInfo and reports the query done; any other param
                // touches neither.
                if (param is QPPanInfoRes)
                {
                    p.PanInfo = ((QPPanInfoRes)param).Res;
                    this.OnSetQueryResult();
                }
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                LJPDtPan p = (LJPDtPan)this.data;
                // Only an exchange reply updates fields. An OPPlayRes, for example, changes
                // nothing here but is still forwarded below.
                if (param is OPExchargeRes)
                {
                    OPExchargeRes op = (OPExchargeRes)param;
                    p.CurrentValue = op.CurrentValue;
                    p.TodayNum = op.TodayNum;
                }
                List<LJDtOperationParam> opList = new List<LJDtOperationParam>();
                opList.Add(param);
                this.OnSetChangeResult(opList);
            }
        }
    }
}
