/*
 * Closes the recharge list when its close button is pressed, by sending a UI hide message.
 */
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// The pay list's logic: closes the panel.
    /// </summary>
    public class LJUILogicPanRecharge : LJUILogic
    {
        public LJUILogicPanRecharge(byte id, Show.Panel.LJUIPanel panel)
            : base(id, panel)
        { }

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
            if (obj is string && (string)obj == Show.Panel.LJUIPanel.CloseBtnClickEvent)
            {
                // The hide uses the fixed recharge id, not ID, so it always closes that panel.
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIPanRecharge));
            }
        }
    }
}
