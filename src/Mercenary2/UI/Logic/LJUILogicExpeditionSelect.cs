/*
 * Handles the expedition select panel and ignores base panel messages. Closing it hides the panel
 * and shows the expedition main panel again. Next turns on the scene's BattleCamera and starts an
 * expedition fight through the shared fight helper.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Main;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;
namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicExpeditionSelect:LJUILogic
    {
        public LJUILogicExpeditionSelect(byte id, LJUIPanel panel)
            : base(id, panel)
        {
            
        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(this.OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
            }
            else if (obj is string)
            {
                string message = (string)obj;
                if (message.CompareTo("CloseBtnClickEvent") == 0)
                {
                    this.OnBackBtnClick();
                }
                else if (message.CompareTo("NextBtnEvent") == 0)
                {
                    this.OnNextBtnClick();
                }
            }
        }

        private void OnBackBtnClick()
        {
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIExpeditionSelect);
            // Closing goes back to the expedition main panel instead of just hiding this one.
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIExpeditionMain, true, false, false, null);
        }

        private void OnNextBtnClick()
        {
            //开启Camera
            GameObject battleCM = GameObject.Find("BattleCamera");
            // The camera is enabled only if the object named BattleCamera has a Camera component.
            Camera cm = battleCM.GetComponent<Camera>();
            if (cm != null)
            {
                cm.enabled = true;
            }
            // OnFightBegin takes no arguments, so the fight type has to be set on the shared
            // helper before it is called.
            LJUIHelperFight.Instance.FightType = LJFightType.ExpeditionFight;
            LJUIHelperFight.Instance.OnFightBegin();
        }
       
    }
}
