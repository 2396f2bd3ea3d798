/*
 * Equipment detail panel with one action button, which it forwards as ComposeBtnClickEvent. It
 * fills name, count, quality frame, icon and descriptions from LJUIDataEquip and labels the button
 * by the data's BtnText. A highlight effect child shows only while isShowEffect, set by an Equip
 * button, and isTop both hold. isTop follows SwitchTop, SwitchBack and bool messages on the main
 * data notice channel. IntialValues must run before SetData because it looks up the widgets and
 * registers that listener, and Destroy unregisters it.
 */
using UnityEngine;
using Cymevel.Mercenary2.UI.Show.ItemFactory;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.MercenarySoldier2;
using Cymevel.Mercenary2.Behaviour;
using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelCompose : LJUIPanel
    {
        #region 变量数据定义
        public const string ComposeBtnClickEvent = "ComposeBtnClickEvent";
        LJUILabel nameLabel = null;
        LJUILabel numLabel = null;
        LJUILabel descLabel = null;
        //DB描述
        LJUILabel dbLabel = null;
        //item图标
        LJUIImage iconImage = null;
        //获得途径按钮
        LJUIButton composeBtn = null;
        //item边框
        LJUIImage sideImage = null;
		
        /// <summary>
        /// Keeps the slide-in animation from replaying on a later LJUIDataComAnimAction;
        /// IntialValues resets it.
        /// </summary>
        bool isPlayAnim = false;

        Transform equipTx = null;
        /// <summary>
        /// Set once an Equip button is shown and never cleared in this class, so afterwards the
        /// effect keeps following isTop.
        /// </summary>
        private bool isShowEffect = false;
        /// <summary>
        /// True while this panel is in front; SwitchTop, SwitchBack and OnMessageFromComInfoPanel
        /// update it.
        /// </summary>
        private bool isTop = false;
        #endregion

        #region 方法
        public LJUIPanelCompose(int id)
            : base(id)
        {

        }
        public override void IntialValues()
        {
            nameLabel = FindWidget<LJUILabel>("LJUILabelEquipName");
            numLabel = FindWidget<LJUILabel>("LJUILabelEquipNumber");
            descLabel = FindWidget<LJUILabel>("LJUILabelEquipInfo");
            dbLabel = FindWidget<LJUILabel>("LJUILabelInfo");
            iconImage = FindWidget<LJUIImage>("LJUIImageEquipIcon");
            composeBtn = FindWidget<LJUIButton>("LJUIButtonCompose");
            sideImage = FindWidget<LJUIImage>("LJUIImageSide");

            equipTx = FindChild("TX_Xuankuanglong", cachedTransform);

            composeBtn.AddMsgHandler(OnComposeBtnClick);
            if (equipTx != null)
            {
                // The effect starts hidden until both the Equip button and the front state allow
                // it.
                equipTx.gameObject.SetActive(false);
            }
            
            isPlayAnim = false;
            // Paired with the UnRegister call at the start of Destroy.
            LJUIDataMain.Instance.Register(LJUIDataMain.NoticeType.MessageBetweenComInfoPanel2ComposePanel, OnMessageFromComInfoPanel);
        }
        private void OnComposeBtnClick(object obj)
        {
            SendMessage(ComposeBtnClickEvent);
        }
        private void OnMessageFromComInfoPanel(object o)
        {
            // The payload must be a boxed bool, because any other type makes this cast throw.
            bool isTop = (bool)o;
            if (isTop)
            {
                this.isTop = true;
                if (isShowEffect)
                {
                    if (equipTx != null)
                        equipTx.gameObject.SetActive(true);
                }
            }
            else
            {
                this.isTop = false;
                if (isShowEffect)
                {
                    if (equipTx != null)
                        equipTx.gameObject.SetActive(false);
                }
            }


        }


        public override bool SetData(LJUIData data)
        {
            if (base.SetData(data))
            {
                if (data is LJUIDataEquip)
                {                   
                    UpdateEquip(data as LJUIDataEquip);
                    UpdateButton(data as LJUIDataEquip);
                    // Lays out the item children again after the new texts and icon may have
                    // changed their sizes.
                    UIUtils.LayoutChild(FindChild("LJUIItem1", cachedTransform).gameObject);
                }
                else if (data is LJUIDataComAnimAction && !isPlayAnim)
                {
                    PlayAnimation("LJUIItem", "LJUIPanelCompose_Left");
					UpdatePanelSize(cachedTransform, new Vector2(820f,546));
                    isPlayAnim = true;
                }


                if (fullBack != null)
                {
                    // Forces the full-screen backdrop opaque on every successful SetData, whatever
                    // the data type.
                    fullBack.alpha = 1;
                }
                return true;
            }
            return false;
        }


        void UpdateButton(LJUIDataEquip data)
        {
            // Only the three listed ButtonText values relabel the button; for any other value the
            // previous text stays.
            if ((ButtonText)data.BtnText == ButtonText.GainWays)
            {
                composeBtn.SetText(LJUIUtils.Instance.GetString("GainWay"), string.Empty);
            }
            else if ((ButtonText)data.BtnText == ButtonText.Formula)
            {
                composeBtn.SetText(LJUIUtils.Instance.GetString("ComposeFormula"), string.Empty);
            }
            else if (data.BtnText == ButtonText.Equip)
            {
                composeBtn.SetText(LJUIUtils.Instance.GetString("Equip"), string.Empty);
                if (equipTx != null)
                {
                    // The flag is set only when the effect child exists. The effect shows now only
                    // if the panel is already in front, otherwise SwitchTop or a true message
                    // shows it later.
                    isShowEffect = true;
                    if (isTop)
                    {
                        equipTx.gameObject.SetActive(true);
                    }
                }
        
            
            }
        }
        void UpdateEquip(LJUIDataEquip data)
        {
            if (data != null)
            {
                nameLabel.SetTextByKeyWord(data.equipUIData.Name, string.Empty);
                numLabel.SetText(data.equipUIData.Number.ToString());
                sideImage.SetSpriteByName(LJUIUtils.Instance.GetItemBIconByQuality(LJItemTypeEnum.Equip, data.equipUIData.Quality));
                iconImage.SetIcon(data.equipUIData.IconId);
                descLabel.SetText(data.equipUIData.Desc);
                dbLabel.SetText(data.equipUIData.DBDesc);
            }
        }

        public override void SwitchTop()
        {
            base.SwitchTop();
            isTop = true;
            if (isShowEffect)
            {
                if (equipTx != null)
                    equipTx.gameObject.SetActive(true);
            }
   
        }
        public override void SwitchBack()
        {
            base.SwitchBack();
            isTop = false;
            if (isShowEffect)
            {
                if (equipTx != null)
                    equipTx.gameObject.SetActive(false);
            }
        }
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (base.Show(arg))
            {
                Transform itemT = FindChild("LJUIItem", cachedTransform);
                // Each successful show puts the item back at x = 0, keeping y and z. It also
                // restores the narrow 410 by 570 size that the animation branch of SetData widens.
                itemT.localPosition = new Vector3(0, itemT.localPosition.y, itemT.localPosition.z);
                UpdatePanelSize(cachedTransform, new Vector2(410, 570));

                return true;
            }
            return false;
        }
        public override void Destroy()
        {
            // Unregistering comes before the scale check, so even a deferred destroy stops
            // receiving front-state messages at once.
            LJUIDataMain.Instance.UnRegister(LJUIDataMain.NoticeType.MessageBetweenComInfoPanel2ComposePanel, OnMessageFromComInfoPanel);
            // While the scale tween is unfinished, only the delayDestroy flag is set and all
            // widget references stay in place.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            this.nameLabel = null;
            this.numLabel = null;
            this.descLabel = null;
            this.dbLabel = null;
            this.iconImage = null;
            this.composeBtn = null;
            this.sideImage = null;
            this.equipTx = null;

            base.Destroy();
        }

		


        #endregion
    }
}
