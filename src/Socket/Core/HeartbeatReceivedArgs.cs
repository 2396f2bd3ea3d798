/*
 * Event arguments carrying only the session a heartbeat arrived on.
 */
using System;

namespace Socket.Core
{
    public class HeartbeatReceivedArgs : EventArgs
    {
        public HeartbeatReceivedArgs(ISession session)
        {
            Session = session;
        }

        public ISession Session { get; private set; }
    }
}
