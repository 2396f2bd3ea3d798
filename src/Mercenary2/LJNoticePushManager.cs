namespace Cymevel.Mercenary2
{
    /// <summary>
    /// Local notices (energy full, daily events) scheduled while the game is in the background.
    /// Nothing is scheduled on this host: the notices have no device to show on.
    /// </summary>
    public class LJNoticePushManager
    {
        private static LJNoticePushManager instance = null;

        public static LJNoticePushManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LJNoticePushManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// True until the city has been entered once after a login.
        /// </summary>
        public bool firstEnter = true;

        private bool paused = false;

        public void Init()
        {
        }

        public void Awake()
        {
        }

        public void OnApplicationPause(bool pause)
        {
            paused = pause;
        }

        /// <summary>
        /// Called when the city is entered.
        /// </summary>
        public void SetNoticeState()
        {
            firstEnter = false;
        }
    }
}
