using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Cymevel.Mercenary2;
using UnityEngine;
using UnityEngine.Internal;

namespace Game.Tests
{
    /// <summary>
    /// The one game of the test process (classes of the "Started game" collection), started as the
    /// player does: a "Starter" object with LJStarter, its child "Root", and "GameLogo". It runs
    /// over a copy of Assets/Resources whose game URL names a loopback port this helper holds
    /// without listening, so the game-info request is always refused and the game waits in
    /// LJMSGetInfomation, whatever server another program runs on the port of the real URL (the
    /// stand-in server answering there would take the game on to version check and login, which
    /// show panels and block input while the tests run). Saved data go to a fresh folder.
    /// </summary>
    internal static class StartedGame
    {
        private static System.Net.Sockets.Socket refusingPort;

        /// <summary>
        /// Starts the game unless one runs already, and plays until it has inited.
        /// </summary>
        public static void Start()
        {
            if (UnityEngine.Object.FindObjectOfType(typeof(LJStarter)) == null)
            {
                string work = Path.Combine(Path.GetTempPath(), "StartedGame-" + Guid.NewGuid().ToString("N"));
                string resources = Path.Combine(work, "Resources");
                CopyTree(FindResources(), resources);
                refusingPort = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                refusingPort.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                int port = ((IPEndPoint)refusingPort.LocalEndPoint).Port;
                string gameUrl = Path.Combine(resources, "GameUrl.txt");
                File.WriteAllText(gameUrl, Regex.Replace(File.ReadAllText(gameUrl), "127\\.0\\.0\\.1:\\d+", "127.0.0.1:" + port));
                PlayerLoop.ResourcesRoot = resources;
                PlayerLoop.PersistentDataPath = Path.Combine(work, "PersistentData");
                PlayerLoop.PlaceholderScenes = true;
                GameObject starter = new GameObject("Starter");
                new GameObject("Root").transform.parent = starter.transform;
                new GameObject("GameLogo");
                starter.AddComponent<LJStarter>();
            }
            Stopwatch clock = Stopwatch.StartNew();
            while (!LJGame.Instance.inited)
            {
                if (clock.Elapsed > TimeSpan.FromSeconds(10))
                {
                    throw new TimeoutException("game start");
                }
                PlayerLoop.Tick(1f / 30);
                Thread.Sleep(1);
            }
        }

        private static string FindResources()
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string resources = Path.Combine(dir.FullName, "Assets", "Resources");
                if (Directory.Exists(resources))
                {
                    return resources;
                }
            }
            throw new DirectoryNotFoundException("Assets/Resources above " + AppContext.BaseDirectory);
        }

        private static void CopyTree(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            }
            foreach (string dir in Directory.GetDirectories(from))
            {
                CopyTree(dir, Path.Combine(to, Path.GetFileName(dir)));
            }
        }
    }
}
