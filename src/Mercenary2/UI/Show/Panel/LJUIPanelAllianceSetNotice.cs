/*
 * Lets the player edit the alliance notice. Each Show queries the alliance data and puts the
 * current notice into the input field. The set button refuses empty text or text flagged as
 * containing bad words, sends the new notice as a data operation, and then swaps this panel back
 * for the main alliance panel.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	public class LJUIPanelAllianceSetNotice : LJUIPanel
	{
		private LJUIButton _btnSet;
		private LJUIInput _input;

		private LJDtAlliance _dtAlliance;

		public LJUIPanelAllianceSetNotice(int id) : base(id)
		{ }

		public override void IntialValues()
		{
			_btnSet = FindWidget<LJUIButton>("LJUIButtonOk");
			_input = FindWidget<LJUIInput>("LJUINoticeInput");

			_btnSet.AddMsgHandler(OnClickSetBtn);
		}

		public override bool Show(LJMsgUIShow.MsgArg arg)
		{
			if (!base.Show(arg))
			{
				return false;
			}

			LJDtAlliance.QPAllianceAfter qp = new LJDtAlliance.QPAllianceAfter();
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAlliance, OnDataQuery, qp));
			return true;
		}

		public override void Destroy()
		{
			if (!isScaleDone)
			{
				delayDestroy = true;
				return;
			}
			_btnSet = null;
			_input = null;
			_dtAlliance = null;
			base.Destroy();
		}

		private void OnDataQuery(LJData data)
		{
			if (data is LJDtAlliance)
			{
				_dtAlliance = data as LJDtAlliance;
			}
			// A non-alliance answer still refills the field from the cached alliance, if one has
			// arrived before.
			if (_dtAlliance != null)
			{
				FillData();
			}
		}

		private void FillData()
		{
			// The default notice comes as the text key InitManifesto and is put in localized; a
			// notice the players wrote is put in as it is.
			string notice = _dtAlliance.AllianceData.Notice;
			_input.SetText(notice == LJUIUtils.Instance.GetAllianceMasterTab().InitManifesto ? LJUIUtils.Instance.GetString(notice) : notice);
		}

		private void OnClickSetBtn(object obj)
		{
			string text = _input.GetText();
			// Only null or empty text is refused here; text made only of spaces passes this check.
			if (string.IsNullOrEmpty(text))
			{
				LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.ALLIANCE_NOTICE_EMPTY);
				return;
			}
			bool isBad = false;
			// Only the isBad flag is used here. The text sent further down is read from the input
			// again, not taken from this call.
			LJUIDataChatWorldsReplace.Instance.ReplaceBadWord(text, out isBad);
			if (isBad)
			{
				LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.ALLIANCE_NOTICE_BADWORD);
				return;
			}
			LJDtAlliance.OPAllianceSetNotice op = new LJDtAlliance.OPAllianceSetNotice();
			op.NewManifesto = _input.GetText();
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAlliance, op));
			// This is the reverse of OnClickBtnSetNotice in the manager panel, which hides the
			// main panel and shows this one.
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceSetNotice);
			LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceMain);
		}
	}
}
