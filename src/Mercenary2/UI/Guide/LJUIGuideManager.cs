using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Logic.Guide;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Guide
{
    /// <summary>
    /// Knows which function opens at which player level (the function-open table), and receives
    /// the guide messages (MsgTarget.Guide): a finished guide joins the player's finished list,
    /// which is sent to the server, so a later login skips it.
    /// </summary>
    public class LJUIGuideManager : IMsgHandler
    {
        private static LJUIGuideManager instance = null;

        private LJDtFunctionOpenCfg functionOpenCfg = null;
        private bool inited = false;
        private List<int> finishedIds = new List<int>();
        /// <summary>
        /// Triggers that came while another guide ran (the new role's naming); they are tried
        /// again once it has ended.
        /// </summary>
        private List<LJMsgGuideTrigger> waiting = new List<LJMsgGuideTrigger>();

        public static LJUIGuideManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LJUIGuideManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Asks for the function-open table; the answer arrives through the data manager.
        /// </summary>
        public bool Initialize()
        {
            if (inited)
            {
                return true;
            }
            // Messages sent before the game is inited are dropped, so ask again later.
            if (!LJGame.Instance.inited)
            {
                return true;
            }
            inited = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgFunctionOpen, OnDataQueried, new LJData.QPAll()));
            return true;
        }

        private void OnDataQueried(LJData data)
        {
            LJDtFunctionOpenCfg cfg = data as LJDtFunctionOpenCfg;
            if (cfg != null)
            {
                functionOpenCfg = cfg;
            }

        }

        public void Update()
        {
            if (waiting.Count > 0 && !LJGuideEventManager.GetSingleton.IsInGuideState())
            {
                foreach (LJMsgGuideTrigger trigger in waiting)
                {
                    HandleMsg(this, trigger);
                }
                waiting.Clear();
            }
        }

        /// <summary>
        /// A trigger may start a guide of the guide-trigger table; a finished guide is recorded.
        /// </summary>
        public void HandleMsg(object sender, LJMsgArgs arg)
        {
            LJMsgGuideTrigger trigger = arg as LJMsgGuideTrigger;
            if (trigger != null)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, data => OnTrigger(trigger, data as LJDtPlayerMe), new LJDtPlayer.QPBase()));
                return;
            }
            LJMsgGuideFinish finish = arg as LJMsgGuideFinish;
            if (finish != null && finish.GuideId > 0)
            {
                finishedIds.Add(finish.GuideId);
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnPlayerMeQueried, new LJDtPlayer.QPBase()));
            }
        }

        /// <summary>
        /// The first start step of the table for this trigger (TriggerInfo the trigger type,
        /// ActiveInfo its parameter, or empty for any) that the player has not finished starts;
        /// while a guide runs, or the role has no name yet (the change-name guide comes first), the trigger waits.
        /// </summary>
        private void OnTrigger(LJMsgGuideTrigger trigger, LJDtPlayerMe me)
        {
            LJDtGuideTriggerCfg triggerCfg = LJUIUtils.Instance.GetGuideTriggerCfg();
            if (me == null || triggerCfg == null)
            {
                return;
            }
            if (LJGuideEventManager.GetSingleton.IsInGuideState() || string.IsNullOrEmpty(me.Name))
            {
                waiting.Add(trigger);
                return;
            }
            List<int> finished = LJStringConverter.StringToList<int>(me.GuideFinishList, '|');
            foreach (int key in triggerCfg.GetTabKeys())
            {
                LJDtGuideTriggerTab tab = triggerCfg.GetTab(key) as LJDtGuideTriggerTab;
                if (tab != null && tab.isStartId && tab.TriggerId == (int)trigger.TriggerType
                    && (string.IsNullOrEmpty(tab.ActiveInfo) || tab.ActiveInfo == trigger.Param)
                    && !finished.Contains(tab.Id) && !finishedIds.Contains(tab.Id))
                {
                    LJGuideEventManager.GetSingleton.StartGuide(tab.Id);
                    return;
                }
            }
        }

        /// <summary>
        /// The finished list is "id|id|..." (as LJUILogicLoginMain reads it at login).
        /// </summary>
        private void OnPlayerMeQueried(LJData data)
        {
            LJDtPlayerMe me = data as LJDtPlayerMe;
            if (me == null || finishedIds.Count == 0)
            {
                return;
            }
            List<int> list = LJStringConverter.StringToList<int>(me.GuideFinishList, '|');
            list.AddRange(finishedIds.FindAll(id => !list.Contains(id)));
            finishedIds.Clear();
            me.GuideFinishList = string.Join("|", list.ConvertAll(id => id.ToString()).ToArray());
            LJDtGuide.QPGuide query = new LJDtGuide.QPGuide(me.GuideFinishList);
            query.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtGuide, null, query));
        }

        /// <summary>
        /// Id of the function that opens at this level, 0 when none does.
        /// </summary>
        public int CheckFunctionIsOpen(int level)
        {
            if (functionOpenCfg == null)
            {
                Initialize();
                return 0;
            }
            foreach (int key in functionOpenCfg.GetTabKeys())
            {
                LJDtFunctionOpenTab tab = functionOpenCfg.GetTab(key) as LJDtFunctionOpenTab;
                if (tab != null && tab.OpenLevel == level)
                {
                    return tab.Id;
                }
            }
            return 0;
        }
    }
}
