/*
 * Gathers what the alliance battle record panel shows from two data sources and publishes it once
 * every part is present. Initial queries alliance data and the alliance-battle record. Both
 * answers come back to OndataQuery, which caches them and copies fields into the shared
 * LJUIDataAllianceBattle singleton. In the Fight or Prepare state the battle answer also requests
 * the current record, and OnDataChange fills in the enemy fields from its response. Both callbacks
 * call Panel.SetData only when bGetCurRecord is set and both data objects are cached. The change
 * subscription is dropped when the panel goes to the back and added again when it returns to the
 * top.
 */
using System;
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
	/// 联盟决战记录
	/// </summary>
	public class LJUILogicAllianceBattleRecord : LJUILogic
	{

		//联盟决战数据
		private LJDtAllianceBattle _alliancebattle;
		//联盟数据
		private LJDtAlliance _alliance;
		/// <summary>
		/// True once the current record has been loaded, or is not needed because the battle is
		/// neither fighting nor preparing; one of the three conditions for publishing.
		/// </summary>
		private bool bGetCurRecord=false;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="id">逻辑模块Id</param>
		/// <param name="panel">逻辑模块对应面板</param>
		public LJUILogicAllianceBattleRecord(byte id, LJUIPanel panel)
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
				Panel.AddMsgHandler(OnPanelMsgHandler);
				// Runs in Initial, which is called once, so the queries and the first subscription
				// happen once per logic instance and not on every show.
				GetData();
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
				case LJUIDefine.PanelBaseMessage.PanelSwitchBack:
					// While another panel is on top, alliance-battle changes are not handled here.
					LJGame.Instance.SendMessage (this, MsgTarget.Data, new LJMsgDtDelChangeHandler (LJDataGlobal.IdDtAllianceBattle, OnDataChange));
					break;
				case LJUIDefine.PanelBaseMessage.PanelSwitchTop:
					// Re-adds the handler removed on PanelSwitchBack, so the current-record
					// response is processed again once this panel is back on top.
					LJGame.Instance.SendMessage (this, MsgTarget.Data, new LJMsgDtAddChangeHandler (LJDataGlobal.IdDtAllianceBattle, OnDataChange));
					break;
					
					// 面板隐藏
				case LJUIDefine.PanelBaseMessage.PanelHide:
					break;
					// 面板强制隐藏
				case LJUIDefine.PanelBaseMessage.PanelAutoHide:
				
				// Auto-hide also removes the change handler before hiding.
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
			if (message.CompareTo ("OnClickHistoryInfo") == 0) {
				OnClickAllianceRecord();
			} 
			
		}

		private void GetData()
		{
			// 发送查询消息
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAlliance, OndataQuery, new LJDtQueryParam[]{new LJDtAlliance.QPAllianceAfter()}));
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle, OndataQuery, new LJDtQueryParam[]{new LJDtAllianceBattle.QPAllianceBattleAllianceRecord()}));
			// This is the first subscription; the switch-back and switch-top cases toggle it
			// afterwards.
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtAllianceBattle, OnDataChange));
		}

		//data变化的消息处理事件
		private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
		{
			if(data is LJDtAllianceBattle)
			{
				for(int i=0;i<changeParams.Count;i++)
				{

					LJDtOperationParam param = changeParams[i];
					// Only current-record responses are handled; any other param in the batch is
					// skipped.
					if(param is LJDtAllianceBattle.OPAllianceCurRecordRes)
					{
						bGetCurRecord = true;
						
						LJDtAllianceBattle.OPAllianceCurRecordRes  opAllianceCurRecordRes =param as LJDtAllianceBattle.OPAllianceCurRecordRes;
						
						// Only the first world record is read, and the list must hold at least one
						// entry.
						LJAllianceWorldRecord allianceworldrecord = opAllianceCurRecordRes.WorldRecords[0];
						LJUIDataAllianceBattle.Instance.Star = allianceworldrecord.Statics.Stars;
						LJUIDataAllianceBattle.Instance.EnemyStar = allianceworldrecord.EnemyStatics.Stars;
						LJUIDataAllianceBattle.Instance.EnemyAllianceLogo = allianceworldrecord.AllianceLogo;
						LJUIDataAllianceBattle.Instance.EnemyAllianceName = allianceworldrecord.AllianceName;
					}

				}

				// Checked once after the whole batch, so one change batch causes at most one
				// SetData call.
				if (bGetCurRecord&&_alliance!=null&&_alliancebattle!=null) {

					Panel.SetData (LJUIDataAllianceBattle.Instance);
				}

			}
		}


		//自定义的查询消息的监听事件
		public void OndataQuery(LJData data)
		{
			// A null answer caches nothing, so it cannot satisfy the publish check.
			if(data==null)
			{
				return ;
			}
			else
			{
				if(data is LJDtAllianceBattle)
				{
					_alliancebattle=data as LJDtAllianceBattle;
				
					//联盟决战结果详细信息
					LJUIDataAllianceBattle.Instance.AllianceBattleRecord=_alliancebattle.worldRecord;

					// BattleState is read from the singleton, not from this answer. In Fight or
					// Prepare the flag is cleared and OPAllianceCurRecord is sent, so nothing is
					// published until OnDataChange receives the response.
					if (LJUIDataAllianceBattle.Instance.BattleState==LJAllianceWorldStateTypeEnum.Fight||LJUIDataAllianceBattle.Instance.BattleState==LJAllianceWorldStateTypeEnum.Prepare) {
						bGetCurRecord =false;
						LJDtAllianceBattle.OPAllianceCurRecord  opAllianceCurRecord = new LJDtAllianceBattle.OPAllianceCurRecord();
						LJGame.Instance.SendMessage(this,MsgTarget.Data,new LJMsgDtOperation(LJDataGlobal.IdDtAllianceBattle,new LJDtOperationParam[]{opAllianceCurRecord}));
					}else{
					
						bGetCurRecord=true;
					}
					
				}
				// A separate check, not else-if, so each answer is tested against both types.
				if(data is LJDtAlliance)
				{
					_alliance=data as LJDtAlliance;

					LJUIDataAllianceBattle.Instance.AllianceLogo=_alliance.AllianceData.LogoId;
					LJUIDataAllianceBattle.Instance.AllianceName=_alliance.AllianceData.Name;
					
					// The donation list is rebuilt only while fighting; in any other state the
					// singleton keeps its previous map.
					if(LJUIDataAllianceBattle.Instance.BattleState==LJAllianceWorldStateTypeEnum.Fight)
					{
						List<LJCharAlliacneInfo> charalliancheinfolist = LJUIDataAllianceCharRank.Instance.getWeakHonourRank();

						// Keyed by CharId, so when the rank list repeats a character only its last
						// entry is kept.
						Dictionary<string,LJDonateItemInfo> dic = new Dictionary<string, LJDonateItemInfo>();
						dic.Clear();
						LJDonateItemInfo item=null;
						foreach (LJCharAlliacneInfo alliacninfo in charalliancheinfolist) //循环加载列表
						{
							
							item = new LJDonateItemInfo();
							
							item.PlayerInfo = new LJPlayerBaseInfo();

							item.PlayerInfo.CharId=alliacninfo.CharId;
							item.PlayerInfo.LogoId=alliacninfo.LogoId;
							item.PlayerInfo.VipRank=alliacninfo.VipRank;
							item.Honours=alliacninfo.WeekHonour;
							item.PlayerInfo.Name=alliacninfo.Name;
							
							dic[alliacninfo.CharId] =item;
						}
						// Replaces the map as a whole instead of merging it into the old one.
						LJUIDataAllianceBattle.Instance.currentBattleDotateItem = dic;

					}


				}
				// For example, if the alliance answer comes first, _alliancebattle is still null
				// and nothing happens. When the battle answer then comes in a state other than
				// Fight or Prepare, the flag is set and the panel is filled.
				if (bGetCurRecord&&_alliance!=null&&_alliancebattle!=null) {
					
					Panel.SetData (LJUIDataAllianceBattle.Instance);
				}

			}

		}
		


		
		/// 点击“历史信息”
		public void OnClickAllianceRecord()
		{
			// Opens the analytics panel on top; this panel stays open.
			LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdAllianceBattleAnalytics,true,false,true);
		
		}
		
		//离开界面
		public void Close()
		{
			// Removes the handler added in GetData or PanelSwitchTop.
			LJGame.Instance.SendMessage(this,MsgTarget.Data,new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtAllianceBattle,OnDataChange));

			// Hides the panel registered under IdAllianceBattleHistory.
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleHistory);
		}
		
		
	}
}
