namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// Error texts of the login screens when the connection times out (E_S + id).
    /// </summary>
    public static class ServerErrInfo
    {
        /// <summary>
        /// The saved server is under repair (state 4).
        /// </summary>
        public const int SERVER_REPAIR = 137;
        public const int LOGIN_ERROR = 149;
    }
}
