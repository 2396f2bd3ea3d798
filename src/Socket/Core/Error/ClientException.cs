using System;

namespace Socket.Core.Error
{
    /// <summary>
    /// Thrown by ServerCommand for a frame it refuses; the session then closes.
    /// </summary>
    public class ClientException : Exception
    {
        public ClientException(ClientExceptionType exceptionType, string message) : base(message)
        {
            ExceptionType = exceptionType;
        }

        public ClientExceptionType ExceptionType { get; private set; }
    }
}
