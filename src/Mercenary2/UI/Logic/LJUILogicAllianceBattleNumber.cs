/*
 * Runs the panel where the player submits a head count to declare an alliance battle. Each show
 * subscribes OnDataChange to alliance-battle data changes and refreshes the panel. The yes button
 * sends a declare operation with the People count from the shared LJUIDataAllianceBattle
 * singleton. IsWattingServer keeps a second request from being sent while one is pending. A
 * declare response clears the flag, and Close then unsubscribes and hides the panel; while the
 * flag is set, Close does nothing.
 */
using System;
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
	/// 联盟决战报名界面
	/// </summary>
	public class LJUILogicAllianceBattleNumber : LJUILogic
	{
		/// <summary>
		/// 是否等待服务器回应
		/// </summary>
		private bool IsWattingServer = false;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="id">逻辑模块Id</param>
		/// <param name="panel">逻辑模块对应面板</param>
		public LJUILogicAllianceBattleNumber(byte id, LJUIPanel panel)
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
				// Routes both kinds of panel message through this logic: base enum messages and
				// string button events.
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
					// The subscription is added on every show, and Close sends the matching
					// removal.
					LJGame.Instance.SendMessage (this, MsgTarget.Data, new LJMsgDtAddChangeHandler (LJDataGlobal.IdDtAllianceBattle, OnDataChange));
					Panel.SetData (null);
					break;

					// 面板隐藏
				case LJUIDefine.PanelBaseMessage.PanelHide:
					break;
					// 面板强制隐藏
				case LJUIDefine.PanelBaseMessage.PanelAutoHide:
				
				Close();
					break;
			}
		}
		
		/// <summary>
		/// 处理面板消息
		/// </summary>
		/// <param name="message">面板消息</param>
		private void ProcessPanelMessage(string message)
		{
			// Only this exact, case-sensitive string starts a declaration; any other string is
			// ignored.
			if (message.CompareTo ("OnClickBtnYes") == 0) {
				AllianceDeclar ();
			} 

		}

		
		public void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
		{
			if(data!=null&&data is LJDtAllianceBattle)
			{
				for (int i=0; i<changeParams.Count; i++) {
					// Only declare responses matter here, and the response contents are not read,
					// so any such response in the batch ends the wait.
					if(changeParams[i] is LJDtAllianceBattle.OPAllianceBattleDeclareRes)
					{
						LJDtAllianceBattle.OPAllianceBattleDeclareRes declarebattleRes = new LJDtAllianceBattle.OPAllianceBattleDeclareRes();

						// The flag must be cleared first, because Close returns early while a
						// request is pending.
						IsWattingServer=false;
						Close();


					}

				}
			}

		}

		private void AllianceDeclar()
		{
			// Taps made while a request is pending are dropped.
			if(!IsWattingServer)
			{

				LJDtAllianceBattle.OPAllianceBattleDeclare _allianceBattleDeclare = new  LJDtAllianceBattle.OPAllianceBattleDeclare();

				_allianceBattleDeclare.Num = LJUIDataAllianceBattle.Instance.People;
				// A count of zero sends nothing and shows error 207; the flag stays false, so the
				// player can retry at once.
				if(LJUIDataAllianceBattle.Instance.People!=0)
				{
					LJGame.Instance.SendMessage(this,MsgTarget.Data,new LJMsgDtOperation(LJDataGlobal.IdDtAllianceBattle, new LJDtOperationParam[] { _allianceBattleDeclare}));

					// Set after the send so that the response handled in OnDataChange is the one
					// that clears it.
					IsWattingServer=true;
				}else
				{
					LJUIUtils.Instance.ShowUIErrorInfo(207, string.Empty);
				}

			}
		}

		private void Close()
		{
			// While waiting, the subscription stays and no hide message is sent, so the declare
			// response can still arrive and close the panel.
			if (!IsWattingServer) {
				LJGame.Instance.SendMessage (this, MsgTarget.Data, new LJMsgDtDelChangeHandler (LJDataGlobal.IdDtAllianceBattle, OnDataChange));
				LJGame.Instance.SendMessage (this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdAllianceBattleNumber));
			}

		}

	}
}
