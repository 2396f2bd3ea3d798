/*
 * Holds level loading progress locally, with no network. Queries complete at once, and changes
 * apply immediately and notify listeners. One PartAll handles both the QPAll query and the
 * OPProgress change.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
	public class LJPDtLevelLoading : LJDtLevelLoading, LJIProtectedData
	{
		public LJPDtLevelLoading()
		{
			PartAll p = new PartAll(this);
			parts[typeof(QPAll)] = p;
			parts[typeof(OPProgress)] = p;
		}

		#region LJIProtectedData interface
		public void Query(List<LJDtQueryParam> queryParams, DataQueryHandler queryHandler)
		{
			QueryImp(queryParams, queryHandler);
		}

		public void SetQueryResult(List<LJDtOperationParam> operationParams)
		{
			SetQueryResultImp(operationParams);
		}

		public void Change(List<LJDtOperationParam> operationParams)
		{
			ChangeImp(operationParams);
		}

		public void SetChangeResult(List<LJDtOperationParam> operationParams)
		{
			SetChangeResultImp(operationParams);
		}

		public void AddChangeHandler(DataChangeHandler handler)
		{
			AddChangeHandlerImp(handler);
		}

		public void DelChangeHandler(DataChangeHandler handler)
		{
			DelChangeHandlerImp(handler);
		}
		#endregion

		protected class PartAll : LJData.Part
		{
			public PartAll(LJData data)
				: base(data)
			{
			}

			#region overrides
			/// <summary>
			/// Parameters other than QPAll are ignored. A QPAll completes immediately through
			/// SetQueryResultImp, since there is nothing to fetch.
			/// </summary>
			protected override void QueryImp(LJDtQueryParam param)
			{
				QPAll param2 = param as QPAll;
				if (param2 == null)
				{
					return;
				}

				SetQueryResultImp(null);
			}

			protected override void SetQueryResultImp(LJDtOperationParam param)
			{
				OnSetQueryResult();
			}

			/// <summary>
			/// A change is its own result, so it is applied at once.
			/// </summary>
			protected override void ChangeImp(LJDtOperationParam param)
			{
				SetChangeResultImp(param);
			}

			/// <summary>
			/// A null parameter returns without notifying. An OPProgress of 0.5 sets Progress to
			/// 0.5 and is passed to listeners, while any other type notifies with an empty list.
			/// </summary>
			protected override void SetChangeResultImp(LJDtOperationParam param)
			{
				if (param == null)
				{
					return;
				}

				LJPDtLevelLoading thisData = (LJPDtLevelLoading)data;

				List<LJDtOperationParam> ops = new List<LJDtOperationParam>();

				if (param is OPProgress)
				{
					OPProgress param2 = (OPProgress)param;

					thisData.Progress = param2.NewProgress;
					ops.Add(param);
				}

				OnSetChangeResult(ops);
			}
			#endregion
		}
	}
}
