namespace Cymevel.Mercenary2.Resource.Internal
{
    /// <summary>
    /// Kind of a resource packet (CPacket column Type).
    /// </summary>
    public enum ResPackTypeEnum : byte
    {
        Configs = 0
    }
}
