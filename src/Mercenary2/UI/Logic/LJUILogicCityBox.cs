/*
 * Handles messages from the city box reward panel by registering one handler during initialisation
 * and routing each message by its runtime type. The auto-hide base message empties the shared
 * reward list in LJUIDataCityBox and hides the reward panel. The close-button string from
 * LJUIPanelCityBox only hides it.
 */
using System;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;


namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicCityBox : LJUILogic
    {
        public LJUILogicCityBox(Byte id,LJUIPanel panel):base(id, panel)
        {
            
        }
        
        protected override bool Initial()
        {
            // The handler is attached only when base initialisation succeeds; on failure Initial
            // returns false with nothing registered.
            if(base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            // Messages that are neither a PanelBaseMessage nor a string fall through both checks
            // and are ignored.
            if(obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            }
            else if(obj is String)
            {
                String msgStr = (String)obj;
                ProcessPanelMessage(msgStr);
            }
        }
        
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch(message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    
                    break;
                    
                case LJUIDefine.PanelBaseMessage.PanelHide:
                    break;
                    
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                    // The reward list has no initializer, so it stays null until assigned.
                    // Clearing it means a later panel show displays no rewards unless the list is
                    // refilled first.
                    if(LJUIDataCityBox.Instance.cityBoxRewards != null)
                    {
                        LJUIDataCityBox.Instance.cityBoxRewards.Clear();   
                    }
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUICityBoxReward);
                    break;
            }
        }
        
        private void ProcessPanelMessage(String message)
        {
            if(message.CompareTo(LJUIPanelCityBox.CloseBtnClickEvent) == 0)
            {
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUICityBoxReward);
            }
        }
    }
}
