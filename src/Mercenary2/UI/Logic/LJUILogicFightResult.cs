using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// The buttons of the battle's pause, win and lose panels: quit ends the fight back to the
    /// city, again ends it back to the fight's screen, continue closes the pause and lets the
    /// battle run on.
    /// </summary>
    public class LJUILogicFightResult : LJUILogic
    {
        public LJUILogicFightResult(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                // the battle's clock stands while the pause panel is up
                if (Panel is LJUIPanelFightPause && (LJUIDefine.PanelBaseMessage)obj == LJUIDefine.PanelBaseMessage.PanelShow)
                {
                    Time.timeScale = 0f;
                }
                return;
            }
            switch (obj as string)
            {
                case LJUIPanelFightPause.ContinueBtnEvent:
                    Time.timeScale = 1f;
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIFightPause);
                    break;
                case LJUIPanelFightLose.QuitBtnEvent:
                    Time.timeScale = 1f;
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIFightPause);
                    LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.StayCity);
                    break;
                case LJUIPanelFightWin.AgainBtnEvent:
                    LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.FightAgain);
                    break;
            }
        }
    }
}
