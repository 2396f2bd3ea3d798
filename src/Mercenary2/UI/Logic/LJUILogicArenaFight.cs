/*
 * Connects the arena fight panel to its logic. Once base setup succeeds, Initial registers a
 * handler on the panel. Every panel message then goes through OnPanelMsgHandler, which sorts it by
 * type into base lifecycle messages or string events.
 */
using Cymevel.Mercenary2.Battle;
using Cymevel.Mercenary2.UI.Show.Panel;
using LJMsgUIShow = Cymevel.Mercenary2.Message.LJMsgUIShow;
using LJUIDataGuide = Cymevel.Mercenary2.UI.Data.LJUIDataGuide;
using LJUIDataFight = Cymevel.Mercenary2.UI.Data.LJUIDataFight;
namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicArenaFight : LJUILogic
    {
        public LJUILogicArenaFight(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        /// <summary>
        /// The handler is added only when base initialisation returns true; on false the panel gets
        /// no handler and false is passed up to the caller.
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
        /// A message that is neither a PanelBaseMessage nor a string is ignored.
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
