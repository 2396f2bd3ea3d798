/*
 * Handles the panel shown after an alliance battle fight, offering to continue or to view the
 * fight formation. On show it hides the fight panel and refreshes itself. Continue hides the
 * result panel and ends the fight through LJUIHelperFight, choosing the end action from
 * AllianceFightStageNum. The team info panel's attack button sets that counter to 1, so the first
 * continue makes an alliance-world rematch and later continues a plain fight-again.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Logic
{
	public class LJUILogicAllianceBattleSuccessed :LJUILogic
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
		public LJUILogicAllianceBattleSuccessed(byte id, LJUIPanel panel)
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

					// The fight panel is hidden before this panel refreshes, so it does not stay
					// open under it.
					LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleFight);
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
			switch (message) {
			
				case "ContinueBtnEvent":
					
					// Continue only hides the result panel by id; this panel's own id is not
					// hidden here.
					OnContinueBtnClick();
					break;
			
				case "DataBtnEvent": 

					OnDataBtnClick();
					break;

			}
		}

		/// <summary>
		/// 继续挑战
		/// </summary>
		private void OnContinueBtnClick()
		{
			// 关闭界面
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleResult);


			// Example: after attack the counter is 1, so the first continue raises it to 2 and
			// requests AllianceWorldFightAgain. A second continue sees 2 and takes the FightAgain
			// branch, and the counter stays at 2.
			if (LJUIHelperFight.Instance.AllianceFightStageNum==1)
			{
				// 进行战斗
				LJUIHelperFight.Instance.AllianceFightStageNum++;

				LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.AllianceWorldFightAgain);
				
			}else
			{
				
				LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.FightAgain);
				
			}


		}
		
		/// <summary>
		/// 出战编队
		/// </summary>
		private void OnDataBtnClick()
		{
			// Opens the IdAllianceBattlingInfo panel, the same id that the team info logic hides
			// on close and on attack.
			LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdAllianceBattlingInfo,true,false,false);
		}

	}
}
