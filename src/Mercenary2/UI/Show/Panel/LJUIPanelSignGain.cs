/*
 * Shows the award of the sign-in row picked last. It reads LJUIDataSign.Instance on each show
 * instead of taking data through SetData. The close button only sends CloseBtnClickEvent, so
 * hiding the popup is left to its logic.
 */
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// Sign-in reward popup (53), opened by LJUILogicSign once a sign-in is answered: the award
    /// of the day signed (LJUIDataSign.itemIndex) and a close button.
    /// </summary>
    public class LJUIPanelSignGain : LJUIPanel
    {
        public LJUIPanelSignGain(int id) : base(id)
        {
        }

        public override void IntialValues()
        {
            FindWidget<LJUIButton>("LJUIButtonClose").AddMsgHandler(obj => SendMessage(CloseBtnClickEvent));
        }

        public override void OnPanelShow()
        {
            LJUIDataSign sign = LJUIDataSign.Instance;
            // An index outside signList returns early, so the icon and label keep whatever they
            // showed before.
            if (sign.itemIndex < 0 || sign.itemIndex >= sign.signList.Count)
            {
                return;
            }
            SignItem item = sign.signList[sign.itemIndex];
            FindWidget<LJUIImage>("LJUIImageIcon").SetIcon(item.IconId);
            // An award with a zero-length name falls back to the money name for its AwardType, as
            // the sign panel's rows do.
            string name = item.AwardName.Length > 0 ? LJUIUtils.Instance.GetString(item.AwardName) : LJUIUtils.Instance.GetMoneyNameByType((LJDropDownEnum)item.AwardType);
            // An AwardNum of 100 gives "name x100".
            FindWidget<LJUILabel>("LJUILabelName").SetText(name + " x" + item.AwardNum);
        }
    }
}
