using System;

namespace Socket.Core
{
    /// <summary>
    /// The ReceiveInfo is disposed after the handlers return; copy what is needed.
    /// </summary>
    public class ReceivedArgs : EventArgs
    {
        public ReceivedArgs(ISession session, IReceiveInfo receiveInfo)
        {
            Session = session;
            ReceiveInfo = receiveInfo;
        }

        public ISession Session { get; private set; }

        public IReceiveInfo ReceiveInfo { get; private set; }
    }
}
