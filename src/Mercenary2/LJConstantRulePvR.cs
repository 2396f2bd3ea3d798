namespace Cymevel.Mercenary2
{
    /// <summary>
    /// Fixed rules shared by client and server.
    /// </summary>
    public static class LJConstantRulePvR
    {
        /// <summary>
        /// Download priority of the resource updates (LJResUpdateManager); the number is the
        /// priority column of the update list.
        /// </summary>
        public enum ResUpdatePriority
        {
            UI1 = 1,
        }
    }
}
