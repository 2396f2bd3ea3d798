/*
 * Shows join requests for the player's guild and lets each one be accepted or refused. Every Show
 * asks the alliance data for the request list. The answer arrives through OnDataChange, which
 * stores it and rebuilds the rows. Answering a request sends a process operation, and its result
 * triggers a fresh list request, so the rows come from the latest list received.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	/// <summary>
	/// The join requests of the own guild (opened from the manager panel): each row accepts or
	/// refuses its request; the list is asked for again after each answer.
	/// </summary>
	public class LJUIPanelAllianceApply : LJUIPanel
	{
		/// <summary>
		/// Row name prefix; with the index appended, rows are named Item10, Item11 and so on.
		/// </summary>
		private const string ItemName = "Item1";
		private LJUIScrollist _scrollRequest;
		/// <summary>
		/// Last request list received; each row button's userData holds an index into it.
		/// </summary>
		private List<LJRequestInfo> _requests;

		public LJUIPanelAllianceApply(int id) : base(id)
		{ }

		public override void IntialValues()
		{
			_scrollRequest = FindWidget<LJUIScrollist>("ScrollPanel1");
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtAlliance, OnDataChange));
		}

		public override bool Show(LJMsgUIShow.MsgArg arg)
		{
			if (!base.Show(arg))
			{
				return false;
			}
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAlliance, new LJDtAlliance.OPAllianceGetRequestList()));
			return true;
		}

		public override void Destroy()
		{
			// Until the scale animation is done, Destroy only sets delayDestroy and returns,
			// leaving the change handler and fields in place.
			if (!isScaleDone)
			{
				delayDestroy = true;
				return;
			}
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtAlliance, OnDataChange));
			_scrollRequest = null;
			_requests = null;
			base.Destroy();
		}

		private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
		{
			// Once the panel's transform is gone, data changes are ignored.
			if (cachedTransform == null)
			{
				return;
			}
			foreach (LJDtOperationParam param in changeParams)
			{
				if (param is LJDtAlliance.OPAllianceGetRequestListRes)
				{
					_requests = (param as LJDtAlliance.OPAllianceGetRequestListRes).Res.RequestInfos;
					FillData();
				}
				// A processed answer does not edit the rows directly; it requests the list again,
				// and that reply redraws them.
				if (param is LJDtAlliance.OPAllianceProcessJoinRes)
				{
					LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAlliance, new LJDtAlliance.OPAllianceGetRequestList()));
				}
			}
		}

		private void FillData()
		{
			// A null list builds zero rows.
			int total = _requests == null ? 0 : _requests.Count;
			_scrollRequest.CreateItems(total, ItemName);
			for (int i = 0; i < total; i++)
			{
				string itemName = ItemName + i;
				_scrollRequest.FindWidget<LJUILabel>(itemName, "LJUILabelArmyName").SetText(_requests[i].Name, 0);
				_scrollRequest.FindWidget<LJUILabel>(itemName, "LJUILabelLevel").SetText(_requests[i].Level.ToString(), 0);
				LJUIButton agree = _scrollRequest.FindWidget<LJUIButton>(itemName, "LJUIButtonAgree");
				agree.userData = i.ToString();
				agree.AddMsgHandler(OnClickBtnAgree);
				LJUIButton refuse = _scrollRequest.FindWidget<LJUIButton>(itemName, "LJUIButtonRefuse");
				refuse.userData = i.ToString();
				refuse.AddMsgHandler(OnClickBtnRefuse);
			}
			ResetNGUITable("ScrollPanel");
		}

		private void OnClickBtnAgree(object obj)
		{
			Process(obj as LJUIButton, LJRequestType.OK);
		}

		private void OnClickBtnRefuse(object obj)
		{
			Process(obj as LJUIButton, LJRequestType.Refuse);
		}

		private void Process(LJUIButton btn, LJRequestType type)
		{
			LJDtAlliance.OPAllianceProcessJoin op = new LJDtAlliance.OPAllianceProcessJoin();
			// The button's userData is the row index set in FillData, mapped back to that
			// request's CharId. This relies on _requests still being the list the rows were built
			// from.
			op.RequestId = _requests[int.Parse((string)btn.userData)].CharId;
			op.RequestType = type;
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAlliance, op));
		}
	}
}
