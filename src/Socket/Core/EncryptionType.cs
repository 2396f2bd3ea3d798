namespace Socket.Core
{
    /// <summary>
    /// The byte base means the value fits in one byte. Only No is defined.
    /// </summary>
    public enum EncryptionType : byte
    {
        /// <summary>
        /// 未加密
        /// </summary>
        No = 0x00,
    }
}
