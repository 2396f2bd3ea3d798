/*
 * Logic for the activity level-up panel: pressing close does not hide it right away but asks the
 * player to confirm cancelling the activity purchase. The panel is hidden only on Ok, by sending a
 * UI hide message for panel 187.
 */
using System;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using UI = Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Logic;
using Message = Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Logic
{
	public class LJUILogicActivityLevelUp : LJUILogic
	{
		public LJUILogicActivityLevelUp(byte id, Show.Panel.LJUIPanel panel)
			: base(id, panel) {
		}

		protected override bool Initial()
		{
			if (!base.Initial())
			{
				return false;
			}
			Panel.AddMsgHandler(OnPanelMsgHandler);

			return true;
		}
		private void OnPanelMsgHandler(System.Object obj){
			if (obj is string)
			{
				string message = (string)(obj);
				if(message.CompareTo(Show.Panel.LJUIPanelActivityLevelUp.CloseBtnClickEvent) == 0)
				{
					OnCloseBtnClick();
				 }

			}
		}

		/// <summary>
		/// Asks for confirmation first; the hide happens in OnCallBackDialogCancelActivityBuy.
		/// </summary>
		void OnCloseBtnClick()
		{
			LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("CancelActivityBuy"), 
				LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"), 
                DialogStyle.OK_CLOSE, OnCallBackDialogCancelActivityBuy);
		}

		void OnCallBackDialogCancelActivityBuy(System.Object obj)
		{
			// Any answer other than Ok leaves the panel open.
			if (LJUIDataDialog.Instance.operate == OperateType.Ok)
			{
				LJGame.Instance.SendMessage (
					this, 
					Message.MsgTarget.UI,
					new Message.LJMsgUIHide (187));
			}
		}
	}
}
