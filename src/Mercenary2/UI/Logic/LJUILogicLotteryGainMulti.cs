/*
 * Logic for the multi-gain hero panel. It subscribes to the panel's messages only after base
 * initialization succeeds, then routes each message by its runtime type. Base panel messages reach
 * a switch in which only PanelHide acts: it clears the sign data's TipsShow flag and asks the UI
 * to hide this panel by its global id. String messages go to a handler with an empty body.
 */
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Show.Panel;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// 活动-预热_限时召唤-多次获得新英雄 逻辑
    /// </summary>
    public class LJUILogicLotteryGainMulti : LJUILogic
    {
        public LJUILogicLotteryGainMulti(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                // The handler is registered only when base.Initial succeeded, so a failed
                // initialization leaves the panel without message routing.
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 小面板消息回调
        /// </summary>
        /// <param name="obj"></param>
        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                // The type check above guarantees a boxed enum. Unboxing it as int works only if
                // the enum's underlying type is int; otherwise the cast throws
                // InvalidCastException.
                this.ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)((int)obj));
            }
            else if (obj is string)
            {
                string Id = (string)obj;
                this.ProcessPanelMessage(Id);
            }
        }

        /// <summary>
        /// 处理小面板基础消息
        /// </summary>
        /// <param name="message"></param>
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    break;
                case LJUIDefine.PanelBaseMessage.PanelHide:
                    // The tips flag is cleared before the hide request is sent for
                    // IdUILotteryGainMulti.
                    LJUIDataSign.Instance.TipsShow = false;
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUILotteryGainMulti));
                    break;
                case LJUIDefine.PanelBaseMessage.PanelDestory:
                    break;
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 小面板消息回调处理
        /// </summary>
        /// <param name="message"></param>
        private void ProcessPanelMessage(string message)
        {
        }
    }
}
