/*
 * Closes a maze screen when its close button is pressed, by sending a UI hide message for this
 * logic's own ID through the game's message system instead of calling LJUIUtils.
 */
using Cymevel.Mercenary2.UI.Show.Panel;
using Message = Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// The logic of the maze's screens: their close button closes the screen.
    /// </summary>
    public class LJUILogicMaze : LJUILogic
    {
        public LJUILogicMaze(byte id, LJUIPanel panel)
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
            // Non-string messages become null here and never match the close event.
            string message = obj as string;
            if (message == LJUIPanel.CloseBtnClickEvent)
            {
                LJGame.Instance.SendMessage(this, Message.MsgTarget.UI, new Message.LJMsgUIHide(ID));
            }
        }
    }
}
