using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// The guide overlay (75): the step's text, and a tap that its logic hands on to the guided
    /// object.
    /// </summary>
    public class LJUIPanelGuide : LJUIPanel
    {
        public const string UIClickEvent = "UIClickEvent";

        private LJUILabel labelContent;
        private LJUIButton btnClick;

        public LJUIPanelGuide(int id) : base(id)
        {
        }

        public override void IntialValues()
        {
            labelContent = FindWidget<LJUILabel>("LJUILabelContent");
            btnClick = FindWidget<LJUIButton>("LJUIButtonClick");
            btnClick.AddMsgHandler(OnClick);
        }

        public override bool SetData(LJUIData data)
        {
            if (!base.SetData(data))
            {
                return false;
            }
            LJUIDataGuide guide = data as LJUIDataGuide;
            if (guide != null)
            {
                labelContent.SetText(guide.content);
            }
            return true;
        }

        private void OnClick(object obj)
        {
            SendMessage(UIClickEvent);
        }
    }
}
