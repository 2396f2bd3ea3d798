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
            Add<LJUIPanelMain, LJUILogicMain>(LJUIGlobal.IdUIMain, false);
            Add<LJUIPanelHud, LJUILogicMain>(LJUIGlobal.IdUIHud, false);
            Add<LJUIPanelAssist, LJUILogicAssist>(LJUIGlobal.IdUIAssist, false);
            Add<LJUIPanelHead, LJUILogicHead>(LJUIGlobal.IdUIMainHead, true);
            Add<LJUIPanelSetting, LJUILogicSetting>(LJUIGlobal.IdUIMainInfo, true);
            Add<LJUIPanelActive, LJUILogicActive>(LJUIGlobal.IdUIMainActive, true);
            Add<LJUIPanelGameSetting, LJUILogicGameSetting>(LJUIGlobal.IdUIGameSetting, true);
            Add<LJUIPanelLanguage, LJUILogicLanguage>(LJUIGlobal.IdUILanuageSetting, true);
            Add<LJUIPanelHelp, LJUILogicHelp>(LJUIGlobal.IdHelp, true);
            Add<LJUIPanelGameNotice, LJUILogicGameNotice>(LJUIGlobal.IdUIGameNotice, true);
            Add<LJUIPanelAchievementMain, LJUILogicAchievementMain>(LJUIGlobal.IdUIGoogleAchevementDialog, true);
            Add<LJUIPanelEvaluate, LJUILogicEvaluate>(LJUIGlobal.IdUIEvaluate, true);
            Add<LJUIPanelGuide, LJUILogicGuide>(LJUIGlobal.IdUIGuide, false);
            Add<LJUIPanelDialogEx, LJUILogicDialogEx>(LJUIGlobal.IdUIDialogEx, true);
            Add<LJUIPanelDialogTitle, LJUILogicDialogTitle>(LJUIGlobal.IdUIDialogTitle, true);
            Add<LJUIPanelNewMapHint, LJUILogicNewMapHint>(LJUIGlobal.IdUINewMapHint, false);

            // heroes

            // items

            // social

            // alliance

            // alliancebattle

            // arena

            // plunder

            // pve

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
