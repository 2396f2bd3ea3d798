using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.UI.Logic;
using Cymevel.Mercenary2.UI.Show.Panel;

namespace Cymevel.Mercenary2.UI.Show.PanelManager
{
    /// <summary>
    /// Panel id (LJUIGlobal) → panel class, logic class and prefab. A screen joins the game by
    /// its row here; the prefab is Resources "UI/" + panel class name, and the instance under the
    /// UI root carries the panel class name.
    /// </summary>
    public static class LJUIPanelRegistry
    {
        public class Entry
        {
            public int Id;
            public Type PanelType;
            /// <summary>
            /// LJUILogic itself for a panel that needs no logic of its own.
            /// </summary>
            public Type LogicType;
            /// <summary>
            /// False for the screens the back key must not close (base screens, resident panels).
            /// </summary>
            public bool BackCloses;

            public string Name
            {
                get { return PanelType.Name; }
            }

            public string PrefabPath
            {
                get { return "UI/" + PanelType.Name; }
            }
        }

        private static readonly Dictionary<int, Entry> entries = new Dictionary<int, Entry>();

        static LJUIPanelRegistry()
        {
            // start and login
            Add<LJUIPanelLoginMain, LJUILogicLoginMain>(LJUIGlobal.IdUILoginMain, false);
            Add<LJUIPanelLoginServer, LJUILogicServer>(LJUIGlobal.IdUILoginServer, true);
            Add<LJUIPanelLoginAccount, LJUILogicAccount>(LJUIGlobal.IdUILoginAccount, true);
            Add<LJUIPanelName, LJUILogicName>(LJUIGlobal.IdUIMainName, true);
            Add<LJUIPanelResUpdate, LJUILogicResUpdate>(LJUIGlobal.IdUIResUpdate, false);
            // resident panels
            Add<LJUIPanelDialog, LJUILogicDialog>(LJUIGlobal.IdUIDialog, true);
            Add<LJUIPanelTips, LJUILogic>(LJUIGlobal.IdUITips, false);
            Add<LJUIPanelTipsInfo, LJUILogicTipsInfo>(LJUIGlobal.IdUITipsInfo, true);
            Add<LJUIPanelLevelLoading, LJUILogicLevelLoading>(LJUIGlobal.IdUILevelLoading, false);
            Add<LJUIPanelConnect, LJUILogicConnect>(LJUIGlobal.IdConnect, false);
            // screens the UI data singletons name
            Add<LJUIPanelPlunderMap, LJUILogicPlunderMap>(LJUIGlobal.IdUIPlunderMap, true);
            Add<LJUIPanelPlunderMain, LJUILogicPlunderMain>(LJUIGlobal.IdUIPlunderMain, true);
            Add<LJUIPanelAllianceMain, LJUILogic>(LJUIGlobal.IdUIAllianceMain, true);
            // battle
            Add<LJUIPanelFightField, LJUILogic>(LJUIGlobal.IdUIFightField, false);

            // city
            Add<LJUIPanelDialogEx, LJUILogicDialogEx>(LJUIGlobal.IdUIDialogEx, true);

            // heroes

            // items

            // social
            Add<LJUIPanelMail, LJUILogicMail>(LJUIGlobal.IdUIMail, true);
            Add<LJUIPanelMailInfo, LJUILogicMailInfo>(LJUIGlobal.IdUIMailInfo, true);
            Add<LJUIPanelMailReward, LJUILogicMailReward>(LJUIGlobal.IdUIMailReward, true);
            Add<LJUIPanelChatMain, LJUILogicChatMain>(LJUIGlobal.IdUIChatMain, true);
            Add<LJUIPanelChatBlackList, LJUILogicChatBlackList>(LJUIGlobal.IdUIChatBlackList, true);
            Add<LJUIPanelSingleChat, LJUILogic>(LJUIGlobal.IdUISingleChat, true);
            Add<LJUIPanelTaskDaily, LJUILogic>(LJUIGlobal.IDUITaskDaily, true);
            Add<LJUIPanelTaskMain, LJUILogic>(LJUIGlobal.IDUITaskMain, true);
            Add<LJUIPanelSign, LJUILogicSign>(LJUIGlobal.IdUISign, true);
            Add<LJUIPanelSignGain, LJUILogicSignGain>(LJUIGlobal.IdUISignGain, true);

            // alliance

            // alliancebattle

            // arena

            // plunder
            Add<LJUIPanelCombiningPlunderChip, LJUILogicCombiningPlunderChip>(LJUIGlobal.IdUIExclusiveEquip, true);
            Add<LJUIPanelPlunderFightSelectHero, LJUILogicPlunderFightSelectHero>(LJUIGlobal.IdUIExclusiveRefresh, true);
            Add<LJUIPanelEngraveFight, LJUILogicEngraveFight>(LJUIGlobal.IdUIExclusiveFight, false);
            Add<LJUIPanelPlunderSucceed, LJUILogicPlunderSucceed>(LJUIGlobal.IdUIExclusiveFightSucceed, false);
            Add<LJUIPanelPlunderFail, LJUILogicPlunderFail>(LJUIGlobal.IdUIExclusiveFightFail, false);
            Add<LJUIPanelSnatchTakeNotes, LJUILogicSnatchTakeNotes>(LJUIGlobal.IdUIExclusiveSnatchTakeNotes, true);
            Add<LJUIPanelEngraveTip, LJUILogicEngraveTip>(LJUIGlobal.IdUIEngraveTips, true);
            Add<LJUIPanelPlunderRecord, LJUILogicPlunderRecord>(LJUIGlobal.IdUIPlunderRecord, true);
            Add<LJUIPanelPlunderFightSucceed, LJUILogicPlunderFightSucceed>(LJUIGlobal.IdUIPlunderFightSucceed, false);
            Add<LJUIPanelPlunderStatus, LJUILogicPlunderStatus>(LJUIGlobal.IdUIPlunderStatus, false);

            // pve
            Add<LJUIPanelFightMap, LJUILogicFightMap>(LJUIGlobal.IdUIFightMap, true);
            Add<LJUIPanelMissionInfo, LJUILogicMissionInfo>(LJUIGlobal.IdUIMissionInfo, true);
            Add<LJUIPanelFightSelect, LJUILogicFightSelect>(LJUIGlobal.IdUIFightSelect, true);
            Add<LJUIPanelFightPause, LJUILogicFightResult>(LJUIGlobal.IdUIFightPause, false);
            Add<LJUIPanelFightWin, LJUILogicFightResult>(LJUIGlobal.IdUIFightWin, false);
            Add<LJUIPanelFightLose, LJUILogicFightResult>(LJUIGlobal.IdUIFightLose, false);
            Add<LJUIPanelWipeOutOnce, LJUILogic>(LJUIGlobal.IdUIWipeOutOnce, true);
            Add<LJUIPanelWipeOutTenth, LJUILogic>(LJUIGlobal.IdUIWipeOutTenth, true);
            Add<LJUIPanelVirtualFight, LJUILogicVirtualFight>(LJUIGlobal.IdUIVirtualFight, false);

            // maze
        }

        private static void Add<TPanel, TLogic>(int id, bool backCloses)
            where TPanel : LJUIPanel
            where TLogic : LJUILogic
        {
            entries[id] = new Entry { Id = id, PanelType = typeof(TPanel), LogicType = typeof(TLogic), BackCloses = backCloses };
        }

        public static Entry Get(int id)
        {
            Entry entry;
            return entries.TryGetValue(id, out entry) ? entry : null;
        }

        /// <summary>
        /// -1 when no registered panel has that name.
        /// </summary>
        public static int GetIdByName(string name)
        {
            foreach (Entry entry in entries.Values)
            {
                if (entry.Name == name)
                {
                    return entry.Id;
                }
            }
            return -1;
        }
    }
}
