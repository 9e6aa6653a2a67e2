// Stand-in for the Unity engine's Input and Touch (UnityEngine); see README.
// The host feeds keys, mouse and touches through the Simulate* calls; they take effect at the
// next frame start (BeginFrame, called by the frame loop), as a device's input would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        internal float sinceChange;

        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public float deltaTime { get; internal set; }
        public int tapCount { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        struct MouseEvent { public int button; public bool down; public Vector3 position; }
        struct TouchEvent { public Vector2 position; public TouchPhase phase; public int fingerId; }

        static readonly object _lock = new object();
        static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> _pendingKeys = new HashSet<KeyCode>();
        static readonly List<MouseEvent> _pendingMouse = new List<MouseEvent>();
        static readonly List<TouchEvent> _pendingTouches = new List<TouchEvent>();
        static readonly bool[] _mouseHeld = new bool[3], _mouseDown = new bool[3];
        static readonly List<Touch> _touches = new List<Touch>();
        static Vector3 _mousePosition, _mouseDelta;

        /// <summary>As on a device, the first touch also works the mouse (button 0 and position).</summary>
        public static bool simulateMouseWithTouches = true;

        // ---- host side ----

        /// <summary>The key is down in the next frame.</summary>
        public static void SimulateKeyDown(KeyCode key) { lock (_lock) _pendingKeys.Add(key); }

        /// <summary>Moves the pointer and presses (down) or releases button 0..2 at the next frame.</summary>
        public static void SimulateMouse(int button, bool down, Vector3 position)
        {
            lock (_lock) _pendingMouse.Add(new MouseEvent { button = button, down = down, position = position });
        }

        /// <summary>A touch event for a finger at the next frame (Began, Moved, Stationary, Ended, Canceled).</summary>
        public static void SimulateTouch(Vector2 position, TouchPhase phase, int fingerId)
        {
            lock (_lock) _pendingTouches.Add(new TouchEvent { position = position, phase = phase, fingerId = fingerId });
        }

        /// <summary>Called by the frame loop at the start of each frame: applies what the host fed in.</summary>
        internal static void BeginFrame()
        {
            lock (_lock)
            {
                _down.Clear();
                foreach (KeyCode k in _pendingKeys) _down.Add(k);
                _pendingKeys.Clear();

                List<MouseEvent> mouse = new List<MouseEvent>();
                UpdateTouches(mouse);
                mouse.AddRange(_pendingMouse);
                _pendingMouse.Clear();

                Array.Clear(_mouseDown, 0, 3);
                Vector3 before = _mousePosition;
                foreach (MouseEvent e in mouse)
                {
                    _mousePosition = e.position;
                    if (e.button < 0 || e.button > 2) continue;
                    if (e.down && !_mouseHeld[e.button]) { _mouseHeld[e.button] = true; _mouseDown[e.button] = true; }
                    else if (!e.down && _mouseHeld[e.button]) _mouseHeld[e.button] = false;
                }
                _mouseDelta = _mousePosition - before;
            }
        }

        static void UpdateTouches(List<MouseEvent> mouse)
        {
            float dt = Time.unscaledDeltaTime;
            _touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < _touches.Count; i++)
            {
                Touch t = _touches[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                t.sinceChange += dt;
                _touches[i] = t;
            }
            HashSet<int> changed = new HashSet<int>();
            foreach (TouchEvent e in _pendingTouches)
            {
                int i = _touches.FindIndex(x => x.fingerId == e.fingerId);
                Touch t;
                if (i < 0)
                {
                    t = new Touch { fingerId = e.fingerId, position = e.position, tapCount = 1, phase = TouchPhase.Began };
                    _touches.Add(t);
                    i = _touches.Count - 1;
                }
                else
                {
                    t = _touches[i];
                    t.deltaPosition += e.position - t.position;
                    t.position = e.position;
                    bool keepBegan = changed.Contains(e.fingerId) && t.phase == TouchPhase.Began
                        && (e.phase == TouchPhase.Moved || e.phase == TouchPhase.Stationary);
                    if (!keepBegan) t.phase = e.phase;
                    if (!changed.Contains(e.fingerId)) { t.deltaTime = t.sinceChange; t.sinceChange = 0f; }
                }
                changed.Add(e.fingerId);
                _touches[i] = t;
                if (simulateMouseWithTouches && _touches[0].fingerId == e.fingerId)
                {
                    bool down = e.phase != TouchPhase.Ended && e.phase != TouchPhase.Canceled;
                    mouse.Add(new MouseEvent { button = 0, down = down, position = new Vector3(e.position.x, e.position.y, 0f) });
                }
            }
            _pendingTouches.Clear();
        }

        // ---- game side ----

        public static bool GetKeyDown(KeyCode key) { lock (_lock) return _down.Contains(key); }

        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && _mouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && _mouseDown[button]; }

        public static Vector3 mousePosition { get { return _mousePosition; } }

        /// <summary>"Mouse X"/"Mouse Y": pointer movement this frame (0.1 per pixel); other axes rest at 0.</summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Mouse X") return _mouseDelta.x * 0.1f;
            if (axisName == "Mouse Y") return _mouseDelta.y * 0.1f;
            return 0f;
        }

        public static int touchCount { get { lock (_lock) return _touches.Count; } }

        public static Touch GetTouch(int index)
        {
            lock (_lock)
            {
                if (index < 0 || index >= _touches.Count) throw new ArgumentException("Index out of bounds.");
                return _touches[index];
            }
        }

        public static Touch[] touches { get { lock (_lock) return _touches.ToArray(); } }
    }
}
