namespace Socket.Core
{
    /// <summary>
    /// The byte base means the value fits in a one-byte flag.
    /// </summary>
    public enum CompressionType : byte
    {
        /// <summary>
        /// 无压缩
        /// </summary>
        No = 0x00,

        /// <summary>
        /// Gzip压缩
        /// </summary>
        Gzip = 0x01,
    }
}
