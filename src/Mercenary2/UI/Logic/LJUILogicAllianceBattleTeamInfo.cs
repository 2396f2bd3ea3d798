/*
 * Runs the alliance battle march panel. On show it hides the main UI and refreshes itself. Attack
 * sets the fight stage to 1, turns off defend-mode setup in the shared data, opens the arena
 * adjust panel and hides IdAllianceBattlingInfo. Close clears the four selected prop item ids
 * before hiding the same panel.
 */
using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;
namespace Cymevel.Mercenary2.UI.Logic
{
	/// <summary>
	/// 联盟决战行军界面
	/// </summary>
	public class LJUILogicAllianceBattleTeamInfo : LJUILogic
	{
		/// <summary>
		/// 星级为键，槽位数为值
		/// </summary>
		private static Dictionary< string,int> starNumber;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="id">逻辑模块Id</param>
		/// <param name="panel">逻辑模块对应面板</param>
		public LJUILogicAllianceBattleTeamInfo(byte id, LJUIPanel panel)
			: base(id, panel)
		{
		}
		
		/// <summary>
		/// 初始化逻辑模块
		/// 该方法只会被调用一次
		/// 注意：井字逻辑模块初始化不可调用重写方法
		/// </summary>
		/// <returns>true初始化成功，false初始化失败</returns>
		protected override bool Initial()
		{
			// 调用父类
			if (base.Initial()) {
				// Registers the handler; the panel refreshes only when it is shown.
				Panel.AddMsgHandler(OnPanelMsgHandler);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// 面板消息处理器
		/// </summary>
		/// <param name="obj">消息</param>
		private void OnPanelMsgHandler(object obj)
		{
			// 处理面板基础信息
			if (obj is LJUIDefine.PanelBaseMessage) {
				ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
			}
			// 处理面板自定义消息
			else if (obj is string) {
				string objMsg = obj as string;
				ProcessPanelMessage(objMsg);
			}
		}
		
		/// <summary>
		/// 处理面板基础信息
		/// </summary>
		/// <param name="message">基础信息</param>
		private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
		{
			// 判断基础信息
			switch (message) {
					// 面板展示
				case LJUIDefine.PanelBaseMessage.PanelShow:

					// The main UI is hidden whenever this panel appears, and neither button here
					// shows it again.
					LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIMain);
					Panel.SetData(null);

					break;
					
					// 面板隐藏
				case LJUIDefine.PanelBaseMessage.PanelHide:
				
					break;
					// 面板强制隐藏
				case LJUIDefine.PanelBaseMessage.PanelAutoHide:
					break;
			}
		}
		
		/// <summary>
		/// 处理面板消息
		/// </summary>
		/// <param name="message">面板消息</param>
		private void ProcessPanelMessage(string message)
		{
			// Only the attack and close strings are acted on; any other string is ignored.
			switch (message) {
			
				case "AttackBtnEvent":  //出战
					OnAttackBtnClick();
					break;
			
				case "CloseBtnClickEvent":  //关闭按钮

					OnCloseBtnClick();
					break;

			}
		}

		private void OnCloseBtnClick()
		{
			// All four prop selections go back to zero, so the next opening starts with none
			// chosen.
			LJUIDataProps.Instance.CurSelectProp1ItemId=0;
			LJUIDataProps.Instance.CurSelectProp2ItemId=0;
			LJUIDataProps.Instance.CurSelectProp3ItemId=0;
			LJUIDataProps.Instance.CurSelectProp4ItemId=0;
			//联盟决战行军界面关闭
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattlingInfo);
		}
		private void OnAttackBtnClick()
		{
			// Stage 1 is the value the continue button in LJUILogicAllianceBattleSuccessed checks
			// to choose an alliance-world rematch.
			LJUIHelperFight.Instance.AllianceFightStageNum = 1;
			// Shared flag; clearing it marks this trip to the adjust panel as an attack and not a
			// defend-mode setup.
			LJUIDataAllianceBattle.Instance.IsSetingAllianceWorldDefendMode = false;
			// The adjust panel is shown before this panel hides.
			LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPeakednessArenaAdjust,true,false,false);
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattlingInfo);
		}
	}
}
