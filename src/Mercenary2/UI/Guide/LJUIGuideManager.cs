using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;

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
        }

        /// <summary>
        /// Triggers and fight ends drive guide steps of the guide-trigger table; only a finished
        /// guide is recorded here.
        /// </summary>
        public void HandleMsg(object sender, LJMsgArgs arg)
        {
            LJMsgGuideFinish finish = arg as LJMsgGuideFinish;
            if (finish != null && finish.GuideId > 0)
            {
                finishedIds.Add(finish.GuideId);
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnPlayerMeQueried, new LJDtPlayer.QPBase()));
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
