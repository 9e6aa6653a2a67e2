/*
 * Turns JSON files under the engine host's resources folder into animator controllers.
 * RegisterControllers walks the folder, builds a resource path from each file's relative location,
 * and registers whatever Read builds. Read maps each entry of the root object's states array to a
 * controller state with its events, using Str, Num and Bool to read fields leniently. AddClips
 * reuses Read so the same file can feed a legacy Animation's clip list instead.
 */
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The animation assets in their plainest data form (src/Resources/**/*.json with a "states" list):
    /// each becomes a RuntimeAnimatorController at its Resources path, and Host/Clouds.json gives the
    /// legacy clips of the cloud transition.
    /// </summary>
    public static class Animations
    {
        public static void RegisterControllers()
        {
            string root = EngineHost.ResourcesFolder;
            // If there is no resources folder, nothing is registered and no error is raised.
            if (!Directory.Exists(root)) return;
            foreach (string file in Directory.GetFiles(root, "*.json", SearchOption.AllDirectories))
            {
                // Uses forward slashes whatever the platform, so root/Characters/Boss/x.json gives
                // Characters/Boss/x.json before the extension is cut off.
                string path = Path.GetRelativePath(root, file).Replace('\\', '/');
                path = path.Substring(0, path.Length - ".json".Length);
                RuntimeAnimatorController controller = Read(file, path);
                // Read returns null for files whose root is not an object or has no states, so
                // other JSON files are skipped.
                if (controller != null) EngineHost.RegisterResource(path, controller);
            }
        }

        public static RuntimeAnimatorController Read(string file, string name)
        {
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                JsonElement states;
                if (doc.RootElement.ValueKind != JsonValueKind.Object || !doc.RootElement.TryGetProperty("states", out states)) return null;
                // The controller keeps only the last path segment, so Characters/Boss/x becomes x.
                RuntimeAnimatorController controller = new RuntimeAnimatorController(Path.GetFileName(name));
                foreach (JsonElement s in states.EnumerateArray())
                {
                    // A missing length gives 1 second, and loop is on only for a JSON true.
                    RuntimeAnimatorController.State state = controller.AddState(Str(s, "name"), Num(s, "length", 1f), Bool(s, "loop"));
                    state.condition = Str(s, "condition");
                    state.next = Str(s, "next");
                    JsonElement events;
                    if (!s.TryGetProperty("events", out events)) continue;
                    foreach (JsonElement e in events.EnumerateArray())
                    {
                        // The cast truncates the int field, so 2.9 becomes 2; missing fields leave
                        // time at 0 and the strings null.
                        state.events.Add(new RuntimeAnimatorController.Event
                        {
                            time = Num(e, "time", 0f), functionName = Str(e, "function"), stringParameter = Str(e, "string"),
                            intParameter = (int)Num(e, "int", 0f), floatParameter = Num(e, "float", 0f)
                        });
                    }
                }
                return controller;
            }
        }

        /// <summary>The clips of a legacy Animation, from a controller file's states.</summary>
        public static void AddClips(Animation animation, string resourcePath)
        {
            string file = Path.Combine(EngineHost.ResourcesFolder, resourcePath + ".json");
            if (animation == null || !File.Exists(file)) return;
            foreach (RuntimeAnimatorController.State state in Read(file, resourcePath).states)
            {
                AnimationClip clip = new AnimationClip { name = state.name, length = state.length, wrapMode = state.loop ? WrapMode.Loop : WrapMode.Once };
                clip.events.AddRange(state.events);
                animation.clips.Add(clip);
            }
            // Set after the clips are added so the Animation does not start a clip by itself.
            animation.playAutomatically = false;
        }

        public static void AddCloudClips(GameObject clouds)
        {
            AddClips(clouds.GetComponent<Animation>(), "Host/Clouds");
        }

        private static string Str(JsonElement e, string name)
        {
            JsonElement v;
            // Missing, non-string and empty values all come back as null.
            return e.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.String && v.GetString().Length > 0 ? v.GetString() : null;
        }

        private static float Num(JsonElement e, string name, float fallback)
        {
            JsonElement v;
            // A number written as a string, such as "1.5", yields the fallback.
            return e.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : fallback;
        }

        private static bool Bool(JsonElement e, string name)
        {
            JsonElement v;
            return e.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.True;
        }
    }
}
