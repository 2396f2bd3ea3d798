
/*
 * Static logging entry points that take a message and format arguments. Their bodies are empty, so
 * every call has no effect. LogUrl is a plain property that nothing here reads.
 */
namespace Cymevel.Mercenary2
{
    public static class LJLog
    {
        public static string LogUrl { get; set; }

        public static void LogException(string msg, params object[] objs)
        {
        }

        public static void LogError(string msg, params object[] objs)
        {
        }

        public static void LogPreferation(string msg, params object[] objs)
        {
        }

        public static void LogDevice(string msg, params object[] objs)
        {
        }

        public static void LogPerformance(string msg, params object[] objs)
        {
        }
    }
}
