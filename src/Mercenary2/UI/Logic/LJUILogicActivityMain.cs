/*
 * Logic for the main activity panel: on the close button it hides the panel and flips the
 * ActivityChange notice state.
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
	public class LJUILogicActivityMain : LJUILogic
	{
		public LJUILogicActivityMain(byte id, Show.Panel.LJUIPanel panel)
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
				ProcessPanelMessage(message);
			}
		}
		
		private void ProcessPanelMessage(string message)
		{
			// 关闭
			if(message.CompareTo(Show.Panel.LJUIPanelActivity.CloseBtnClickEvent) == 0)
			{
				LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIActivityPanelMain);
				// The new state is the inverse of the current one, so closing twice returns the
				// flag to where it started.
				LJUIDataMain.Instance.SetNoticeType(LJUIDataMain.NoticeType.ActivityChange, !LJUIDataMain.Instance.GetNoticeTypeState(LJUIDataMain.NoticeType.ActivityChange));
			}			
		}
	}
}
