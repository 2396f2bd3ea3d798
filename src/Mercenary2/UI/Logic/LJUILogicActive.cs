/*
 * Controls a panel that sends a gift draw request. An OK click sends an OPDrawGift operation for
 * LJDtPlayerMe carrying LJUIDataSetting.Instance.GiftCode. The result comes back later through the
 * data-change handler registered in Initial. When an OPDrawGiftRes change arrives, the reward
 * goods go to LJUIDataLottery, the multi-gain panel is shown and the IdUIMainActive UI is hidden.
 * A close click or the panel's auto-hide message hides that UI too.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicActive : LJUILogic
    {
        public LJUILogicActive(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            // Handlers are attached only when base initialisation succeeds; otherwise nothing is
            // registered and false is returned.
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);

                //侦听数据变化
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
                return true;
            }

            return false;
        }

        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            LJDtPlayerMe player = data as LJDtPlayerMe;
            if (player != null)
            {
                foreach (LJDtOperationParam param in changeParams)
                {
                    // Only draw results are acted on; other player changes in the same batch are
                    // ignored, and each result in one batch repeats all four steps.
                    if (param is LJDtPlayerMe.OPDrawGiftRes)
                    {
                        LJUIDataSetting.Instance.EnableGiftPanel();
                        // The goods list is stored before the gain panel is shown, so it is
                        // already in place when that panel opens.
                        LJUIDataLottery.Instance.MallBoxRewardItems = (param as LJDtPlayerMe.OPDrawGiftRes).Res.GoodsInfo;
                        LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUILotteryGainMulti, true);
						HidePanel();
                    }
                }
            }
        }

        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            }
            else if (obj is string)
            {
                // Any other message type, and any string without a matching case, is ignored.
                string message = (string)obj;
                ProcessPanelMessage(message);
            }
        }

        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                    HidePanel();
                    break;
                default:
                    break;
            }
        }

        private void ProcessPanelMessage(string message)
        {
            switch (message)
            {
                case "OkBtnClickEvent":
                    OnClickOkBtn();
                    break;
                case "CloseBtnClickEvent":
                    OnClickCancelBtn();
                    break;
                default:
                    break;
            }
        }

        private void OnClickOkBtn()
        {
            // The code is read from the shared setting data at click time, and no local check is
            // made on it before sending.
            LJDtPlayerMe.OPDrawGift _opdrawngift = new LJDtPlayerMe.OPDrawGift();
            _opdrawngift.GiftCode = LJUIDataSetting.Instance.GiftCode;
            _opdrawngift.DrawGiftType = LJDrawGiftType.Gernaral;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, _opdrawngift));
        }

        private void OnClickCancelBtn()
        {
            HidePanel();
        }

        private void HidePanel()
        {
			// Every close path goes through here, so they all send the same hide message.
			LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIMainActive));
        }
    }

}
