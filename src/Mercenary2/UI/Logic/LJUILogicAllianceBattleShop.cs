/*
 * Runs the alliance battle shop panel. Each show sends a shop query on alliance-battle data, and a
 * non-null answer refreshes the panel without a data object. String messages close the panel, open
 * the donation main panel, or open the shop-buy panel as a modal that closes automatically. On
 * close, the main UI is shown only when the shared MainToshop flag says the shop was entered from
 * there, and the flag is then reset.
 */
using System;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;


namespace Cymevel.Mercenary2.UI.Logic
{
	/// <summary>
	/// 联盟决战shop
	/// </summary>
	public class LJUILogicAllianceBattleShop : LJUILogic
	{

		//联盟决战数据
		private LJDtAllianceBattle _alliancebattle;
		//联盟数据
		private LJDtAlliance _alliance;
		//玩家数据
		private LJDtPlayerMe _playerme;
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="id">逻辑模块Id</param>
		/// <param name="panel">逻辑模块对应面板</param>
		public LJUILogicAllianceBattleShop(byte id, LJUIPanel panel)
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
				// Connects panel events to this logic; nothing is queried until the first show.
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
					// The query is sent on every show, so each opening refreshes the shop.
					GetData ();
					break;
					
					// 面板隐藏
				case LJUIDefine.PanelBaseMessage.PanelHide:
					break;
					// 面板强制隐藏
				case LJUIDefine.PanelBaseMessage.PanelAutoHide:
					break;
			}
		}

		private void GetData()
		{
			LJDtAllianceBattle.QPAllianceBattleShop qpAllianceBattleShop = new  LJDtAllianceBattle.QPAllianceBattleShop();
			// The answer comes back to OnDataQuery.
			LJGame.Instance.SendMessage(this,MsgTarget.Data,new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle,OnDataQuery,new LJDtQueryParam[]{qpAllianceBattleShop}));

		}
		
		/// <summary>
		/// 处理面板消息
		/// </summary>
		/// <param name="message">面板消息</param>
		private void ProcessPanelMessage(string message)
		{
			// Exact, case-sensitive matches; an unknown string does nothing.
			if (message.CompareTo("CloseBtnClickEvent")==0) {
				Close ();
			} else if (message.CompareTo ("OnClickAllianceDonate") ==0) {
				OnClickAllianceDonate ();
			} else if (message.CompareTo ("OnClickItem") == 0) {
				OnClickItem ();
			}
		}

		//查询数据的回调
		private void OnDataQuery(LJData data)
		{
			if(null!=data)
			{
				// A null answer means no refresh, and the panel keeps what it last showed.
				Panel.SetData(null);	
			}

		}
		// 管理面板
		private void OnClickAllianceDonate()
		{
			// Opens the donation main panel on top; the shop stays open.
			LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdAllianceBattleDonateMain,true,false,true);
		}

		private void Close()
		{
			//如果此面板是由主界面进入的，则退出时，显示主界面
			if(LJUIDataAllianceBattle.Instance.MainToshop)
			{
				// Shows the main UI first, so it is already there when the shop is hidden.
				LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMain,false,false,false);

				// Reset so that a later visit entered another way does not also reopen the main
				// UI.
				LJUIDataAllianceBattle.Instance.MainToshop=false;
			}

			// The shop is hidden on both paths, whatever the flag was.
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleShop);
		}

		//进入消耗道具列表
		private void OnClickItem()
		{
			// 携带消息打开道具详情面板
			LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
			// Modal, with auto close, so the buy panel blocks the shop underneath and closes by
			// itself.
			arg.IsModel = true;
			arg.IsCloseAuto = true;
			LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIShopBuy, arg));
		}

	}
}
