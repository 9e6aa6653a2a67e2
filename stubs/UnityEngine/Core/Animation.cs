// Stand-in for the Unity engine's Animator and legacy Animation (UnityEngine): state timing and animation events; see README.
// Nothing is posed or drawn. A RuntimeAnimatorController is plain data: a list of states (the first is the default), each
// with a length in seconds, a loop flag, animation events, and two optional plain rules:
//   condition: "Param" (a bool true or a trigger set) or "Param=value" (int/float equal) - the animator moves to the first
//              such state whose condition holds while the current state's own condition (if any) does not; a trigger used
//              this way is consumed;
//   next:      for a non-looping state, the state to move to when it has played to its end.
// SetTrigger(name) with a state of that name (case-insensitive) moves to that state at once. Play(name|hash) moves too;
// Play with a hash no state has restarts the current state. Becoming enabled/active starts again from the default state.
// Events are sent like SendMessage (DontRequireReceiver) to the animator's GameObject when the state plays past their
// time; the parameter is picked by the receiving method's parameter type (string, int, float or an Object).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public List<State> states = new List<State>();

        public sealed class State
        {
            public string name = "";
            public float length = 1f;
            public bool loop;
            public string condition;
            public string next;
            public List<Event> events = new List<Event>();
        }

        public sealed class Event
        {
            public float time;
            public string functionName = "";
            public string stringParameter;
            public int intParameter;
            public float floatParameter;
            public Object objectReferenceParameter;
        }

        public RuntimeAnimatorController() { }

        public RuntimeAnimatorController(string name) { this.name = name; }

        // Adds a state (the first added is the default state) and returns it for filling in events.
        public State AddState(string name, float length, bool loop)
        {
            State s = new State { name = name, length = length, loop = loop };
            states.Add(s);
            return s;
        }

        internal State Find(string name)
        {
            return states.Find(s => string.Equals(s.name, name, StringComparison.OrdinalIgnoreCase));
        }

        // Sends ev to the MonoBehaviours of go, choosing the argument by the method's parameter type.
        internal static void Fire(GameObject go, Event ev)
        {
            if (!Engine.IsLive(go) || string.IsNullOrEmpty(ev.functionName)) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                List<MethodInfo> ms = Messages.Find(mb.GetType(), ev.functionName);
                // A GameObject with no method of this name drops the event silently here, while
                // Unity logs an error that the animation event has no receiver.
                if (ms.Count == 0) continue;
                ParameterInfo[] ps = ms[0].GetParameters();
                object arg = null;
                if (ps.Length == 1)
                {
                    Type t = ps[0].ParameterType;
                    if (t == typeof(string)) arg = ev.stringParameter;
                    else if (t == typeof(int)) arg = ev.intParameter;
                    else if (t.IsEnum) arg = Enum.ToObject(t, ev.intParameter);
                    else if (t == typeof(float)) arg = ev.floatParameter;
                    else if (t.IsInstanceOfType(ev.objectReferenceParameter)) arg = ev.objectReferenceParameter;
                }
                Messages.Call(mb, ev.functionName, arg, ps.Length == 1);
            }
        }

        // Fires the events of a state played from t0 to t1 seconds (wrapping for looping states).
        internal static void FireBetween(GameObject go, List<Event> events, float length, bool loop, float t0, float t1, bool fromStart)
        {
            if (events == null || events.Count == 0 || t1 < t0) return;
            float cycle = loop && length > 0f ? length : float.MaxValue;
            float start = loop && length > 0f ? (float)Math.Floor(t0 / length) * length : 0f;
            for (float b = start; b <= t1; b += cycle)
            {
                foreach (Event e in events.ToArray())
                {
                    float at = b + e.time;
                    if ((at > t0 || (fromStart && at == t0)) && at <= t1) Fire(go, e);
                }
                if (cycle == float.MaxValue) break;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }

        public bool IsName(string name)
        {
            if (stateName == null) return false;
            return string.Equals(name, stateName, StringComparison.OrdinalIgnoreCase)
                || name.EndsWith("." + stateName, StringComparison.OrdinalIgnoreCase);
        }

    }

    public class Animator : Behaviour
    {
        [Persist] RuntimeAnimatorController controller;
        [Persist] float speedValue = 1f;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> numbers = new Dictionary<string, float>();
        readonly HashSet<string> triggers = new HashSet<string>();
        RuntimeAnimatorController.State current;
        float stateTime;
        bool fromStart;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set { controller = value; current = null; }
        }

        public float speed { get { return speedValue; } set { speedValue = value; } }

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char ch in name) { h ^= ch; h *= 16777619; }
                return (int)h;
            }
        }

        // ---- parameters ----
        public void SetTrigger(string name)
        {
            RuntimeAnimatorController.State s = controller == null ? null : controller.Find(name);
            if (s != null) { Enter(s); triggers.Remove(name); }
            else triggers.Add(name);
        }

        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void SetBool(string name, bool value) { bools[name] = value; }
        /// <summary>
        /// A name that was never set reads as false, or as true while a trigger of that name is
        /// pending; Unity instead warns that the parameter does not exist.
        /// </summary>
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) ? v : triggers.Contains(name); }
        public void SetInteger(string name, int value) { numbers[name] = value; }

        // ---- states ----
        public void Play(string stateName)
        {
            // A state name that no state has is ignored silently here, while Unity logs a warning
            // that the state could not be found.
            RuntimeAnimatorController.State s = controller == null ? null : controller.Find(stateName);
            if (s != null) Enter(s);
        }

        public void Play(int stateNameHash)
        {
            if (controller == null) return;
            RuntimeAnimatorController.State s = controller.states.Find(x => StringToHash(x.name) == stateNameHash
                || StringToHash("Base Layer." + x.name) == stateNameHash);
            Enter(s ?? current ?? Default());
        }


        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // The layer index is ignored because the controller here has only one list of states,
            // while Unity returns the state of the layer that was asked for.
            if (current == null && controller != null && enabledFlag && Engine.IsLive(gameObject)) Enter(Default());
            if (current == null) return new AnimatorStateInfo();
            return new AnimatorStateInfo
            {
                stateName = current.name,
                length = current.length,
                normalizedTime = current.length > 0f ? stateTime / current.length : 1f
            };
        }


        // Advances this animator by deltaTime seconds (scaled by speed).
        public void Update(float deltaTime)
        {
            if (controller == null || controller.states.Count == 0) return;
            if (current == null) Enter(Default());
            CheckConditions();
            float t0 = stateTime, t1 = stateTime + deltaTime * speedValue;
            RuntimeAnimatorController.State s = current;
            if (!s.loop && t1 > s.length) t1 = Math.Max(s.length, t0);
            stateTime = t1;
            RuntimeAnimatorController.FireBetween(gameObject, s.events, s.length, s.loop, t0, t1, fromStart);
            fromStart = false;
            if (current == s && !s.loop && stateTime >= s.length && !string.IsNullOrEmpty(s.next))
            {
                RuntimeAnimatorController.State n = controller.Find(s.next);
                if (n != null) Enter(n);
            }
        }

        RuntimeAnimatorController.State Default() { return controller.states.Count > 0 ? controller.states[0] : null; }

        void Enter(RuntimeAnimatorController.State s)
        {
            if (s == null) return;
            current = s;
            stateTime = 0f;
            fromStart = true;
        }

        bool Holds(string condition)
        {
            if (string.IsNullOrEmpty(condition)) return false;
            int eq = condition.IndexOf('=');
            if (eq < 0) return GetBool(condition);
            float want, have;
            return float.TryParse(condition.Substring(eq + 1), System.Globalization.NumberStyles.Float,
                       System.Globalization.CultureInfo.InvariantCulture, out want)
                   && numbers.TryGetValue(condition.Substring(0, eq), out have) && have == want;
        }

        void CheckConditions()
        {
            if (current != null && Holds(current.condition)) return;
            foreach (RuntimeAnimatorController.State s in controller.states)
            {
                if (s == current || !Holds(s.condition)) continue;
                triggers.Remove(s.condition);
                Enter(s);
                return;
            }
        }

        internal override void OnLiveChanged(bool live) { current = null; }

        internal static void UpdateAll(float dt)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    Animator a = c as Animator;
                    if (a != null && a.enabledFlag && !a.destroyed) Engine.Guard(() => a.Update(dt));
                }
            }
        }
    }

    public class AnimationClip : Object
    {
        [Persist] public float length = 1f;
        [Persist] public WrapMode wrapMode = WrapMode.Once;
        public List<RuntimeAnimatorController.Event> events = new List<RuntimeAnimatorController.Event>();
    }

    public class AnimationState
    {
        internal AnimationClip clipRef;
        internal bool fromStart;
        public string name { get; set; }
        public AnimationClip clip { get { return clipRef; } }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float speed { get; set; }
        public float weight { get; set; }
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clipRef == null ? 0f : clipRef.length; } }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        internal bool Loops { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong; } }
    }

    // Legacy Animation: clips by name; playing states advance each frame, fire their clip events and stop at the end
    // unless looping (WrapMode.ClampForever holds the last frame and keeps playing).
    public class Animation : Behaviour, IEnumerable
    {
        [Persist] public AnimationClip clip;
        [Persist] public bool playAutomatically = true;
        [Persist] public WrapMode wrapMode = WrapMode.Default;
        [Persist] public List<AnimationClip> clips = new List<AnimationClip>();
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        AnimationState State(string name)
        {
            AnimationState s;
            if (states.TryGetValue(name, out s)) return s;
            AnimationClip c = clips.Find(x => x != null && x.name == name);
            if (c == null && clip != null && clip.name == name) c = clip;
            if (c == null) return null;
            s = new AnimationState { name = name, clipRef = c, speed = 1f, weight = 1f, wrapMode = wrapMode == WrapMode.Default ? c.wrapMode : wrapMode };
            states[name] = s;
            return s;
        }

        public AnimationState this[string name] { get { return State(name); } }


        public bool isPlaying
        {
            get { foreach (AnimationState s in states.Values) if (s.enabled) return true; return false; }
        }

        public bool Play() { return clip != null && Play(clip.name); }

        public bool Play(string animation)
        {
            AnimationState target = State(animation);
            if (target == null) return false;
            foreach (AnimationState s in states.Values)
                if (s != target && s.layer == target.layer) { s.enabled = false; s.time = 0f; }
            if (!target.enabled) { target.enabled = true; target.time = 0f; target.fromStart = true; }
            return true;
        }


        public void Stop() { foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0f; } }

        public void Rewind() { foreach (AnimationState s in states.Values) { s.time = 0f; s.fromStart = true; } }


        public IEnumerator GetEnumerator()
        {
            foreach (AnimationClip c in clips) if (c != null) State(c.name);
            if (clip != null) State(clip.name);
            return new List<AnimationState>(states.Values).GetEnumerator();
        }

        void Advance(float dt)
        {
            foreach (AnimationState s in new List<AnimationState>(states.Values))
            {
                if (!s.enabled) continue;
                float len = s.length, t0 = s.time, t1 = s.time + dt * s.speed;
                bool loop = s.Loops;
                if (!loop && t1 > len) t1 = Math.Max(len, t0);
                s.time = t1;
                if (s.clipRef != null) RuntimeAnimatorController.FireBetween(gameObject, s.clipRef.events, len, loop, t0, t1, s.fromStart);
                s.fromStart = false;
                if (!loop && s.wrapMode != WrapMode.ClampForever && s.time >= len) { s.enabled = false; s.time = 0f; }
            }
        }

        internal override void OnLiveChanged(bool live)
        {
            if (live && playAutomatically && clip != null) Play(clip.name);
        }

        internal static void UpdateAll(float dt)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    Animation a = c as Animation;
                    if (a != null && a.enabledFlag && !a.destroyed) Engine.Guard(() => a.Advance(dt));
                }
            }
        }
    }
}
