/*
 * Shows the tactic level-up success panel, filled from the shared LJUIDataAllianceBattle singleton
 * each time it opens. The close button and a forced hide both run Close. Close hides this panel
 * and the level-up panel beneath it, then shows the tactics main panel.
 */
using System;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2.UI.Logic
{
	/// <summary>
	/// 升级科技成功界面
	/// </summary>
	public class LJUILogicAllianceBattleTelenologyLvUpSucceed : LJUILogic
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="id">逻辑模块Id</param>
		/// <param name="panel">逻辑模块对应面板</param>
		public LJUILogicAllianceBattleTelenologyLvUpSucceed(byte id, LJUIPanel panel)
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
				// Registers the handler; all data comes from the singleton at show time.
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
					// Refreshes from the singleton, whose values come from elsewhere; nothing is
					// queried here.
					Panel.SetData(LJUIDataAllianceBattle.Instance);
					break;
					// 面板隐藏
				case LJUIDefine.PanelBaseMessage.PanelHide:
					break;
					// 面板强制隐藏
				case LJUIDefine.PanelBaseMessage.PanelAutoHide:
				
				// A forced hide takes the same route as the close button, so the level-up panel is
				// also closed and the main panel returns.
				Close();
					break;
			}
		}
		
		private void GetData()
		{

		}
		
		private void OnDataQuery(LJData data)
		{
			// Only a non-null alliance-battle answer leads to a refresh, which reads from the
			// singleton and not from the answer.
			if(data!=null&&data is LJDtAllianceBattle)
			{
				Panel.SetData (LJUIDataAllianceBattle.Instance);
			}
		}
		
		/// <summary>
		/// 处理面板消息
		/// </summary>
		/// <param name="message">面板消息</param>
		private void ProcessPanelMessage(string message)
		{
			// An exact match; other strings do nothing.
			if (message.CompareTo("CloseBtnClickEvent")==0) {
				Close ();
			}
		}
		//离开界面
		private void Close()
		{

			// Both the success panel and the level-up panel are hidden, so closing skips back past
			// the level-up step.
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleTelenologyLvUpSucceed);
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleTelenologyLvUp);
			// Shown last, after both hides.
			LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdAllianceBattleTelenologymain,true,false,true);

		}

	}
}
