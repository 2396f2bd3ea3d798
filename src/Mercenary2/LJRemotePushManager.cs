namespace Cymevel.Mercenary2
{
    /// <summary>
    /// Remote push registration. The device token is only registered on a phone, so on this host
    /// nothing is registered.
    /// </summary>
    public class LJRemotePushManager
    {
        private static LJRemotePushManager instance = null;

        public static LJRemotePushManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LJRemotePushManager();
                }
                return instance;
            }
        }

        public void Init()
        {
        }

        /// <summary>
        /// Registers the device token with the game server once the main panel has loaded.
        /// </summary>
        public void LoadFinishRegisterGameServer()
        {
        }

        /// <summary>
        /// Pushes come in the chosen language; called after the language changes.
        /// </summary>
        public void ChangePushLanaguage()
        {
        }
    }
}
