/*
 * Drives the alliance member ranking panel. On creation it asks for the player's own data and
 * stores the character id in the shared LJUIDataAllianceCharRank. On each show it hides the
 * alliance main and donation panels, chooses the starting tab and loads that tab's ranking. Tab
 * clicks reload the ranking chosen by the shared tabIndex, and every load ends by handing the
 * shared ranking data to the panel.
 */
using System;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Data.ProtectedData;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicAllianceCharRank : LJUILogic
    {

        public LJUILogicAllianceCharRank(byte id, LJUIPanel panel)
            : base(id, panel)
        {

        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);

                // The answer only sets charId; it does not reload or refresh the ranking.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));

                return true;
            }

            return false;
        }

        void OnDataQuery(LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                LJDtPlayerMe player = data as LJDtPlayerMe;
                LJUIDataAllianceCharRank.Instance.charId = player.CharId;
            }
        }

        void OnPanelMsgHandler(Object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)((int)obj));
            }
            else if (obj is String)
            {
                String message = (String)obj;
                ProcessPanelMessage(message);
            }
        }

        void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceMain);
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleDonateMain);

                    // Opening from the alliance battle selects tab 4, which OnTabClick maps to
                    // getWeakHonourRank. The flag is then cleared, so the next ordinary open
                    // starts at tab 0.
                    if(LJUIDataAllianceBattle.Instance.fromAllianceBattle)
                    {
                        LJUIDataAllianceCharRank.Instance.tabIndex = 4;
                        LJUIDataAllianceBattle.Instance.fromAllianceBattle = false;
                    }
                    else
                    {
                        LJUIDataAllianceCharRank.Instance.tabIndex = 0;
                    }

                    OnTabClick();
                    break;
                case LJUIDefine.PanelBaseMessage.PanelHide:
                    break;
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                    break;
                case LJUIDefine.PanelBaseMessage.PanelDestory:
                    break;
            }
        }

        void ProcessPanelMessage(String message)
        {
            switch (message)
            {
                case "OnTabClickEvent":
                    // The tab index is not changed here; OnTabClick reads whatever value the
                    // shared data currently holds.
                    OnTabClick();
                    break;
                case "CloseBtnClickEvent":
                    // Closing hides this panel by its own id.
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceCharRank);
                    break;

            }
        }

        void OnTabClick()
        {
            // Tabs 0 to 4 each load one ranking. Any other index falls back to the level ranking,
            // the same as tab 0.
            switch (LJUIDataAllianceCharRank.Instance.tabIndex)
            {
                case 0:
                    LJUIDataAllianceCharRank.Instance.getAllianceLevelRank();
                    break;
                case 1:
                    LJUIDataAllianceCharRank.Instance.getAllianceFightRank();
                    break;
                case 2:
                    LJUIDataAllianceCharRank.Instance.getAllianceDayConRank();
                    break;
                case 3:
                    LJUIDataAllianceCharRank.Instance.getAllianceWeakConRank();
                    break;
                case 4:
                    LJUIDataAllianceCharRank.Instance.getWeakHonourRank();
                    break;
                default:
                    LJUIDataAllianceCharRank.Instance.getAllianceLevelRank();
                    break;
            }

            // Passes the shared singleton itself, so the panel reads the same object the ranking
            // call above worked on.
            Panel.SetData(LJUIDataAllianceCharRank.Instance);
        }
    }
}
