// Stands in for the Unity engine part: the player loop; the host drives the engine through this class once a frame.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine.Internal
{
    /// <summary>
    /// The host's handle on the engine: settings it provides (data folder, resources folder, platform,
    /// language, screen), input it feeds, application events and the per-frame Tick.
    /// </summary>
    public static class PlayerLoop
    {
        static string persistentDataPath;
        static bool quitSent;

        /// <summary>Folder behind Application.persistentDataPath (default: ./PersistentData).</summary>
        public static string PersistentDataPath
        {
            get { return persistentDataPath ?? (persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData")); }
            set { persistentDataPath = Path.GetFullPath(value); }
        }
        /// <summary>The Assets/Resources folder Resources.Load reads (default: searched upward from the current directory).</summary>
        public static string ResourcesRoot { get { return Resources.Root; } set { Resources.root = value; } }
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;
        public static NetworkReachability InternetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage SystemLanguage { get; set; } = LanguageOf(CultureInfo.CurrentUICulture);
        public static int ScreenWidth { get; set; } = 1280;
        public static int ScreenHeight { get; set; } = 720;
        /// <summary>Whether scene lookups (GameObject.Find, Camera.main) that find nothing give blank placeholder objects.</summary>
        public static bool PlaceholderScenes { get { return Engine.placeholderScene; } set { Engine.placeholderScene = value; } }
        /// <summary>Set once Application.Quit was called; the host then stops and calls Quit().</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// One frame: advance Time, Start new behaviours, Update, resume coroutines,
        /// LateUpdate, OnPostRender (the cameras have drawn), OnGUI, end-of-frame coroutines,
        /// pending destroys, then a requested scene load.
        /// </summary>
        public static void Tick(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;

            Engine.RunStarts();
            Engine.Broadcast("Update", true);
            Engine.RunCoroutines(false);
            Engine.Broadcast("LateUpdate", true);
            Engine.Broadcast("OnPostRender", true);
            Engine.Broadcast("OnGUI", true);
            Engine.RunCoroutines(true);
            Engine.FlushDestroys();
            Application.ApplyPendingLevel();
            Input.EndFrame();
        }

        public static void KeyDown(KeyCode key) { Input.Press(key); }
        public static void KeyUp(KeyCode key) { Input.Release(key); }
        /// <summary>Sends OnApplicationQuit (once) and saves PlayerPrefs.</summary>
        public static void Quit()
        {
            if (quitSent) return;
            quitSent = true;
            Engine.Broadcast("OnApplicationQuit", false);
            PlayerPrefs.Save();
        }

        static SystemLanguage LanguageOf(CultureInfo culture)
        {
            foreach (SystemLanguage l in Enum.GetValues(typeof(SystemLanguage)))
                if (culture.EnglishName.StartsWith(l.ToString(), StringComparison.OrdinalIgnoreCase)) return l;
            return SystemLanguage.English;
        }
    }
}
