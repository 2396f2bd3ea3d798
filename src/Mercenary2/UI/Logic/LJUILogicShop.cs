/*
 * Handles the shop panel's messages and keeps the shop data's open flag in step with it: PanelShow
 * and PanelSwitchTop mark it open, and PanelHide marks it closed. On the close event it hides this
 * panel by its own ID. Depending on the shop type GoToShop last stored, it also requests the arena
 * main panel (match shop) or the expedition main panel (sublime shop).
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// 商店界面逻辑类
    /// </summary>
    public class LJUILogicShop : LJUILogic
    {        
        public LJUILogicShop(byte id, Show.Panel.LJUIPanel panel)
            : base(id, panel)
        { }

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
            // 处理面板基础消息
            if (obj is LJUIDefine.PanelBaseMessage)
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
                // 处理面板其他消息
            else if (obj is string)
            {
                string message = (string)obj;
                ProcessPanelMessage(message);
            }
        }

        // 处理面板基础消息
        void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            // PanelSwitchTop sets the flag just as PanelShow does, so the shop counts as open
            // again whenever it comes back on top.
            if (message == LJUIDefine.PanelBaseMessage.PanelShow)
            {
                LJUIDataShop.Instance.OnShopPanelOpen();
            }
            else if (message == LJUIDefine.PanelBaseMessage.PanelHide)
            {
                LJUIDataShop.Instance.OnShopPanelClose();
            }
            else if (message == LJUIDefine.PanelBaseMessage.PanelSwitchTop)
            {
                LJUIDataShop.Instance.OnShopPanelOpen();
            }
        }

        // 处理面板其他消息
        void ProcessPanelMessage(string message)
        {
            if (message.CompareTo("CloseBtnClickEvent") == 0)
            {
                OnBackBtnClick();
            }
            else if (message.CompareTo("RefreshBtnClickEvent") == 0)
            {
                OnRefreshBtnClick();
            }
        }

        private void OnBackBtnClick()
        {
            // For the match shop, the arena main panel is requested before this panel is hidden;
            // for the sublime shop, the expedition main panel is requested after. The arena panel
            // is modal and the expedition one is not, and neither closes automatically. Any other
            // shop type only hides this panel.
            if (LJUIDataShop.Instance.CurShopType == LJShopType.ShopMatch)
            {
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                arg.IsModel = true;
                arg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIArenaMain, arg));            
            }
            HidePanel();
            if (LJUIDataShop.Instance.CurShopType == LJShopType.ShopSublime)
            {
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                arg.IsModel = false;
                arg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIExpeditionMain, arg));           
                
            
            }
        }

        private void OnRefreshBtnClick()
        {
        }

        private void HidePanel()
        {
            // Uses this logic's own ID, so it hides whichever panel this instance was created for.
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(ID));
        }
    }
}
