// Stand-in for the Unity engine's player (UnityEngine): the entry points the host drives; see README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Where Debug, OpenURL and engine messages print (default: the console).
        public static Action<string> Output = Console.WriteLine;

        // Scenes are numbered in the order they are registered (Application.loadedLevel).
        public static void RegisterScene(string name, Action build)
        {
            int i = Engine.SceneIndex(name);
            if (i >= 0) Engine.scenes[i] = new KeyValuePair<string, Action>(name, build);
            else Engine.scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        // A GameObject registered here becomes a prefab asset (never live itself; Instantiate makes live copies).
        public static void RegisterResource(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go != null) MakePrefab(go);
            Resources.Register(path, asset);
        }

        public static string ResourcesFolder
        {
            get { return Resources.folder; }
            set { Resources.folder = value; }
        }

        // Loads the named scene now (its objects get Awake/OnEnable); Start and Update wait for the first Step().
        public static void LoadFirstScene(string name)
        {
            int i = Engine.SceneIndex(name);
            if (i < 0) throw new ArgumentException("Scene not registered: " + name);
            Engine.LoadNow(i, false, false);
        }

        // One frame of 1/30 s simulated time.
        public static void Step() { Engine.Step(); }

        // Steps until the given simulated (unscaled) time has passed.
        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds - 1e-4f;
            while (Time.unscaledTime < end) Engine.Step();
        }

        public static List<GameObject> AllObjects() { return Engine.SceneObjects(); }

        // A GameObject outside every scene, usable as a prefab for Instantiate (its components get no lifecycle).
        public static GameObject CreatePrefab(string name)
        {
            GameObject go = new GameObject(name);
            go.prefabAsset = true;
            return go;
        }

        // True once the game called Application.Quit.
        public static bool QuitRequested { get { return Application.QuitRequested; } }

        static void MakePrefab(GameObject go)
        {
            if (go.prefabAsset) return;
            go.transform.DetachSilently();
            go.prefabAsset = true;
            Engine.Refresh(go);
        }
    }
}
