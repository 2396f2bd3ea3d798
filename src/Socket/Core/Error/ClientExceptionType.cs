namespace Socket.Core.Error
{
    // client exception type.  
    public enum ClientExceptionType
    {
        /// <summary>
        /// 消息头长度过长
        /// </summary>
        MessageLength = 0,

        /// <summary>
        /// UnknownError is 999, set apart from the specific codes that count up from 0.
        /// </summary>
        UnknownError = 999,
    }
}
