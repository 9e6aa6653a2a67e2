// Stand-in for the Unity engine's Application (UnityEngine): level loading, paths, URL/quit, log callback; see README.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static int loadedLevelIndex = -1;
        internal static string loadedLevelNameValue = "";
        static LogCallback logCallback;
        static bool quitting;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static int loadedLevel { get { return loadedLevelIndex; } }
        public static string loadedLevelName { get { return loadedLevelNameValue; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; }

        public static string persistentDataPath
        {
            get
            {
                // Unity gives a fixed folder for each platform; here the folder is taken from the
                // GAME_DATA_PATH environment variable, or else ./data, is made absolute against
                // the working directory, and is created on every read.
                string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = "./data";
                p = Path.GetFullPath(p);
                Directory.CreateDirectory(p);
                return p;
            }
        }


        public static void LoadLevel(string name) { Engine.QueueLoad(Engine.SceneIndex(name), false); }
        public static void LoadLevel(int index) { Engine.QueueLoad(index, false); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.QueueLoad(Engine.SceneIndex(name), false); }
        public static AsyncOperation LoadLevelAsync(int index) { return Engine.QueueLoad(index, false); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.QueueLoad(Engine.SceneIndex(name), true); }
        public static AsyncOperation LoadLevelAdditiveAsync(int index) { return Engine.QueueLoad(index, true); }

        /// <summary>
        /// No browser is opened; the URL is only printed.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("[OpenURL] " + url); }

        // Sends OnApplicationQuit to every behaviour once; the host sees it through EngineHost.QuitRequested.
        public static void Quit()
        {
            Engine.Print("[Application.Quit]");
            if (quitting) return;
            quitting = true;
            Engine.SendToAll("OnApplicationQuit", null, false);
        }

        internal static bool QuitRequested { get { return quitting; } }

        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }

        // Debug reports every message here (the exceptions the engine catches go through Debug.LogException).
        internal static void CallLogCallback(string condition, string stackTrace, LogType type)
        {
            LogCallback cb = logCallback;
            if (cb == null) return;
            try { cb(condition, stackTrace, type); }
            catch (Exception e) { Engine.Print("Log callback failed: " + e.Message); }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool done;
        public float progress { get; internal set; }
        public bool isDone { get { return done; } }
        public bool allowSceneActivation { get; set; }

        public AsyncOperation() { allowSceneActivation = true; }

        internal void Complete() { done = true; progress = 1f; }
    }
}
