/*
 * Implements hero comments over the network. Queries and changes become server requests, and the
 * answers come back as results that update the cached comment list and notify listeners. Every
 * parameter type is routed to one PartHeroComment, and the interface methods forward to the base
 * implementations. A network manager must be set through SetNetManager, as CreateData does, before
 * any query or change.
 */
using System.Collections.Generic;

using Cymevel.Mercenary2.Data.Net;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
	public class LJPDtHeroComment : LJDtHeroComment, LJIPDtNet, LJIProtectedData
	{
		public LJPDtHeroComment()
		{
			// One part handles all six parameter types, so the query, change and result paths
			// share the same code.
			PartHeroComment p = new PartHeroComment(this);
            parts[typeof(QPHeroComment)] = p;
            parts[typeof(OPHeroCommentRes)] = p;
            parts[typeof(OPHeroCommentComment)] = p;
            parts[typeof(OPHeroCommentCommentRes)] = p;
            parts[typeof(OPHeroCommentAssist)] = p;
            parts[typeof(OPHeroCommentAssistRes)] = p;
		}

		#region LJIPDtNet interface
		public void SetNetManager(LJNetManager netMgr)
		{
			this.netMgr = netMgr;
		}
		#endregion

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

		protected class PartHeroComment : LJData.Part
		{
			public PartHeroComment(LJData data)
				: base(data)
			{
			}

			#region overrides
			/// <summary>
			/// Sends the request and returns; the comment list is filled later, when the result
			/// arrives as OPHeroCommentRes.
			/// </summary>
			protected override void QueryImp(LJDtQueryParam param)
			{
				LJPDtHeroComment thisData = (LJPDtHeroComment)data;
				if (param is QPHeroComment)
				{
					QPHeroComment param2 = (QPHeroComment)param;

					LJNetReqHeroComment msg = new LJNetReqHeroComment();
					msg.HeroId = param2.HeroId;

					thisData.netMgr.SendRequest(msg);
				}
			}

			/// <summary>
			/// Replaces the whole list with the one in the result, and signals query completion
			/// even for other parameter types.
			/// </summary>
			protected override void SetQueryResultImp(LJDtOperationParam param)
			{
				LJPDtHeroComment thisData = (LJPDtHeroComment)data;

				if (param is OPHeroCommentRes)
				{
					OPHeroCommentRes param2 = (OPHeroCommentRes)param;
					thisData.HeroCommentInfo = param2.HeroCommentInfo;
				}
				OnSetQueryResult();
			}

			/// <summary>
			/// Only sends requests; the local list is not touched until the matching result
			/// arrives.
			/// </summary>
			protected override void ChangeImp(LJDtOperationParam param)
			{
				LJPDtHeroComment thisData = (LJPDtHeroComment)data;
				if (param is OPHeroCommentComment)
				{
					OPHeroCommentComment param2 = (OPHeroCommentComment)param;

					LJNetReqHeroCommentComment msg = new LJNetReqHeroCommentComment();
					msg.Comment = param2.Comment;
					msg.HeroId = param2.HeroId;
					thisData.netMgr.SendRequest(msg);
				}
                else if (param is OPHeroCommentAssist)
                {
                    OPHeroCommentAssist param2 = (OPHeroCommentAssist)param;

                    LJNetReqHeroCommentAssist msg = new LJNetReqHeroCommentAssist();
                    msg.CommentId = param2.CommentId;
                    thisData.netMgr.SendRequest(msg);
                }
			}

			/// <summary>
			/// A new-comment result is forwarded to listeners without being added to the list. An
			/// assist result updates every entry with that comment id: a cached comment with count
			/// 2 and a result of 5 for its id ends at 5. Other types still notify, with an empty
			/// list.
			/// </summary>
			protected override void SetChangeResultImp(LJDtOperationParam param)
			{
				LJPDtHeroComment thisData = (LJPDtHeroComment)data;

				List<LJDtOperationParam> ops = new List<LJDtOperationParam>();

				if (param is OPHeroCommentCommentRes)
				{
                    OPHeroCommentCommentRes param2 = (OPHeroCommentCommentRes)param;
					ops.Add(param2);
                }
                else if (param is OPHeroCommentAssistRes)
                {
                    OPHeroCommentAssistRes param2 = (OPHeroCommentAssistRes)param;
                    for (int i = 0; i < thisData.HeroCommentInfo.Count; i++)
                    {
                        if (thisData.HeroCommentInfo[i].CommentId == param2.CommentId)
                        {
                            thisData.HeroCommentInfo[i].AssistNum = param2.AssistNum;
                        }
                    }
                    ops.Add(param2);
				}
				OnSetChangeResult(ops);
			}
			#endregion
		}
	}
}
