using System;

namespace Cymevel.Mercenary2.Behaviour
{
    /// <summary>
    /// Whether the full-screen map UI is up, and since when: the main panel hides its top bar a
    /// while after the map UI came up.
    /// </summary>
    public static class LJBhvMapFullBack
    {
        private static bool mapUIState = false;
        private static DateTime stateTime = DateTime.MinValue;

        public static void SetMapUIState(bool show)
        {
            mapUIState = show;
            stateTime = LJTime.ServerTime;
        }

        public static bool GetMapUIState()
        {
            return mapUIState;
        }

        public static DateTime GetStateTime()
        {
            return stateTime;
        }

        public static void SetStateTime(DateTime time)
        {
            stateTime = time;
        }
    }
}
