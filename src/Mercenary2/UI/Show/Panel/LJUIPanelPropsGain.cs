/*
 * Displays one bag item the player clicked: its name, total count, a fixed source caption, its
 * icon and a quality border. IntialValues looks up the child widgets by name and wires the back
 * button. SetData accepts only LJUIDataBag input, then fills the widgets through ShowItem. The
 * back button only forwards a message, so closing is left to whatever handles the panel's
 * messages. Destroy drops the widget references and destroys the two images before the base
 * teardown.
 */
namespace Cymevel.Mercenary2.UI.Show.Panel
{
    using Cymevel.Mercenary2.Data;
    using Cymevel.Mercenary2.Message;
    using Cymevel.Mercenary2.UI.Data;
    using Cymevel.Mercenary2.UI.Show.Widget;
    using Cymevel.Mercenary2.UI.Utils;
    using Cymevel.MercenarySoldier2.Protocols;
    using System;

    public class LJUIPanelPropsGain : LJUIPanel
    {
        private LJUIImage imgIcon;
        private LJUIImage imgIconSide;
        private LJUILabel labelFrom;
        private LJUILabel labelItemName;
        private LJUILabel labelItemNum;
        private LJUIButton btnClose;

        private LJUIDataBag dataBag;

        public LJUIPanelPropsGain(int id) : base(id)
        {
        }
        public override void IntialValues()
        {
            //------find---------------
            btnClose = FindWidget<LJUIButton>("LJUIButtonBack");
            btnClose.AddMsgHandler(OnCloseBtnClick);

            labelItemName = FindWidget<LJUILabel>("LJUILabelEquipName");
            labelItemNum = FindWidget<LJUILabel>("LJUILabelEquipNumber");
            labelFrom = FindWidget<LJUILabel>("LJUILabelHeroOtherGain");

            imgIcon = FindWidget<LJUIImage>("LJUIImageEquipIcon");
            imgIconSide = FindWidget<LJUIImage>("LJUIImageEquipSide");
        }
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            bool re = base.Show(arg);
            if (!re)
            {
                return false;
            }
            return true;
        }
        public override void Destroy()
        {
            btnClose = null;
            labelItemName = null;
            labelItemNum = null;
            labelFrom = null;

            if (imgIcon != null)
            {
                imgIcon.Destroy();
                imgIcon = null;
            }
            if (imgIconSide != null)
            {
                imgIconSide.Destroy();
                imgIconSide = null;
            }
            base.Destroy();
        }
        public override bool SetData(LJUIData data)
        {
            bool flag = base.SetData(data);
            if (flag && (data is LJUIDataBag))
            {
                // The argument only passes the type check. The item shown comes from the shared
                // LJUIDataBag.Instance and its curClickItem, which must already be set when
                // SetData runs.
                this.dataBag = LJUIDataBag.Instance;
                this.ShowItem();
                return true;
            }
            return false;
        }

        private void ShowItem()
        {
            // Name, icon, type and quality come from the item table entry for the clicked item's
            // key, and the count comes from the bag entry itself.
            LJDtPItemTab atribueitem = LJUIUtils.Instance.GetItemTab(dataBag.curClickItem.tab.Key);
       
            labelItemName.SetTextByKeyWord(atribueitem.Name, string.Empty, string.Empty);
            labelItemNum.SetText(dataBag.curClickItem.totalCount.ToString());
            // The source line shows the same keyword text for every item.
            labelFrom.SetTextByKeyWord("ItemPatchBelong", string.Empty, string.Empty);

            imgIcon.SetIcon(atribueitem.IconResId);
            // The border sprite is picked from the item's type and quality together.
            imgIconSide.SetSpriteByName(LJUIUtils.Instance.GetItemBIconByQuality((LJItemTypeEnum)atribueitem.Type, atribueitem.Quality));

        }
        private void OnCloseBtnClick(object obj)
        {
            // Nothing is hidden here. The panel only sends CloseBtnClickEvent.
            SendMessage(CloseBtnClickEvent);
        }

    }
}
