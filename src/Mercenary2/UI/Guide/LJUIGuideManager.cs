using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.UI.Guide
{
    /// <summary>
    /// Knows which function opens at which player level (the function-open table).
    /// </summary>
    public class LJUIGuideManager
    {
        private static LJUIGuideManager instance = null;

        private LJDtFunctionOpenCfg functionOpenCfg = null;
        private bool inited = false;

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
