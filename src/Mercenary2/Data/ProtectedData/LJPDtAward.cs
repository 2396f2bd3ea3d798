/*
 * Network-backed award data. A single PartAward handles both the box-gift query and its result:
 * the query sends a request through netMgr, and the result stores the award dictionaries and, the
 * first time, fills the sign-in month awards. The public methods implement the protected-data
 * interfaces by forwarding to LJData's routing. SetNetManager must be called before a QPBoxGift
 * query, because the request is sent through netMgr.
 */
using System;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.Mercenary2.Data;
using System.Collections.Generic;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtAward : LJDtAward, LJIPDtNet, LJIProtectedData
    {
        protected class PartAward : Part
        {
            public PartAward(LJData data): base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtAward dt = data as LJPDtAward;

                if (param is QPBoxGift)
                {
                    LJNetReqBoxGift pBoxGift = new LJNetReqBoxGift();
                    dt.netMgr.SendRequest(pBoxGift);
                }
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtAward dt = data as LJPDtAward;

                // Any other result type still reaches OnSetQueryResult below, which marks the part
                // Queried.
                if (param is OPBoxGiftRes)
                {
                    OPBoxGiftRes boxGift = param as OPBoxGiftRes;
                    dt.AwardInfo.MasterAward = boxGift.MasterAward;
                    dt.AwardInfo.PveStarGift = boxGift.PveStarGift;

                    LJUIDataSign dataSign = LJUIDataSign.Instance;
                    // Sign data is filled only once: after IsInitalized is set, later replies
                    // update only AwardInfo. pNetCmd must be set on the result.
                    if (dataSign != null && boxGift.pNetCmd.SignAwards != null && !LJUIDataSign.Instance.IsInitalized)
                    {
                        // The top-level orgSignData is emptied, while the rows are written into
                        // each month's own orgSignData taken from GetMonthAward.
                        dataSign.orgSignData.Clear();

                        for (int i = 0; i < boxGift.pNetCmd.SignAwards.Count; i++)
                        {
                            // GetMonthAward is called once per entry, so two entries for the same
                            // month write into one month object.
                            int nMonth = boxGift.pNetCmd.SignAwards[i].Month;
                            LJMonthAward pNewMonthAward = LJUIDataSign.Instance.GetMonthAward(nMonth);
                            int nSign = boxGift.pNetCmd.SignAwards[i].Times;
                            int nDouble = boxGift.pNetCmd.SignAwards[i].Double;

                            for (int nIndex = 0; nIndex < boxGift.pNetCmd.SignAwards[i].Award.Count; nIndex++)
                            {
                                LJDtSignTab pNewDtSignTab = new LJDtSignTab();
                                // SignID is the key of the month's dictionary, so a later award with
                                // the same Times in one month replaces the earlier one.
                                pNewDtSignTab.SignID = nSign;
                                // Each cast to ushort keeps only the low 16 bits, so values above
                                // 65535 wrap; for example, 65536 becomes 0.
                                pNewDtSignTab.DoubleLevel = (ushort)nDouble;
                                pNewDtSignTab.SignTime = (ushort)nSign;
                                pNewDtSignTab.AwardID = (ushort)boxGift.pNetCmd.SignAwards[i].Award[nIndex].ConfigId;
                                pNewDtSignTab.AwardNum = (ushort)boxGift.pNetCmd.SignAwards[i].Award[nIndex].Num;
                                pNewDtSignTab.AwardType = (ushort)boxGift.pNetCmd.SignAwards[i].Award[nIndex].TypeEnum;
                                pNewMonthAward.orgSignData[pNewDtSignTab.SignID] = pNewDtSignTab;
                            }
                        }

                        // The flag is set only after every month is filled.
                        LJUIDataSign.Instance.IsInitalized = true;
                    }
                }

                OnSetQueryResult();
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {

            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {

            }
        }

        public LJPDtAward()
        {
            PartAward pDtAward = new PartAward(this);
            // Both types map to the same part instance. The reply therefore reaches the part that
            // sent the request, and OnDataQueried matches it against waiting QPBoxGift parameters.
            this.parts[typeof(QPBoxGift)] = pDtAward;
            this.parts[typeof(OPBoxGiftRes)] = pDtAward;
        }

        #region LJIPDtNet 成员

        /// <summary>
        /// Must be called before any box-gift query, which sends through this manager.
        /// </summary>
        public void SetNetManager(LJNetManager netMgr)
        {
            this.netMgr = netMgr;
        }

        #endregion

        #region LJIProtectedData 成员
        #region Query
        /// <summary>
        /// Registers a waiting query, then routes each parameter; the handler runs once every
        /// parameter has been answered.
        /// </summary>
        public void Query(List<LJDtQueryParam> queryParams, DataQueryHandler queryHandler)
        {
            this.QueryImp(queryParams, queryHandler);
        }
        #endregion
        public void SetQueryResult(List<LJDtOperationParam> operationParams)
        {
            this.SetQueryResultImp(operationParams);
        }
        #region Change
        public void Change(List<LJDtOperationParam> operationParams)
        {
            this.ChangeImp(operationParams);
        }
        #endregion
        public void SetChangeResult(List<LJDtOperationParam> operationParams)
        {
            this.SetChangeResultImp(operationParams);
        }
        #region Change Notify Management
        public void AddChangeHandler(DataChangeHandler handler)
        {
            this.AddChangeHandlerImp(handler);
        }
        public void DelChangeHandler(DataChangeHandler handler)
        {
            this.DelChangeHandlerImp(handler);
        }
        #endregion

        #endregion
    }
}
