/*
 * Links the arena fight result panel to its logic object. After a successful base Initial, the
 * logic subscribes OnPanelMsgHandler to the panel. That handler forwards lifecycle enum values and
 * string events to two separate processing methods.
 */
using Cymevel.Mercenary2.Battle;
using Cymevel.Mercenary2.UI.Show.Panel;
using LJMsgUIShow = Cymevel.Mercenary2.Message.LJMsgUIShow;
using LJUIDataGuide = Cymevel.Mercenary2.UI.Data.LJUIDataGuide;
using LJUIDataFight = Cymevel.Mercenary2.UI.Data.LJUIDataFight;
namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicArenaFightResult : LJUILogic
    {
        public LJUILogicArenaFightResult(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        /// <summary>
        /// Registration depends on base.Initial succeeding; otherwise nothing is subscribed and
        /// false is returned.
        /// </summary>
        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Type tests decide the route: PanelBaseMessage values go to the switch below, strings go
        /// to ProcessPanelMessage, and any other object is dropped.
        /// </summary>
        void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            }
            else if (obj is string)
            {
                string msg = (string)obj;
                ProcessPanelMessage(msg);
            }
        }

        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    break;
                case LJUIDefine.PanelBaseMessage.PanelHide:
                    break;
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                    break;
            }
        }

        private void ProcessPanelMessage(string message)
        {

        }
    }
}
