/*
 * Handles the alliance battle result panel, whose only action is its close button. The panel's
 * base messages arrive but trigger no work. The close button hides both the analytics panel and
 * the result panel, then shows the alliance battle main panel.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Logic
{
	/// <summary>
	/// 联盟决战结果界面
	/// </summary>
	public class LJUILogicAllianceBattleResult : LJUILogic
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
		public LJUILogicAllianceBattleResult(byte id, LJUIPanel panel)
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
				// Without this registration the close button message would never reach
				// ProcessPanelMessage.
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
					break;
					
					// 面板隐藏
				case LJUIDefine.PanelBaseMessage.PanelHide:
					break;
					// 面板强制隐藏
				case LJUIDefine.PanelBaseMessage.PanelAutoHide:
					// A forced hide does nothing extra here, unlike the close button, which also
					// reopens the main panel.
					break;
			}
		}
		
		/// <summary>
		/// 处理面板消息
		/// </summary>
		/// <param name="message">面板消息</param>
		private void ProcessPanelMessage(string message)
		{
			// Only the close event is handled; any other string falls through the switch.
			switch (message) {
			
				case "CloseBtnClickEvent":
					ClosePanel();
					break;
			
			}
		}


		#region 离开界面,回到前界面，即新联盟决战界面

		private void ClosePanel()
		{
			// Both panels are hidden before the main panel is shown, so the analytics panel opened
			// from the record panel does not stay open behind it.
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleAnalytics);
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceResult);
			// Shows the alliance battle main panel after both hides.
			LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdAllianceBattleMain,true,false,false);
			
		}

		#endregion


		
		
	}
}
