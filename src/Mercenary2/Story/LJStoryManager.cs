using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Story
{
    /// <summary>
    /// Receives the story messages (MsgTarget.Story): battle results and story triggers. It keeps
    /// the number of battles won since login, which story conditions read.
    /// </summary>
    public class LJStoryManager : IMsgHandler
    {
        private static LJStoryManager instance = null;

        private bool inited = false;
        private int battleSuccessCount = 0;

        public static LJStoryManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LJStoryManager();
                }
                return instance;
            }
        }

        public bool Initialize()
        {
            inited = true;
            return true;
        }

        public void Update()
        {
        }

        /// <summary>
        /// Forgets what belongs to the last account.
        /// </summary>
        public void Relogin()
        {
            battleSuccessCount = 0;
        }

        /// <summary>
        /// A null message only wakes the manager; it carries nothing.
        /// </summary>
        public void HandleMsg(object sender, LJMsgArgs arg)
        {
            if (!inited || arg == null)
            {
                return;
            }
            if (arg is LJMsgBattleSuccess)
            {
                battleSuccessCount++;
            }
        }
    }
}
