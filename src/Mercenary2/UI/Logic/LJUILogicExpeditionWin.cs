using Cymevel.Mercenary2.Logic.Battle;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// The expedition's win screen: going on closes it and takes the expedition battle back to
    /// choosing the next stage on the expedition map.
    /// </summary>
    public class LJUILogicExpeditionWin : LJUILogic
    {
        public LJUILogicExpeditionWin(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            if (!base.Initial())
            {
                return false;
            }
            Panel.AddMsgHandler(OnPanelMsgHandler);
            return true;
        }

        private void OnPanelMsgHandler(object obj)
        {
            if (obj as string == LJUIPanelExpeditionWin.GoNextBtnClick)
            {
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIExpeditionWin);
                LJExpeditionBattle battle = LJBattle.Instance as LJExpeditionBattle;
                if (battle != null)
                {
                    battle.BattleSelectFighter();
                }
            }
        }
    }
}
