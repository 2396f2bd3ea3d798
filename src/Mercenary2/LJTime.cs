using System;
using System.Diagnostics;

namespace Cymevel.Mercenary2
{
    /// <summary>
    /// Game clocks: RealTime counts seconds since Start, independent of the frame rate and time
    /// scale; ServerTime is the last time the server reported, moved on by the real time since.
    /// </summary>
    public static class LJTime
    {
        private static readonly Stopwatch watch = Stopwatch.StartNew();
        private static float lastUpdate;
        private static DateTime serverBase = DateTime.Now;
        private static float serverSetAt;

        /// <summary>
        /// Seconds since Start.
        /// </summary>
        public static float RealTime
        {
            get { return (float)watch.Elapsed.TotalSeconds; }
        }

        /// <summary>
        /// Real seconds between the last two Update calls.
        /// </summary>
        public static float RealDelta { get; private set; }

        public static DateTime ServerTime
        {
            get { return serverBase.AddSeconds(RealTime - serverSetAt); }
        }

        public static void Start()
        {
            DateTime server = ServerTime;
            watch.Restart();
            lastUpdate = 0f;
            RealDelta = 0f;
            serverBase = server;
            serverSetAt = 0f;
        }

        public static void Update()
        {
            float now = RealTime;
            RealDelta = now - lastUpdate;
            lastUpdate = now;
        }

        public static void SetServerTime(DateTime serverTime)
        {
            serverBase = serverTime;
            serverSetAt = RealTime;
        }
    }
}
