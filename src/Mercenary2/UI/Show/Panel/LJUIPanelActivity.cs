using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// The activity panel the city opens while the player has a level activity: its entry opens
    /// the level-up gift (187); closing is left to the logic.
    /// </summary>
    public class LJUIPanelActivity : LJUIPanel
    {

        private LJUIButton closeBtn;
        private LJUIButton levelUpBtn;

        public LJUIPanelActivity(int id)
            : base(id)
        {
        }

        public override void IntialValues()
        {
            closeBtn = FindWidget<LJUIButton>("LJUIButtonClose");
            closeBtn.AddMsgHandler(delegate(object obj) { SendMessage(CloseBtnClickEvent); });
            levelUpBtn = FindWidget<LJUIButton>("LJUIButtonLevelUp");
            levelUpBtn.AddMsgHandler(delegate(object obj) { LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIActivityLevelUp, true, false, false); });
        }

        public override void Destroy()
        {
            closeBtn = null;
            levelUpBtn = null;
            base.Destroy();
        }
    }
}
