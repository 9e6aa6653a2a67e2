using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The start: plays the engine's part. It starts the server stand-in (unless GAME_SERVER_URL points
    /// elsewhere), builds the scenes, runs the frames on a simulated clock and hands on typed input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Boot();
            Console.WriteLine("Type a command (help lists them).");
            string previous = Screen();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                if (line == "quit") break;
                string answer = Commands.Run(line);
                if (answer != null) Console.WriteLine(answer);
                string now = Screen();
                if (line != "show") PrintChanges(previous, now);
                previous = now;
                if (EngineHost.QuitRequested) break;
            }
            Shutdown();
            return 0;
        }

        /// <summary>Starts the server stand-in if needed, registers the scenes and runs the boot scene.</summary>
        public static void Boot()
        {
            // A device's number format: the data tables write decimals with a point.
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
            {
                string store = Environment.GetEnvironmentVariable("GAME_SERVER_DATA_PATH");
                Environment.SetEnvironmentVariable("GAME_SERVER_URL", GameServer.Server.Start(0, string.IsNullOrEmpty(store) ? "server.json" : store));
            }
            Scenes.RegisterAll();
            EngineHost.LoadFirstScene(Scenes.Boot);
            EngineHost.Run(0.1f);
        }

        public static void Shutdown()
        {
            PlayerPrefs.Save();
            GameServer.Server.Stop();
        }

        /// <summary>What the screen shows: the active objects, with the text of their labels.</summary>
        public static string Screen()
        {
            List<string> lines = new List<string> { "scene: " + Application.loadedLevelName };
            foreach (GameObject go in EngineHost.AllObjects())
            {
                if (go == null || !go.activeInHierarchy) continue;
                UILabel label = go.GetComponent<UILabel>();
                string line = Path(go.transform);
                if (label != null && label.enabled && !string.IsNullOrEmpty(label.text)) line += ": \"" + label.text.Replace("\n", "\\n") + "\"";
                // Where the boss stands: its lane (x) and how far ahead of the hero (y).
                if (go.GetComponent<BossController>() != null) line += string.Format(" at x {0:0.0}, {1:0.0} ahead", go.transform.localPosition.x, go.transform.localPosition.y);
                lines.Add(line);
            }
            return string.Join("\n", lines);
        }

        public static string Path(Transform t)
        {
            string path = t.name;
            for (Transform p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
            return path;
        }

        private static void PrintChanges(string before, string after)
        {
            HashSet<string> old = new HashSet<string>(before.Split('\n'));
            HashSet<string> now = new HashSet<string>(after.Split('\n'));
            foreach (string l in before.Split('\n').Where(l => !now.Contains(l))) Console.WriteLine("- " + l);
            foreach (string l in after.Split('\n').Where(l => !old.Contains(l))) Console.WriteLine("+ " + l);
        }
    }
}
