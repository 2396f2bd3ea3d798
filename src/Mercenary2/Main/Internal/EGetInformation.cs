namespace Cymevel.Mercenary2.Main.Internal
{
    /// <summary>
    /// 获取登录状况
    /// </summary>
    public enum EGetInformation
    {
        /// <summary>
        /// 连接中
        /// </summary>
        Connecting,

        /// <summary>
        /// 连接错误
        /// </summary>
        Error,

        /// <summary>
        /// 连接成功
        /// </summary>
        Success
    }
}
