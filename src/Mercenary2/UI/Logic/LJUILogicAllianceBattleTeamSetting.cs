/*
 * Lets a member's join state for the alliance battle be changed, and refreshes when the server
 * answers. Each show subscribes OnDataChange to alliance-battle changes. The apply button sends a
 * change-join-state operation for ChangeCharId, read from the shared LJUIDataAllianceBattle
 * singleton. Each change-join-state response in a change batch refreshes the panel. Close removes
 * the subscription and hides IdAllianceBattleSingUp; both are done by message.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2.UI.Logic
{
	/// <summary>
	/// 联盟决战
	/// </summary>
	public class LJUILogicAllianceBattleTeamSetting : LJUILogic
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="id">逻辑模块Id</param>
		/// <param name="panel">逻辑模块对应面板</param>
		public LJUILogicAllianceBattleTeamSetting(byte id, LJUIPanel panel)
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
				// Registers the handler; data is only watched from the first show onward.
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
					// Added on every show. PanelHide and PanelAutoHide do not remove it; only
					// Close does.
					LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtAllianceBattle, OnDataChange));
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
			// The strings match exactly and case-sensitively, including the lowercase "btn" in the
			// apply event.
			if (message.CompareTo("OnClickbtnApply") == 0)
			{
				SendChangeInfo();
			}
			else if (message.CompareTo ("CloseBtnClickEvent") == 0)
			{
				Close ();
			}

		}

		/// <summary>
		/// There is no pending flag, so each tap sends one more operation with the current
		/// ChangeCharId.
		/// </summary>
		private void SendChangeInfo()
		{
			LJDtAllianceBattle.OPAllianceBattleChangeJoinState _allianceBattle=new LJDtAllianceBattle.OPAllianceBattleChangeJoinState();
			// ChangeCharId is read at the moment of sending; whatever set it last decides which
			// member changes.
			_allianceBattle.CharId=LJUIDataAllianceBattle.Instance.ChangeCharId;
			LJGame.Instance.SendMessage (this, MsgTarget.Data, new LJMsgDtOperation (LJDataGlobal.IdDtAllianceBattle, new LJDtOperationParam[]{_allianceBattle}));
		}
		//data变化的消息处理事件
		public void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
		{
			if(data!=null&&data is LJDtAllianceBattle)
			{
				for (int i=0; i<changeParams.Count; i++) {
					// The refresh runs once per matching param, so a batch with two responses
					// refreshes twice.
					if(changeParams[i] is LJDtAllianceBattle.OPAllianceBattleChangeJoinStateRes)
					{
						Panel.SetData(null);
					}

				}
			}

		}
		
		private void Close()
		{
			// Unsubscribes before hiding, so no late response refreshes a hidden panel.
			LJGame.Instance.SendMessage (this, MsgTarget.Data, new LJMsgDtDelChangeHandler (LJDataGlobal.IdDtAllianceBattle, OnDataChange));
			LJGame.Instance.SendMessage (this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdAllianceBattleSingUp));
		}

	}
}
