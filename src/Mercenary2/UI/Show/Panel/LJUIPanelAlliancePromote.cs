/*
 * Shows the promote panel for the alliance member chosen in
 * LJUIDataAlliance.Instance.CurSelectMember, so that selection must be set before this panel is
 * shown. The member card reuses the main panel's MemberWrapper, built from this panel's own
 * widgets. Each Show queries the alliance, and the callback caches the answer and then fills the
 * card and picks which buttons and labels to show. Each button sends a hand-over, presbyter or
 * kick operation with the member's CharId, then hides the panel without waiting for the result.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	public class LJUIPanelAlliancePromote : LJUIPanel
	{
		private LJUIButton _btnChairmen;
		private LJUIButton _btnPresbyter;
		private LJUIButton _btnKick;
		private LJUILabel _labelChairmen;
		private LJUILabel _labelPresbyter;

		/// <summary>
		/// Card for the selected member, built once in IntialValues and filled again on every
		/// FillData.
		/// </summary>
		private LJUIPanelAllianceMain.MemberWrapper _member;
		/// <summary>
		/// The most recent alliance answer, used by FillData and by the presbyter-full check; it is
		/// null until the first answer arrives.
		/// </summary>
		private LJDtAlliance _dtAlliance;

		public LJUIPanelAlliancePromote(int id) : base(id)
		{ }

		public override void IntialValues()
		{
			_btnChairmen = FindWidget<LJUIButton>("LJUIButtonPromote1");
			_btnPresbyter = FindWidget<LJUIButton>("LJUIButtonPromote2");
			_btnKick = FindWidget<LJUIButton>("LJUIButtonQuit");
			_labelChairmen = FindWidget<LJUILabel>("LJUILabelPromote1");
			_labelPresbyter = FindWidget<LJUILabel>("LJUILabelPromoteControl2");

			_member = new LJUIPanelAllianceMain.MemberWrapper();
			_member.Go = FindChild("LJUIButtonAlliance", cachedTransform).gameObject;
			_member.ImgPhoto = FindWidget<LJUIImage>("LJUIImageEquipIcon");
			_member.ImgSide = FindWidget<LJUIImage>("LJUIImageEquipSide");
			_member.LabelLevel = FindWidget<LJUILabel>("LJUILabelLevel");
			_member.LabelName = FindWidget<LJUILabel>("LJUILabelArmyName");
			_member.LabelVocation = FindWidget<LJUILabel>("LJUILabelLimit");
			_btnChairmen.AddMsgHandler(OnClickBtnChairmen);
			_btnPresbyter.AddMsgHandler(OnClickBtnPresbyter);
			_btnKick.AddMsgHandler(OnClickBtnKick);
		}

		public override bool Show(LJMsgUIShow.MsgArg arg)
		{
			if (!base.Show(arg))
			{
				return false;
			}
			// Querying on every Show means the card and buttons follow whichever member is
			// selected each time the panel reopens.
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAlliance, OnDataQuery, new LJDtAlliance.QPAllianceAfter()));
			return true;
		}

		public override void Destroy()
		{
			if (!isScaleDone)
			{
				delayDestroy = true;
				return;
			}
			_btnChairmen = null;
			_btnPresbyter = null;
			_btnKick = null;
			_member = null;
			_dtAlliance = null;
			_labelChairmen = null;
			_labelPresbyter = null;
			base.Destroy();
		}

		private void OnDataQuery(LJData data)
		{
			if (data is LJDtAlliance)
			{
				_dtAlliance = data as LJDtAlliance;
			}
			// If an answer is not alliance data, the cached alliance from an earlier answer is
			// still used to refill the panel.
			if (_dtAlliance != null)
			{
				FillData();
			}
		}

		private void FillData()
		{
			LJUIDataAlliance.MemberWrapper member = LJUIDataAlliance.Instance.CurSelectMember;
			_member.FillData(member.CharId, member.PhotoId, member.Vip, member.Level, member.Name, member.Vocation, member.day, member.weak);
			// All three buttons are made visible first because the same panel instance is reused,
			// and a hidden state left over from an earlier fill would otherwise stay.
			_btnChairmen.Visible = true;
			_btnPresbyter.Visible = true;
			_btnKick.Visible = true;
			// A presbyter viewing the panel is left with only the kick button, while any other job
			// type keeps all three.
			if (_dtAlliance.GetMyVocation() == LJAllianceJobType.Presbyter)
			{
				_btnChairmen.Visible = false;
				_btnPresbyter.Visible = false;
			}
			// These two checks cover every case: the label reads as "fire" for a member who is a
			// presbyter and as "promote" for anyone else.
			if (LJUIDataAlliance.Instance.CurSelectMember.Vocation == LJAllianceJobType.Presbyter)
			{
				_labelPresbyter.SetTextByKeyWord("FireOldMan");
			}
			if (LJUIDataAlliance.Instance.CurSelectMember.Vocation != LJAllianceJobType.Presbyter)
			{
				_labelPresbyter.SetTextByKeyWord("PromoteOldMan");
			}
		}

		private void OnClickBtnChairmen(object obj)
		{
			LJDtAlliance.OPAllianceHandOver op = new LJDtAlliance.OPAllianceHandOver();
			op.NewChairmanId = LJUIDataAlliance.Instance.CurSelectMember.CharId;
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAlliance, op));
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAlliancePromote);
		}

		private void OnClickBtnPresbyter(object obj)
		{
			// The full check blocks only promotion. Removing an existing presbyter is allowed even
			// when the presbyter slots are full, since that case skips the check.
			if (LJUIDataAlliance.Instance.CurSelectMember.Vocation != LJAllianceJobType.Presbyter && _dtAlliance.CheckPresbyterIsFull())
			{
				LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.ALLIANCE_PRESBYTER_FULL);
				return;
			}
			LJDtAlliance.OPAlliancePresbyter op = new LJDtAlliance.OPAlliancePresbyter();
			op.PresbyterId = LJUIDataAlliance.Instance.CurSelectMember.CharId;
			// The operation type follows the member's current job: a presbyter gets Rescind and
			// anyone else gets Set, so one button toggles the role.
			if (LJUIDataAlliance.Instance.CurSelectMember.Vocation == LJAllianceJobType.Presbyter)
			{
				op.OptType = LJPresbyterOptType.Rescind;
			}
			if (LJUIDataAlliance.Instance.CurSelectMember.Vocation != LJAllianceJobType.Presbyter)
			{
				op.OptType = LJPresbyterOptType.Set;
			}
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAlliance, op));
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAlliancePromote);
		}

		private void OnClickBtnKick(object obj)
		{
			LJDtAlliance.OPAllianceKick op = new LJDtAlliance.OPAllianceKick();
			op.KickCharId = LJUIDataAlliance.Instance.CurSelectMember.CharId;
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAlliance, op));
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAlliancePromote);
		}
	}
}
