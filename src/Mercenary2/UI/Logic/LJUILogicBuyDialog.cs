/*
 * Drives the buy dialog panel. Once the base setup succeeds, it keeps the panel as an
 * LJUIPanelBuyDialog and listens to its messages. Show pushes the shared LJUIDataDialog into the
 * panel and fires OnDialgShow(true); hide and destroy fire OnDialgShow(false); auto-hide asks the
 * UI utilities to hide the dialog. String messages from the panel's buttons either start an ad or
 * run one diamond exchange, and each first sends a UI hide message for this dialog.
 */
using System;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.TalkingDataShareSdk;
using Cymevel.Mercenary2.UI.Show.Widget;
 
namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicBuyDialog : LJUILogic
    {
        public LJUILogicBuyDialog(byte id, LJUIPanel panel) : base(id, panel) { }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                // The cast throws if the panel is another type. dialogPanel is set only here, so
                // every handler below depends on Initial having returned true.
                dialogPanel = (LJUIPanelBuyDialog)Panel;
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }
        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                LJUIDefine.PanelBaseMessage msg = (LJUIDefine.PanelBaseMessage)obj;
                if (msg == LJUIDefine.PanelBaseMessage.PanelShow)
                {
                    UpdateInfo();
                }
                else if (msg == LJUIDefine.PanelBaseMessage.PanelHide || msg == LJUIDefine.PanelBaseMessage.PanelDestory)
                {
                    // The callback is read from the shared instance at hide time, so whatever was
                    // assigned last is told the dialog closed.
                    if (LJUIDataDialog.Instance.OnDialgShow != null)
                    {
                        LJUIDataDialog.Instance.OnDialgShow(false);
                    }
                }
                else if(msg== LJUIDefine.PanelBaseMessage.PanelAutoHide)
                {
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdBuyDialog);
                }
            }
            else if (obj is string)
            {
                string msgdata = (string)obj;
                // Strings that match neither button name do nothing here but still reach the
                // IsInital call below.
                if (msgdata.CompareTo("OnBtnViewUnityAds") == 0)
                {
                    OnBtnViewUnityAds();
                }
                else if (msgdata.CompareTo("OnBtnBuyPhysicals") == 0)
                {
                    OnOkBtnClick();
                }
                dialogPanel.IsInital();
            }
        }
        private void OnBtnViewUnityAds()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdBuyDialog));
            LJUnityAds.Instance.ShowAdvertisement(SHOWADSTYPE.ADS_BUY);
        }
        private void OnOkBtnClick()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdBuyDialog));

            // The purchase is recorded with buyPhysicalMoney from the exchange-gold data before
            // the exchange request is sent.
            LJTalkingDataShareSdkScript.Instance.OnPurchase("Diamond-购买体力", 1, LJUIDataExchangeGold.Instance.buyPhysicalMoney);

            UpsightSDK.Instance.lastDiaChangeType = "- energy";

            //金银兑换
            LJDtPlayerMe.OPExchangeMoney context = new LJDtPlayerMe.OPExchangeMoney();
            // One exchange of kind Diamond2XDL. OpenByMissionInfo is cleared before the operation
            // goes to the player data, so it is already false when that data handles the request.
            context.Times = 1;
            context.type = LJExchangeMoneyTypeEnum.Diamond2XDL;
            LJUIDataBuyPhysical.Instance.OpenByMissionInfo = false;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, context));
        }
        /// <summary>
        /// Calls the shared dialog's callBack with the dialog data itself, and only when a callback
        /// is set.
        /// </summary>
        private void SendMessage()
        {
            LJUIDataDialog data = LJUIDataDialog.Instance;
            if (data.callBack != null)
                data.callBack(data);
        }

        private void UpdateInfo()
        {
            // The show callback runs before the panel receives the data, so it can still change
            // the shared instance's fields in time to be displayed.
            if (LJUIDataDialog.Instance.OnDialgShow != null)
            {
                LJUIDataDialog.Instance.OnDialgShow(true);
            }
            dialogPanel.SetData(LJUIDataDialog.Instance);
        }

        private LJUIPanelBuyDialog dialogPanel;
    }
}
