/*
 * Handles messages from the Google achievement dialog panel. The close button and an auto-hide
 * hide the dialog. The show-achievements button hides it too, then calls
 * LJDtAchievement.Instance.ShowAchievementPanel, which re-authenticates with Google and opens the
 * achievements UI once the account is bound.
 */
using System;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.Mercenary2.UI.Show.Widget;
using UI = Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.Scene;
using Message = Cymevel.Mercenary2.Message;
using UnityEngine;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Logic
{
	public class LJUILogicAchievementMain : LJUILogic
	{
		public LJUILogicAchievementMain(byte id, Show.Panel.LJUIPanel panel)
			: base(id, panel) {
		}
		
		
		/// <summary>
		/// The panel handler is attached only when base initialization succeeds, but true is
		/// returned either way.
		/// </summary>
		protected override bool Initial()
		{
			if (base.Initial())
			{
				Panel.AddMsgHandler(OnPanelMsgHandler);
				return true;
			}
			return true;
		}
		
		private void OnPanelMsgHandler(System.Object obj){
			// Two separate checks: base panel events and string button events go to different
			// processors.
			if (obj is LJUIDefine.PanelBaseMessage)
			{
				ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
			}
			if (obj is string)
			{
				string message = (string)(obj);
				ProcessPanelMessage(message);
			}
		}
		
		private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
		{
			switch (message)
			{
				// 界面展示
				case LJUIDefine.PanelBaseMessage.PanelShow:
					break;
				case LJUIDefine.PanelBaseMessage.PanelHide:
					break;
				// Show and hide need no work here; only an automatic hide closes the dialog by its
				// id.
				case LJUIDefine.PanelBaseMessage.PanelAutoHide:
					LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIGoogleAchevementDialog);
					break;
			}
		}
		
		private void ProcessPanelMessage(string message)
		{
			// 关闭
			if(message.CompareTo(Show.Panel.LJUIPanelAchievementMain.CloseBtnClickEvent) == 0)
			{
				LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIGoogleAchevementDialog);
			}
			else if(message.CompareTo(Show.Panel.LJUIPanelAchievementMain.showAchievementEvent) == 0)
			{
				OnShowAchevement();
			}
		}
		void OnShowAchevement()
		{
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIGoogleAchevementDialog);
			Cymevel.Mercenary2.LJDtAchievement.Instance.ShowAchievementPanel();
		}
		
		
	}
}
