// Stands in for the Unity player: builds the start scene, runs the frame loop and turns lines on standard input into taps, typing and waits; prints the visible UI as text.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Internal;

namespace Player
{
    public static class Program
    {
        private const string StarterType = "Cymevel.Mercenary2.LJStarter, Assembly-CSharp";
        private const string GlobalType = "Cymevel.Mercenary2.LJGlobal, Assembly-CSharp";
        private const string CameraManagerType = "Cymevel.Mercenary2.CameraManager.LJCameraManager, Assembly-CSharp";
        private const string GameType = "Cymevel.Mercenary2.LJGame, Assembly-CSharp";

        private static readonly BlockingCollection<string> commands = new BlockingCollection<string>();

        public static int Main(string[] args)
        {
            PlayerLoop.PlaceholderScenes = true;
            // "--platform googleplay" (or gamecenter, ...): the login platform the build is made
            // for; the default is the account login.
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--platform")
                {
                    System.Reflection.FieldInfo platform = System.Type.GetType(GlobalType, true).GetField("PlatformType");
                    platform.SetValue(null, Enum.Parse(platform.FieldType, "GLP_" + args[i + 1], true));
                }
            }
            BuildStartScene();

            Thread reader = new Thread(ReadInput) { IsBackground = true };
            reader.Start();

            Stopwatch clock = Stopwatch.StartNew();
            double last = 0;
            double waitUntil = 0;
            while (!PlayerLoop.QuitRequested)
            {
                double frame = 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
                double now = clock.Elapsed.TotalSeconds;
                if (now - last < frame)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(Math.Max(0.0, frame - (now - last))));
                    continue;
                }
                PlayerLoop.Tick((float)(now - last));
                last = now;

