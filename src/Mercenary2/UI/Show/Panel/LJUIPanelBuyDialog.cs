/*
 * Panel offering energy for diamonds or for watching an ad. IntialValues binds the buttons and
 * sends an asynchronous query for the local player's data. OnDataQuery stores that data and fills
 * the labels from it and from the LJUIDataExchangeGold singleton. Button clicks are turned into
 * string events (OnBtnBuyPhysicals, OnBtnViewUnityAds) sent through SendMessage for a logic
 * handler to act on. Buying is gated on having enough diamonds.
 */
using UnityEngine;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// 购买确定框
    /// </summary>
    public class LJUIPanelBuyDialog : LJUIPanel
    {
        public LJUIPanelBuyDialog(int id)
            : base(id)
        {
        }
        /// <summary>
        /// 信息
        /// </summary>
    	private LJUILabel infoLabel1;
        /// <summary>
        /// 信息
        /// </summary>
        private LJUILabel infoLabel2;
        /// <summary>
        /// 信息
        /// </summary>
        private LJUILabel infoLabel3;
        /// <summary>
        /// 确定按钮
        /// </summary>
        private LJUIButton buyBtn;
        /// <summary>
        /// 确定按钮
        /// </summary>
        private LJUIButton WatchBtn;
        /// <summary>
        /// 确定按钮
        /// </summary>
        private LJUIButton WatchBtnGray;

        /// <summary>
        /// Stays null until the player query answers, so buy clicks made before then are ignored.
        /// </summary>
        LJDtPlayerMe _playerMe;

        public const string OnBtnBuyPhysicals = "OnBtnBuyPhysicals";

        public const string OnBtnViewUnityAds = "OnBtnViewUnityAds";


        public override void IntialValues()
        {
            infoLabel1 = FindWidget<LJUILabel>("LJUILabelInfo");
            infoLabel2 = FindWidget<LJUILabel>("LJUILabelExplain");
            infoLabel3 = FindWidget<LJUILabel>("LJUILabelNature");

            // The buy action is bound to the widget named LJUIButtonClose, and the watch action to
            // LJUIButtonOk.
            buyBtn = FindWidget<LJUIButton>("LJUIButtonClose");
            WatchBtn = FindWidget<LJUIButton>("LJUIButtonOk");
            WatchBtnGray = FindWidget<LJUIButton>("LJUIButtonOkGray");


            buyBtn.AddMsgHandler(OnBuyBtnClick);
            WatchBtn.AddMsgHandler(OnWatchBtnClick);
            // The gray watch button has no click handler; it only appears once three videos have
            // been watched.
            WatchBtnGray.Visible = false;
            // OnDataQuery receives the answer; labels stay unfilled until then.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery,
               new LJDtPlayer.QPBase()));
        }

           void OnDataQuery(LJData data)
           {
               if (data is LJDtPlayerMe)
               {
                   _playerMe = data as LJDtPlayerMe;
               }

               if (_playerMe != null)
               {

                   UpdateInfo();
               }

           }

        /// <summary>
        /// 确定按钮点击事件
        /// </summary>
        /// <param name="obj"></param>
        private void OnBuyBtnClick(object obj)
        {
            if (_playerMe==null)
            {
                return;
            }
            // Example: price 50 with 40 diamonds sends nothing and gives no feedback; price 50
            // with 50 diamonds sends OnBtnBuyPhysicals.
            if (LJUIDataExchangeGold.Instance.buyPhysicalMoney <= _playerMe.Diamond)
            {
                SendMessage(OnBtnBuyPhysicals);
            }
            
          
        }/// <summary>
        /// 确定按钮点击事件
        /// </summary>
        /// <param name="obj"></param>
        private void OnWatchBtnClick(object obj)
        {
           SendMessage(OnBtnViewUnityAds);
        }

        /// <summary>
        /// 更新信息
        /// </summary>
        private void UpdateInfo()
        {
            if (_playerMe!=null)
	        {
		        // Example: AlreadyVideoNum 2 shows the active watch button; 3 or more swaps in the
		        // inert gray one.
		        if (_playerMe.AlreadyVideoNum<3)
                {
                    WatchBtn.Visible = true;
                    WatchBtnGray.Visible = false;
                }
                else
                {
                    WatchBtn.Visible = false;
                    WatchBtnGray.Visible = true;
                }
                // Only infoLabel3 is null-checked; infoLabel1 and infoLabel2 are assumed to exist.
                if (infoLabel3 != null)
                {
                    infoLabel3.SetText((LJUIDataExchangeGold.Instance.buyPhysicalMoney).ToString(), 0);

                }
                
                this.infoLabel2.SetText(LJUIUtils.Instance.GetString("GetEnergy2",_playerMe.AlreadyVideoNum.ToString()),0);
                
                // Purchases made over the limit, for example "2/10" when buyPhysicalTime is 2 and
                // EnergyBuyLimimt is 10.
                string temptimes = LJUIDataExchangeGold.Instance.buyPhysicalTime + "/" + _playerMe.EnergyBuyLimimt;

                // The BuyEnergy string gets price, energy amount and the purchase count text as
                // its three arguments.
                this.infoLabel1.SetText(LJUIUtils.Instance.GetString("BuyEnergy",LJUIDataExchangeGold.Instance.buyPhysicalMoney.ToString(),LJUIDataExchangeGold.Instance.physical.ToString(),temptimes), 0);
	        }

        }

        /// <summary>
        /// 关闭面板
        /// </summary>
        /// <param name="obj"></param>
        private void OnPanelAutoClose(object obj)
        {
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdBuyDialog);
        }

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            // Each successful show resets the panel to z = -1000.
            if (base.Show(arg))
            {
                cachedTransform.localPosition = new Vector3(0, 0, -1000);

                return true;
            }
            return false;
        }

    }
}
