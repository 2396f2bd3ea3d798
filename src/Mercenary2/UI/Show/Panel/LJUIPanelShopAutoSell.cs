using Cymevel.Mercenary2.UI.Show.Widget;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// The shop's auto-sell settings; closing is left to the logic.
    /// </summary>
    public class LJUIPanelShopAutoSell : LJUIPanel
    {

        public LJUIPanelShopAutoSell(int id)
            : base(id)
        {
        }

        public override void IntialValues()
        {
            FindWidget<LJUIButton>("LJUIButtonClose").AddMsgHandler(delegate(object obj) { SendMessage(CloseBtnClickEvent); });
        }
    }
}
