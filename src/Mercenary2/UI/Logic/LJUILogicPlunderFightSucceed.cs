/*
 * Drives the plunder fight success panel. After the base class initializes, a handler is
 * registered that splits panel messages into base lifecycle enums and string button events.
 * Showing the panel sends a battle-success message to the story target. The buttons open the fight
 * data panel, start a replay, hide this panel and continue to the resource fight, or toggle the
 * sign tips panel in fight-tips mode.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicPlunderFightSucceed : LJUILogic
    {
        public LJUILogicPlunderFightSucceed(byte id, LJUIPanel panel)
            : base(id, panel)
        { }

        protected override bool Initial()
        {
            // The message handler is only registered when base initialization succeeds. A false
            // result leaves the panel with no handler.
            if (base.Initial())
            {
                // 用于处理Panel基础的消息(show, hide, autohide, destoy)
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }

            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            // The enum test comes first. Anything that is neither the enum nor a string is
            // ignored.
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)(int)obj);
            }
            else if (obj is string)
            {
                string message = obj as string;
                ProcessPanelMessage(message);
            }
        }

        /// <summary>
        /// 处理UI Panel基础的消息(show, hide, autohide, destoy)
        /// </summary>
        /// <param name="message"></param>
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    // Sent on every show, so each time this panel appears the story target hears
                    // of a battle success.
                    LJGame.Instance.SendMessage(this, MsgTarget.Story, new LJMsgBattleSuccess());
                    break;
                case LJUIDefine.PanelBaseMessage.PanelHide:
                    break;
            }
        }

        /// <summary>
        /// 处理UI消息
        /// </summary>
        /// <param name="message"></param>
        private void ProcessPanelMessage(string message)
        {
            // Names must match the event strings the panel sends exactly. Any other string is
            // ignored.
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

        /// <summary>
        /// 打开排行榜排行榜按钮点击处理
        /// </summary>
        private void OnClickDataBtn()
        {
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIFightData);
        }

        /// <summary>
        /// 回放按钮点击处理
        /// </summary>
        private void OnClickRepeatBtn()
        {
            LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.PlunderFightReplay);
        }

        /// <summary>
        /// 继续攻占按钮
        /// </summary>
        private void OnClickNextBtn()
        {
            // This panel is hidden before the fight-end action runs, so the next screen does not
            // open under it.
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIPlunderFightSucceed));
            LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.ResourceFight);
        }

        //查看战力比较
        private void OnEquipBtnClick()
        {
            // 设置提示消息的类型
            LJUIDataMap.Instance.showTips = tipsType.FightTips;

            // 打开tipsPanel
            if (LJUIDataSign.Instance.TipsShow)
            {
                // TipsShow holds the toggle state. When it is set, a second click clears it and
                // hides the tips panel.
                LJUIDataSign.Instance.TipsShow = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUISignTips));
            }
            else
            {
                // The flag is set before the show message goes out, so the next click takes the
                // hide branch.
                LJUIDataSign.Instance.TipsShow = true;

                //打开提示界面为非模态对话框
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                // The tips panel opens non-modal and does not close by itself. It stays until this
                // toggle hides it.
                arg.IsModel = false;
                arg.IsCloseAuto = false;
                // Cleared before the show, so the tips panel opens without the equippable heroes
                // view.
                LJUIDataSign.Instance.ShowCanEquipHeros = false;

                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUISignTips, arg));
            }
        }
    }
}
