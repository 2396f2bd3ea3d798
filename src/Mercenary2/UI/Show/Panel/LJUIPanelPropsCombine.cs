using Cymevel.Mercenary2.UI.Show.Widget;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// The props combine screen; closing (and going back to the select panel it came from) is left to the logic.
    /// </summary>
    public class LJUIPanelPropsCombine : LJUIPanel
    {

        public LJUIPanelPropsCombine(int id)
            : base(id)
        {
        }

        public override void IntialValues()
        {
            FindWidget<LJUIButton>("LJUIButtonClose").AddMsgHandler(delegate(object obj) { SendMessage(CloseBtnClickEvent); });
        }
    }
}
