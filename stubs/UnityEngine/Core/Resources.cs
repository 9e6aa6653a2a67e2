// Stand-in for the Unity engine's Resources, TextAsset and ScriptableObject (UnityEngine); see README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly string[] textExtensions = { ".txt", ".json", ".xml", ".bytes", ".csv" };
        internal static string folder = DefaultFolder();

        static string DefaultFolder() { return Path.Combine(AppContext.BaseDirectory, "Resources"); }

        internal static void Register(string path, Object asset)
        {
            assets[Norm(path)] = asset;
            if (asset != null && string.IsNullOrEmpty(asset.name)) asset.name = Path.GetFileName(Norm(path));
        }

        static string Norm(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        // Registered assets first, then text files from the folder; missing art of a known kind gets a blank placeholder.
        public static Object Load(string path, Type systemTypeInstance)
        {
            path = Norm(path);
            Object a;
            if (assets.TryGetValue(path, out a) && !Object.IsNull(a))
            {
                a = As(a, systemTypeInstance);
                if (a != null) return a;
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                TextAsset t = ReadText(path);
                if (t != null) return t;
            }
            // Unity's Resources.Load gives null for an asset it cannot find; here these kinds
            // still get a new blank object named after the last path segment.
            if (IsPlaceholderType(systemTypeInstance))
            {
                Object p = (Object)Activator.CreateInstance(systemTypeInstance, true);
                p.name = Path.GetFileName(path);
                return p;
            }
            return null;
        }

        // A prefab asked for by one of its component types gives that component of its root (as Unity does).
        static Object As(Object a, Type t)
        {
            if (t.IsInstanceOfType(a)) return a;
            GameObject go = a as GameObject;
            return go != null && typeof(Component).IsAssignableFrom(t) ? go.GetComponent(t) : null;
        }

        static bool IsPlaceholderType(Type t)
        {
            return t == typeof(Texture) || t == typeof(Texture2D) || t == typeof(Sprite) || t == typeof(Material)
                || t == typeof(AudioClip) || t == typeof(Font);
        }

        static TextAsset ReadText(string path)
        {
            if (string.IsNullOrEmpty(folder)) return null;
            foreach (string ext in textExtensions)
            {
                string file = Path.Combine(folder, path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file), Path.GetFileName(path));
            }
            return null;
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        // Everything registered at or below path, plus text files in that folder.
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            path = Norm(path);
            string prefix = path.Length == 0 ? "" : path + "/";
            List<Object> found = new List<Object>();
            List<string> keys = new List<string>(assets.Keys);
            keys.Sort(StringComparer.OrdinalIgnoreCase);
            foreach (string k in keys)
            {
                Object a = assets[k];
                if ((k.Equals(path, StringComparison.OrdinalIgnoreCase) || k.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    && !Object.IsNull(a) && As(a, systemTypeInstance) != null) found.Add(As(a, systemTypeInstance));
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && !string.IsNullOrEmpty(folder))
            {
                string dir = Path.Combine(folder, path);
                if (Directory.Exists(dir))
                {
                    string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
                    Array.Sort(files, StringComparer.Ordinal);
                    foreach (string f in files)
                        if (Array.IndexOf(textExtensions, Path.GetExtension(f).ToLowerInvariant()) >= 0)
                            found.Add(new TextAsset(File.ReadAllBytes(f), Path.GetFileNameWithoutExtension(f)));
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// Does nothing in this stub; Unity unloads the given asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            // Finished at once here, where Unity does the unloading over later frames.
            op.Complete();
            return op;
        }
    }

    public class TextAsset : Object
    {
        [Persist] byte[] data = new byte[0];

        public TextAsset() { }

        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }

        internal TextAsset(byte[] bytes, string name)
        {
            data = bytes;
            this.name = name;
        }

        public byte[] bytes { get { return data; } }

        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        public override string ToString() { return text; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        // Awake and OnEnable run on creation, as for a loaded asset.
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            CallHook(so, "Awake");
            CallHook(so, "OnEnable");
            return so;
        }

        static void CallHook(ScriptableObject so, string name)
        {
            for (Type t = so.GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
            {
                System.Reflection.MethodInfo m = t.GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try { m.Invoke(so, null); }
                catch (System.Reflection.TargetInvocationException e) { Engine.LogException(e.InnerException ?? e); }
                return;
            }
        }
    }
}
