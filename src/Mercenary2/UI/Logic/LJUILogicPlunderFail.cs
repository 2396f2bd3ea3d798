/*
 * Routes the buttons of the plunder-fight failure panel. The data button opens the fight-data
 * panel. The guide and quit buttons first hide the failure panel, then choose how the fight ends
 * from LJUIHelperFight.Instance.FightType, the IsAutoWar flag on LJUIDataExclusiveEquip and the
 * main object's current run state. Lifecycle messages are received but every case, including
 * default, does nothing, so unlike some panels here it does not hide itself on auto-hide.
 */
namespace Cymevel.Mercenary2.UI.Logic{
	/*掠夺战斗失败界面*/
	using UnityEngine;
	using Cymevel.Mercenary2.UI.Data;
	using Cymevel.Mercenary2.UI.Show.Panel;
	using Cymevel.Mercenary2.UI.Utils;
	using Cymevel.Mercenary2.UI.Show.Widget;
	using Cymevel.Mercenary2.Message;
	using Cymevel.Mercenary2.UI.Show;
	public class LJUILogicPlunderFail : LJUILogic {
		
    	#region 构造函数
    	public LJUILogicPlunderFail(byte id, LJUIPanel panel) : base(id, panel)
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
                    break;
                case LJUIDefine.PanelBaseMessage.PanelHide:
                    break;
                default:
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
			case "QuitBtnEvent":
				OnClickQuitBtn();
				break;
			case "GuideEvent":
				OnClickGuideEventBtn();
				break;
            }
        }

        #endregion

        #region 第一部分--事件回调
        /*
        This part is for the event handling.
        */
        
		/// <summary>
		/// 统计按钮回调
		/// </summary>
		private void OnClickDataBtn() {
			LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIFightData, true, false, false);
		}

		/// <summary>
		/// 重播按钮回调
		/// </summary>
		private void OnClickGuideEventBtn() 
		{
			// The failure panel is hidden first on every path, before any branch on fight type.
			LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIExclusiveFightFail));
			// Any fight type other than PlunderFight is ended as a resource fight, with
			// fightLoseSkipToPanel set and an early return.
			if (LJUIHelperFight.Instance.FightType != LJFightType.PlunderFight) {//资源
				// The same value 7 is written on every fight-end path in this method.
				LJUIDataFight.Instance.fightLoseSkipToPanel = 7;
				LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.ResourceFight);
				return;
			}
			
			// Both IsAutoWar branches run identical code, so the outcome depends only on the
			// run-state check below.
			if (LJUIDataExclusiveEquip.Instance.IsAutoWar)
			{
				// When a main object exists and its run state is not LJMSPlunderBattle, the
				// exclusive-equipment panel is hidden and the refresh panel is shown with IsModel
				// true and IsCloseAuto false. When main is null or already in that state, the
				// fight ends with PlunderFightRepeat instead.
				if(LJGame.Instance.GetMain() != null  && LJGame.Instance.GetMain().GetRunState().GetType() != typeof(Main.Internal.LJMSPlunderBattle))
				{
                	LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIExclusiveEquip));
					LJMsgUIShow.MsgArg msgArg = new LJMsgUIShow.MsgArg();
            		msgArg.IsModel = true;
            		msgArg.IsCloseAuto = false;
            		LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIExclusiveRefresh, msgArg));
				}
				else {
					LJUIDataFight.Instance.fightLoseSkipToPanel = 7;
					LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.PlunderFightRepeat);
				}

			}
			else
			{
				if(LJGame.Instance.GetMain() != null  && LJGame.Instance.GetMain().GetRunState().GetType() != typeof(Main.Internal.LJMSPlunderBattle))
				{
                	LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIExclusiveEquip));
					LJMsgUIShow.MsgArg msgArg = new LJMsgUIShow.MsgArg();
            		msgArg.IsModel = true;
            		msgArg.IsCloseAuto = false;
            		LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIExclusiveRefresh, msgArg));
				}
				else
				{
					LJUIDataFight.Instance.fightLoseSkipToPanel = 7;
					LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.PlunderFightRepeat);
				}
			}
		}

        /// <summary>
        /// 放弃按钮回调
        /// </summary>
		private void OnClickQuitBtn()
		{
			// As in the guide handler, the failure panel is hidden before deciding how the fight
			// ends.
			LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIExclusiveFightFail));
			if(LJUIDataExclusiveEquip.Instance.IsAutoWar)
			{
				// With IsAutoWar set, a PlunderFight gets no OnFightEnd call at all; every other
				// type ends with PlunderFightRepeat.
				if (LJUIHelperFight.Instance.FightType != LJFightType.PlunderFight) {//资源
					LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.PlunderFightRepeat);
				}
			}
			else{
				// Without IsAutoWar, ResourceFight and ResourceReplayFight end as ResourceFight,
				// and every other type, PlunderFight included, ends with PlunderFightRepeat.
				if (LJUIHelperFight.Instance.FightType == LJFightType.ResourceFight || LJUIHelperFight.Instance.FightType == LJFightType.ResourceReplayFight) {//资源
					LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.ResourceFight);
				}
				else
				{
					LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.PlunderFightRepeat);
				}
			}
		}
		#endregion
    }
}
