// Stand-in for the Unity engine's camera, renderers, materials, textures, particles and audio (UnityEngine); see README.
// Nothing is drawn or played: these hold the state the game sets and reads. The camera maps screen and world
// with a plain orthographic projection (camera position and rotation, orthographicSize = half the screen height).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [Persist] public float orthographicSize = 5f;

        // The first enabled camera tagged "MainCamera"; if none is tagged, the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (any == null) any = c;
                }
                // Unity's Camera.main gives null when no enabled camera is tagged MainCamera; this
                // stub falls back to the first enabled camera instead.
                return any;
            }
        }

        float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float k = UnitsPerPixel;
            Vector3 local = new Vector3((p.x - Screen.width * 0.5f) * k, (p.y - Screen.height * 0.5f) * k, p.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float k = UnitsPerPixel;
            return new Vector3(local.x / k + Screen.width * 0.5f, local.y / k + Screen.height * 0.5f, local.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(p.x, p.y, 0f));
            return new Ray(origin, transform.forward);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
    }

    public class Renderer : Component
    {
        [Persist] bool enabledValue = true;
        [Persist] Material[] mats = new Material[0];
        [Persist] public string sortingLayerName = "Default";
        [Persist] public int sortingOrder;
        bool instanced;

        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }

        // Drawn when enabled on an active object (nothing culls here).
        public bool isVisible { get { return enabledValue && gameObject.activeInHierarchy; } }


        Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }

        // Like Unity, reading material gives this renderer its own copies.
        public Material material
        {
            get
            {
                if (mats.Length == 0) mats = new Material[] { new Material((Shader)null) };
                Instance();
                return mats[0];
            }
            set { sharedMaterial = value; instanced = true; }
        }

        public Material[] materials
        {
            get { Instance(); return mats; }
            set { mats = value ?? new Material[0]; instanced = true; }
        }

        void Instance()
        {
            if (instanced) return;
            instanced = true;
            for (int i = 0; i < mats.Length; i++)
                if (mats[i] != null) mats[i] = new Material(mats[i]);
        }
    }

    public class SpriteRenderer : Renderer
    {
        [Persist] public Sprite sprite;
        [Persist] public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        [Persist] public List<Vector3> positions = new List<Vector3>();

        /// <summary>
        /// An index past the end pads the list with zero points in this stub, whereas Unity needs
        /// positionCount set first and does not accept an index outside it.
        /// </summary>
        public void SetPosition(int index, Vector3 position)
        {
            while (positions.Count <= index) positions.Add(Vector3.zero);
            positions[index] = position;
        }
    }

    public class TextMesh : Component
    {
        [Persist] public string text = "";
        [Persist] public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader carrying that name here, unlike Unity, where Find gives null
        /// for a shader it does not know.
        /// </summary>
        public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
    }

    public class Material : Object
    {
        [Persist] public Shader shader;
        [Persist] public Color color = new Color(1f, 1f, 1f, 1f);
        [Persist] public Texture mainTexture;
        [Persist] public int renderQueue = 3000;
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name;
            foreach (KeyValuePair<string, Vector2> p in source.offsets) offsets[p.Key] = p.Value;
        }

        Material() { }

        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
    }

    public class Texture : Object
    {
        [Persist] int w = 2, h = 2;
        public virtual int width { get { return w; } set { w = value; } }
        public virtual int height { get { return h; } set { h = value; } }
    }

    // A blank texture (no pixels are kept).
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        Texture2D() { }
    }

    public class Sprite : Object
    {
        [Persist] public Texture2D texture;
    }

    public class Font : Object { }

    public class AudioClip : Object
    {
        [Persist] public float length;
    }

    public class AudioSource : Behaviour
    {
        [Persist] public AudioClip clip;
        [Persist] public float volume = 1f;
        [Persist] public bool loop;
        [Persist] public bool mute;
        [Persist] public bool playOnAwake = true;
        float startTime = -1f;

        public bool isPlaying
        {
            // A started source with no clip counts as playing until Stop in this stub, while Unity
            // does not play a source whose clip is null.
            get { return startTime >= 0f && (loop || clip == null || Time.time < startTime + clip.length); }
        }

        public void Play() { startTime = Time.time; }
        public void Stop() { startTime = -1f; }

        internal override void OnLiveChanged(bool live)
        {
            if (live && playOnAwake && clip != null) Play();
            if (!live) Stop();
        }
    }

    // Holds play state only; particles are not simulated. A non-looping system stops by itself after duration.
    public class ParticleSystem : Component
    {
        [Persist] public float duration = 5f;
        [Persist] public bool loop = true;
        [Persist] public bool playOnAwake = true;
        [Persist] public bool enableEmission = true;
        [Persist] public Color startColor = new Color(1f, 1f, 1f, 1f);
        float playStart = -1f;

        public float time
        {
            get { return playStart < 0f ? 0f : Time.time - playStart; }
            set { if (playStart >= 0f) playStart = Time.time - value; }
        }

        public bool isPlaying { get { return playStart >= 0f && (loop || Time.time - playStart < duration); } }

        public bool isStopped { get { return !isPlaying; } }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            if (!isPlaying) playStart = Time.time;
            if (withChildren) foreach (ParticleSystem p in Children()) p.Play(false);
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            playStart = -1f;
            if (withChildren) foreach (ParticleSystem p in Children()) p.Stop(false);
        }

        public void Clear() { }

        IEnumerable<ParticleSystem> Children()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
                if (p != this) yield return p;
        }

        internal override void OnLiveChanged(bool live)
        {
            if (live && playOnAwake) Play(false);
        }
    }
}
