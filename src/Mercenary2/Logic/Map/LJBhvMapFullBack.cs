using System;

namespace Cymevel.Mercenary2.Logic.Map
{
    /// <summary>
    /// Whether the story map's UI covers the screen, and since when: the main panel hides its top
    /// bar a few seconds after the map comes up.
    /// </summary>
    public static class LJBhvMapFullBack
    {
        private static bool mapUIState = false;
        private static DateTime stateTime = DateTime.MinValue;

        public static bool GetMapUIState()
        {
            return mapUIState;
        }

        public static void SetMapUIState(bool state)
        {
            mapUIState = state;
            stateTime = LJTime.ServerTime;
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
