/*
 * Runs the alliance management panel. It wires the buttons for join requests, the notice,
 * settings, disbanding, goods assignment and level-up, and shows the disband, assign and setting
 * buttons only to the chairman. On setup it sends two data queries, one for the goods info and one
 * for the alliance. Both answers go to the same callback, which tells them apart by type and
 * caches what the assign and level-up clicks check later. Most other buttons just swap the main
 * alliance panel for another one, and disbanding first asks for confirmation in a dialog.
 */
using UnityEngine;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Data.ProtectedData;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using LJUIEventWidget = Cymevel.Mercenary2.UI.Show.Widget.LJUIEventWidget;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	public class LJUIPanelAllianceManager : LJUIPanel
	{
		private LJUIButton _btnProcessJoin;
		private LJUIButton _btnSetNotice;
		private LJUIButton _btnSetting;
		private LJUIButton _btnDisband;
		private LJUIButton _btnAssign;
		private LJUIImage _imgRedWipe;
		private LJUIButton _btnLevelUp;

		/// <summary>
		/// True only when the last goods-info answer held at least one entry with a nonzero
		/// RemainNum. It starts false, so the assign button is refused until that answer arrives.
		/// </summary>
		private bool enterAssignGood = false;
		/// <summary>
		/// Stays null until the alliance query answers; until then a level-up click does nothing.
		/// </summary>
		private LJDtAlliance _alliance=null;

		public LJUIPanelAllianceManager(int id) : base(id)
		{ }

		public override void IntialValues()
		{
			_btnProcessJoin = FindWidget<LJUIButton>("LJUIButtonApply");
			_btnSetNotice = FindWidget<LJUIButton>("LJUIButtonDec");
			_btnSetting = FindWidget<LJUIButton>("LJUIButtonInstall");
			_btnDisband = FindWidget<LJUIButton>("LJUIButtonDismiss");
			_btnAssign = FindWidget<LJUIButton>("LJUIButtonDistribute");
			_imgRedWipe = FindWidget<LJUIImage>("LJUIImageNotice3");
			// The red mark follows a shared flag that OnClickBtnProcessJoint clears, so the mark
			// is gone the next time this panel is set up.
			_imgRedWipe.SetVisible(LJUIDataAlliance.Instance.ShowRedApplyWipe);
			_btnLevelUp = FindWidget<LJUIButton>("LJUIButtonAllianceLevel");

			// These three buttons are active only for the Chairman job type; for every other type
			// they are hidden. The other buttons are not toggled here.
			UIUtils.SetActive(_btnDisband.cachedTransform.gameObject, LJUIDataAlliance.Instance.currentAllianceType == LJAllianceJobType.Chairman);
			UIUtils.SetActive(_btnAssign.cachedTransform.gameObject, LJUIDataAlliance.Instance.currentAllianceType == LJAllianceJobType.Chairman);
			UIUtils.SetActive(_btnSetting.cachedTransform.gameObject, LJUIDataAlliance.Instance.currentAllianceType == LJAllianceJobType.Chairman);         

			_btnProcessJoin.AddMsgHandler(OnClickBtnProcessJoint);
			_btnSetNotice.AddMsgHandler(OnClickBtnSetNotice);
			_btnSetting.AddMsgHandler(OnClickBtnSetting);
			_btnDisband.AddMsgHandler(OnClickBtnDisband);
			_btnAssign.AddMsgHandler(OnClickBtnAssign);
			_btnLevelUp.AddMsgHandler(OnClickBtnLevelUp);

			// Both queries pass OnDataQuery as their callback, and it branches on the result type,
			// so the answers may come back in either order.
			OnQueryData();
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAlliance, OnDataQuery, new LJDtAlliance.QPAllianceAfter()));
		}

		public override void Destroy()
		{
			// While the scale animation is unfinished, the call only sets delayDestroy and
			// returns; nothing is released until a call arrives with isScaleDone true.
			if (!isScaleDone)
			{
				delayDestroy = true;
				return;
			}
			if (_imgRedWipe != null)
			{
				_imgRedWipe.Destroy();
				_imgRedWipe = null;
			}
			_btnProcessJoin = null;
			_btnSetNotice = null;
			_btnSetting = null;
			_btnDisband = null;
			base.Destroy();
		}

		public void OnClickBtnProcessJoint(object obj)
		{
			LJUIDataAlliance.Instance.ShowRedApplyWipe = false;
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceMain);
			LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceApply);
		}

		public void OnClickBtnSetNotice(object obj)
		{
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceMain);
			LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceSetNotice);
		}

		public void OnClickBtnSetting(object obj)
		{
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceMain);
			LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceSetting);
		}

		public void OnClickBtnDisband(object obj)
		{
			string ok = LJUIUtils.Instance.GetString("Yes");
			string no = LJUIUtils.Instance.GetString("No");
            string text = LJUIUtils.Instance.GetString("DismissAllianceOk");

			LJUIUtils.Instance.ShowUIDialog(text, ok, no, DialogStyle.OK_CLOSE,
				(object obje) =>
			{
				// The callback reads the dialog's shared result and not its argument. Only OK
				// sends the disband operation; any other result does nothing.
				if (LJUIDataDialog.Instance.operate == OperateType.Ok)
				{
					LJDtAlliance.OPAllianceDisband op = new LJDtAlliance.OPAllianceDisband();
					LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAlliance, op));
				}
			}
			);
		}

		private void OnQueryData()
		{
			LJDtAllianceTuitu.QPAllianceTuituGoodInfo qp = new LJDtAllianceTuitu.QPAllianceTuituGoodInfo();
			qp.Refresh = true;
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceTuitu, OnDataQuery, qp));
		}

		private void OnDataQuery(LJData data)
		{
			if (data is LJDtAllianceTuitu)
			{
				LJPDtAllianceTuitu ld = (LJPDtAllianceTuitu)data;
				// Stores the answer in the shared LJUIDataAllianceTuituData singleton, so it can
				// be read outside this panel.
				LJUIDataAllianceTuituData.Instance.TuituPdt = ld;
				LJPDtAllianceTuitu pdt = ld;
				// Worked example: RemainNum values [0, 3] set the flag to true at the second
				// entry, while [0, 0], an empty list or a null list leave it false.
				if (pdt.GoodsInfo==null || pdt.GoodsInfo.Count == 0)
				{
					enterAssignGood = false;
					return;
				}
				foreach (var info in pdt.GoodsInfo)
				{
					if (info.RemainNum != 0)
					{
						enterAssignGood = true;
						return;
					}
				}
				enterAssignGood = false;
			}
            else if(data is LJDtAlliance)
            {
                _alliance = data as LJDtAlliance ;
            }
		}

		private void OnClickBtnAssign(object obj)
		{
			// This also fires if the goods query has not answered yet, because the flag starts
			// false.
			if (!enterAssignGood)
			{
				LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.ALLIANCE_GOOD_NOT_ENOUGH);
				return;
			}
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceMain);
			LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
			// The assign list is opened through a UI message so that it can be shown as a modal
			// that closes on its own, rather than through ShowPanel.
			arg.IsModel = true;
			arg.IsCloseAuto = true;
			LJMsgUIShow msg = new LJMsgUIShow(LJUIGlobal.IdUIAllianceAssignList, arg);
			LJGame.Instance.SendMessage(this, MsgTarget.UI, msg);
		}
        private void OnClickBtnLevelUp(object obj)
        {
            if(_alliance == null)
                return;
            // A level of 5 or more shows the max-level error, and for example level 4 opens the
            // level-up panel. Unlike the other buttons, this one leaves the main panel open.
            if(_alliance.Level>=5)
            {
                LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.ALLIANCE_LVUP_LEVEL_MAX);
                return;
            }
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdAllianceLevelUp,true,true,false);
        }
	}
}
