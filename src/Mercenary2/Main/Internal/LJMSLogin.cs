using Cymevel.Mercenary2.Logic.Login;

namespace Cymevel.Mercenary2.Main.Internal
{
    /// <summary>
    /// Login state: runs the login screen (LJLogin) from Enter to Leave.
    /// </summary>
    public class LJMSLogin : LJMainState
    {
        protected LJLogin login;

        public LJMSLogin()
            : base()
        {
        }

        /** Override */
        public override void Enter()
        {
            login = new LJLogin();
            login.Load();
        }

        /** Override */
        public override void Update()
        {
            if (login != null)
            {
                login.Update();
            }
        }

        /** Override */
        public override void Leave()
        {
            if (login != null)
            {
                login.Unload();
                login = null;
            }
        }
    }
}
