namespace Cymevel.Mercenary2.UI
{
    /// <summary>
    /// Panel depths shared by several screens.
    /// </summary>
    public static class LJDepth
    {
        /// <summary>
        /// Above the input overlay (212) and the resource update screen (213), so the reconnect
        /// panel takes taps while input is disabled.
        /// </summary>
        public const int UI_DEPTH_TOP = 214;
    }
}
