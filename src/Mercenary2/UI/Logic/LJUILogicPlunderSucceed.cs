/*
 * Drives the plunder-fight victory panel. Showing it sends an LJMsgBattleSuccess message to the
 * Story target, and its buttons open fight data, replay the fight, move on, or toggle the shared
 * tips panel. Replay and next decide how the fight ends from LJUIHelperFight.Instance.FightType
 * and the IsAutoWar flag on LJUIDataExclusiveEquip. Replay also checks the main object's run
 * state.
 */
namespace Cymevel.Mercenary2.UI.Logic{
	/*掠夺战斗胜利界面*/
	using UnityEngine;
	using Cymevel.Mercenary2.UI.Data;
	using Cymevel.Mercenary2.UI.Show.Panel;
	using Cymevel.Mercenary2.UI.Utils;
	using Cymevel.Mercenary2.UI.Show.Widget;
	using Cymevel.Mercenary2.Message;
	using Cymevel.Mercenary2.UI.Show;
	public class LJUILogicPlunderSucceed : LJUILogic {
		
    	#region 构造函数
    	public LJUILogicPlunderSucceed(byte id, LJUIPanel panel) : base(id, panel)
        {
            
        }
        #endregion

        #region  函数
        protected override bool Initial()
        {
            if (base.Initial())
            {	
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }

            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            else if (obj is string)
            {
                string message = (string)obj;

                ProcessPanelMessage(message);
            }
        }

        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
           			// Sent on each PanelShow notification, so showing the panel twice sends it
           			// twice.
           			LJGame.Instance.SendMessage(this, MsgTarget.Story, new LJMsgBattleSuccess());
                    break;
                case LJUIDefine.PanelBaseMessage.PanelHide:
                    break;
            }
        }

        private void ProcessPanelMessage(string message)
        {
            switch (message)
            {	
            case "DataBtnEvent":
                OnClickDataBtn();
                break;
            case "RepeatBtnEvent":
                OnClickRepeatBtn();
                break;
            case "NextBtnEvent":
                OnClickNextBtn();
                break;
			case "EquipBtnEvent":
				OnEquipBtnClick();
					break;
            }
        }

        #endregion

        #region 第一部分--事件回调
		/// <summary>
		/// 统计按钮回调
		/// </summary>
		private void OnClickDataBtn() {
			LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIFightData, true, false, false);
		}
        
		/// <summary>
		/// 重玩按钮回调
		/// </summary>
		private void OnClickRepeatBtn() {
			// PlunderFight and PlunderReplayFight share this branch and PlunderAutoFight has its
			// own; any other fight type makes the click do nothing.
			if (LJUIHelperFight.Instance.FightType == LJFightType.PlunderFight || LJUIHelperFight.Instance.FightType == LJFightType.PlunderReplayFight) {
				if(LJUIDataExclusiveEquip.Instance.IsAutoWar)
				{
					// With IsAutoWar set and a main object whose run state is not
					// LJMSPlunderBattle, a new PlunderReplayFight starts directly with an empty
					// string argument. Otherwise the fight ends with PlunderFightReplay.
					if(LJGame.Instance.GetMain() != null  && LJGame.Instance.GetMain().GetRunState().GetType() != typeof(Main.Internal.LJMSPlunderBattle))
					{
						LJUIHelperFight.Instance.GoToFight(LJFightType.PlunderReplayFight, string.Empty);
					}
					else 
                		LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.PlunderFightReplay);
				}
				else
					LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.PlunderFightReplay);
			}
			else if (LJUIHelperFight.Instance.FightType == LJFightType.PlunderAutoFight) {
				LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.PlunderAutoFightReplay);
			}
		}
        /// <summary>
        /// 进入下一关按钮回调
        /// </summary>
		private void OnClickNextBtn()
		{			
			// Unlike replay, next hides the victory panel before ending the fight.
			LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIExclusiveFightSucceed));
			if(LJUIDataExclusiveEquip.Instance.IsAutoWar)
			{
				// With IsAutoWar set, a PlunderFight gets no OnFightEnd call; without IsAutoWar
				// every type ends with PlunderFightRepeat.
				if (LJUIHelperFight.Instance.FightType != LJFightType.PlunderFight) {//资源
					LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.PlunderFightRepeat);
				}
			}
			else
				LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.PlunderFightRepeat);
		}
		/// <summary>
		/// 装备按钮按下
		/// </summary>
		private void OnEquipBtnClick() {
			// showTips is set to FightTips on every click, before the toggle, so it is also
			// written when the click hides the tips panel.
			LJUIDataMap.Instance.showTips = tipsType.FightTips;
			// Same TipsShow toggle as the selection panels: hide when shown, otherwise show with
			// IsModel and IsCloseAuto false.
			if (LJUIDataSign.Instance.TipsShow) {
				LJUIDataSign.Instance.TipsShow = false;
				LJGame.Instance.SendMessage(this, MsgTarget.UI,  new LJMsgUIHide(LJUIGlobal.IdUISignTips));
			}
			else {
				LJUIDataSign.Instance.TipsShow = true;
				LJMsgUIShow.MsgArg msgArg = new LJMsgUIShow.MsgArg();
				msgArg.IsModel = false;
				msgArg.IsCloseAuto = false;
				LJUIDataSign.Instance.ShowCanEquipHeros = false;
				LJGame.Instance.SendMessage(this, MsgTarget.UI,  new LJMsgUIShow(LJUIGlobal.IdUISignTips, msgArg));
			}
		}


		#endregion
    }
}
