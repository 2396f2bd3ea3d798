namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// State of a server link; a new login data object starts DisConnected.
    /// </summary>
    public enum ConnectStateEnum : byte
    {
        DisConnected = 0,
        Connected = 1,
    }
}
