namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// State of a game server in the server list (ServerData.state); the stand-in server sends
    /// the same values.
    /// </summary>
    public enum EServerState : byte
    {
        EServerState_Recommend = 1,
        EServerState_Busy = 2,
        EServerState_Full = 3,
        /// <summary>
        /// LJGlobal.SaveServerState 4 is read as "server under repair" by the login screens.
        /// </summary>
        EServerState_Maintenance = 4,
    }
}