                string line;
                if (now >= waitUntil && commands.TryTake(out line))
                {
                    double seconds;
                    if (!Run(line, out seconds))
                    {
                        break;
                    }
                    waitUntil = clock.Elapsed.TotalSeconds + seconds;
                }
            }
            PlayerLoop.Quit();
            return 0;
        }

        /// <summary>
        /// The start scene: "Starter" holding LJStarter with a child "Root", and "GameLogo".
        /// </summary>
        private static void BuildStartScene()
        {
            GameObject starter = new GameObject("Starter");
            GameObject root = new GameObject("Root");
            root.transform.parent = starter.transform;
            new GameObject("GameLogo");
            System.Type starterType = System.Type.GetType(StarterType, true);
            starter.AddComponent(starterType);
        }

        private static void ReadInput()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                commands.Add(line);
            }
            commands.Add("quit");
        }

        /// <summary>
        /// Runs one command; false ends the program. seconds is how long to play before the next.
        /// </summary>
        private static bool Run(string line, out double seconds)
        {
            seconds = 0;
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return true;
            }
            string[] parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            Console.WriteLine("> " + line);
            switch (parts[0])
            {
                case "quit":
                    return false;
                case "wait":
                    double.TryParse(parts.Length > 1 ? parts[1] : "1", System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds);
                    break;
                case "tap":
                    Tap(parts.Length > 1 ? line.Substring(4).Trim() : string.Empty);
                    break;
                case "type":
                    if (parts.Length < 2)
                    {
                        Console.WriteLine("usage: type NAME TEXT");
                        break;
                    }
                    TypeText(parts[1], parts.Length > 2 ? parts[2] : string.Empty);
                    break;
                case "back":
                    PlayerLoop.KeyDown(KeyCode.Escape);
                    PlayerLoop.Tick(0);
                    PlayerLoop.KeyUp(KeyCode.Escape);
                    break;
                case "screen":
                    Console.Write(Screen());
                    break;
                default:
                    Console.WriteLine("commands: tap NAME | type NAME TEXT | wait SECONDS | back | screen | quit");
                    break;
            }
            return true;
        }

        /// <summary>
        /// A UI object gets OnClick (NGUI's click); a scene object goes to the 3D click listeners.
        /// A name no active object has is, while the city is shown, the placeholder scene object of
        /// that name (a building of the placeholder city); elsewhere it is no object.
        /// </summary>
        private static void Tap(string name)
        {
            GameObject go = FindVisible(name);
            System.Type cameraManager = System.Type.GetType(CameraManagerType, false);
            object manager = cameraManager != null ? cameraManager.GetProperty("Instance").GetValue(null) : null;
            if (go == null && manager != null)
            {
                go = GameObject.Find(name);
                // A part made on demand inside a panel's placeholder (a prefab part it lacks, such as a
                // tab of a tab row) takes no tap itself: the tap lands on the object it was made under,
                // when that object listens for taps; any other made-up part is no object.
                if (go != null && UnderPanel(go) && go.transform.parent.gameObject.GetComponents<UIWidgetContainer>().Length > 0)
                {
                    go = go.transform.parent.gameObject;
                }
                else if (go != null && !UnderPanel(go) && CityShown() && (bool)cameraManager.GetMethod("ClickObject").Invoke(manager, new object[] { go }))
                {
                    return;
                }
                else if (go != null)
                {
                    UnityEngine.Object.Destroy(go);
                    go = null;
                }
            }
            if (go == null)
            {
                Console.WriteLine("no object " + name);
                return;
            }
            // A scene object with a collider (one it was given, not one a placeholder makes up when
            // looked up) is seen through the UI object last tapped that is still shown (a map drawn
            // by a camera): the tap lands there again, and a ray through the pointer hits the object.
            GameObject lastTapped = tapped.FindLast(t => t.activeInHierarchy);
            Collider[] colliders = go.GetComponents<Collider>();
            if (!UnderPanel(go) && colliders.Length > 0 && lastTapped != null)
            {
                Physics.Pointed = colliders[0];
                try
                {
                    lastTapped.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                    lastTapped.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                    lastTapped.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                }
                finally
                {
                    Physics.Pointed = null;
                }
                return;
            }
            // A scene object (under no UI panel) that the 3D click listeners take is theirs.
            if (!UnderPanel(go) && manager != null && (bool)cameraManager.GetMethod("ClickObject").Invoke(manager, new object[] { go }))
            {
                return;
            }
            if (go.GetComponent<UIWidgetContainer>() != null || go.GetComponent<UIEventListener>() != null)
            {
                tapped.Remove(go);
                tapped.Add(go);
                go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                return;
            }
            bool taken = manager != null && (bool)cameraManager.GetMethod("ClickObject").Invoke(manager, new object[] { go });
            if (!taken)
            {
                go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            }
        }

        private static readonly List<GameObject> tapped = new List<GameObject>();

        /// <summary>
        /// Whether the game's main state is the city's (a battle's scene has no buildings).
        /// </summary>
        private static bool CityShown()
        {
            object game = System.Type.GetType(GameType, true).GetProperty("Instance").GetValue(null);
            object main = game.GetType().GetMethod("GetMain").Invoke(game, null);
            object state = main != null ? main.GetType().GetMethod("GetRunState").Invoke(main, null) : null;
            return state != null && state.GetType().Name == "LJMSCity";
        }

        private static bool UnderPanel(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (t.gameObject.GetComponents<UIPanel>().Length > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An active object already in the scene, by name or path; a blank placeholder is not
        /// made up for a name that is not there (the widgets of blank panels are found).
        /// </summary>
        private static GameObject FindVisible(string name)
        {
            bool placeholders = PlayerLoop.PlaceholderScenes;
            PlayerLoop.PlaceholderScenes = false;
            try
            {
                return GameObject.Find(name);
            }
            finally
            {
                PlayerLoop.PlaceholderScenes = placeholders;
            }
        }

        private static void TypeText(string name, string text)
        {
            GameObject go = FindVisible(name);
            UIInput input = go != null ? go.GetComponent<UIInput>() : null;
            if (input == null)
            {
                Console.WriteLine("no input " + name);
                return;
            }
            input.value = text;
        }

        /// <summary>
        /// Each visible panel with its labels' text, buttons, inputs and toggles by name.
        /// </summary>
        private static string Screen()
        {
            StringBuilder text = new StringBuilder();
            GameObject uiRoot = GameObject.Find("UI Root");
            if (uiRoot == null)
            {
                return "(no UI)\n";
            }
            foreach (UIPanel panel in uiRoot.GetComponentsInChildren<UIPanel>())
            {
                if (!panel.gameObject.activeInHierarchy)
                {
                    continue;
                }
                text.AppendLine("[" + panel.name + "]");
                foreach (UILabel label in panel.GetComponentsInChildren<UILabel>())
                {
                    if (!string.IsNullOrEmpty(label.text))
                    {
                        text.AppendLine("  label " + label.name + ": " + label.text);
                    }
                }
                foreach (UIButton button in panel.GetComponentsInChildren<UIButton>())
                {
                    text.AppendLine("  button " + button.name);
                }
                foreach (UIInput input in panel.GetComponentsInChildren<UIInput>())
                {
                    text.AppendLine("  input " + input.name + ": " + input.value);
                }
                foreach (UIToggle toggle in panel.GetComponentsInChildren<UIToggle>())
                {
                    text.AppendLine("  toggle " + toggle.name + ": " + (toggle.value ? "on" : "off"));
                }
            }
            return text.ToString();
        }
    }
}
