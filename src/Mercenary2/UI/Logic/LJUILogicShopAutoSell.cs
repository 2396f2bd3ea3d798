/*
 * Logic for the shop auto-sell panel. After base initialisation succeeds it subscribes to the
 * panel's messages and ignores base lifecycle messages. On the close event it sends a hide request
 * for the auto-sell panel ID; any other string message has no effect.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
namespace Cymevel.Mercenary2.UI.Logic
{

    /// <summary>
    /// 商店自动回收界面逻辑类
    /// </summary>
    public class LJUILogicShopAutoSell : LJUILogic
    {        
        public LJUILogicShopAutoSell(byte id, Show.Panel.LJUIPanel panel)
            : base(id, panel)
        { }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                // Registered only after base.Initial returns true; on failure false is returned
                // and no handler is attached.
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
        { }

        // 处理面板其他消息
        void ProcessPanelMessage(string message)
        {
            // Requires an exact match with the close event name.
            if (message.CompareTo("CloseBtnClickEvent") == 0)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIShopAutoSell));
            }
        }
    }
}
