using System;

namespace Socket.Core
{
    /// <summary>
    /// Session is null when a connect attempt failed before any session existed.
    /// </summary>
    public class SessionArgs : EventArgs
    {
        public SessionArgs(ISession session)
        {
            Session = session;
        }

        public ISession Session { get; private set; }
    }
}
