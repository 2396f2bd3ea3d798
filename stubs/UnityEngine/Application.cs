// Stands in for the Unity engine part: Application, Time, Screen, SystemInfo, QualitySettings, Debug and the platform enums.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.Internal;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor = 7, IPhonePlayer = 8, Android = 11
    }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static LogCallback logCallback;
        internal static string levelName = "";
        internal static int levelIndex;
        internal static string pendingLevel;
        internal static bool pendingAdditive;
        internal static AsyncOperation pendingOperation;
        internal static readonly Dictionary<string, int> levelIndices = new Dictionary<string, int>();

        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return PlayerLoop.Platform; } }
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(PlayerLoop.PersistentDataPath); return PlayerLoop.PersistentDataPath; }
        }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability { get { return PlayerLoop.InternetReachability; } }
        public static SystemLanguage systemLanguage { get { return PlayerLoop.SystemLanguage; } }
        public static bool isLoadingLevel { get { return pendingLevel != null; } }

        /// <summary>Loads a blank placeholder scene at the end of the frame: objects not kept with DontDestroyOnLoad go.</summary>
        public static void LoadLevel(string name) { RequestLevel(name, false); }
        public static void LoadLevelAdditive(string name) { RequestLevel(name, true); }
        static AsyncOperation RequestLevel(string name, bool additive)
        {
            pendingLevel = name ?? "";
            pendingAdditive = additive;
            pendingOperation = new AsyncOperation { done = false };
            return pendingOperation;
        }
        internal static void ApplyPendingLevel()
        {
            if (pendingLevel == null) return;
            string name = pendingLevel;
            bool additive = pendingAdditive;
            pendingLevel = null;
            if (!additive)
                foreach (GameObject go in Engine.objects.ToArray())
                    if (!go.destroyed && go.tr.parentTr == null && !go.keepOnLoad) go.DestroyNow();
            if (!levelIndices.TryGetValue(name, out int index))
                levelIndices[name] = index = levelIndices.Count + 1;
            if (!additive)
            {
                levelName = name;
                levelIndex = index;
            }
            pendingOperation.done = true;
            Debug.Log("[scene] " + (additive ? "added" : "loaded") + " placeholder scene '" + name + "'");
            Engine.Broadcast("OnLevelWasLoaded", false, index);
        }

        public static void Quit()
        {
            // Unlike Unity, which closes the player, this only logs and sets a flag on PlayerLoop.
            Debug.Log("[application] Quit");
            PlayerLoop.QuitRequested = true;
        }
        /// <summary>
        /// Nothing is opened here; Unity hands the URL to the system.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
    }

    public static class Time
    {
        /// <summary>
        /// The clock starts when this class is initialized, so realtimeSinceStartup counts from
        /// then, not from the start of the player as in Unity.
        /// </summary>
        static readonly Stopwatch clock = Stopwatch.StartNew();
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
    }

    public static class Screen
    {
        public static int width { get { return PlayerLoop.ScreenWidth; } }
        public static int height { get { return PlayerLoop.ScreenHeight; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "PC"; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
        /// <summary>A stable id for this machine and user.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
    }

    /// <summary>Prints to the console and hands every message to the registered log callback.</summary>
    public static class Debug
    {
        [ThreadStatic] static bool inCallback;

        public static void Log(object message) { Write(LogType.Log, message); }
        /// <summary>
        /// The context object is ignored here; Unity uses it to point at the object in the editor.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception exception)
        {
            Emit(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        static void Write(LogType type, object message)
        {
            Emit(type, message == null ? "Null" : message.ToString(), type == LogType.Log ? "" : new StackTrace(2, false).ToString());
        }
        static void Emit(LogType type, string text, string stack)
        {
            string prefix = type == LogType.Log ? "" : "[" + type + "] ";
            Console.WriteLine(prefix + text);
            if (type == LogType.Exception) Console.WriteLine(stack);
            Application.LogCallback cb = Application.logCallback;
            if (cb == null || inCallback) return;
            inCallback = true;
            try { cb(text, stack, type); }
            catch (Exception e) { Console.WriteLine("[Exception] in log callback: " + e); }
            finally { inCallback = false; }
        }
    }
}
