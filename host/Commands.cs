/*
 * Parses one typed command line and replays it as simulated input: messages sent to a found object
 * for click and drag, or touch, mouse and key events for swipe, tap and key. Each input is
 * followed by EngineHost.Run(AfterInput), so the game's reactions play out before the next command
 * reads the screen. Run returns null on success and a usage or error text otherwise.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>The typed input: what the interface library's camera and the device would send.</summary>
    public static class Commands
    {
        private const float AfterInput = 0.2f;

        public const string Help = "click NAME | drag NAME TARGET | swipe left|right | tap | key back | wait SECONDS | show | quit";

        public static string Run(string line)
        {
            // Splits at the first space only, so "drag a b" gives the word drag and the argument
            // "a b"; command words are case-sensitive.
            string[] words = line.Split(new[] { ' ' }, 2);
            string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
            switch (words[0])
            {
                case "help": return Help;
                case "show": return Program.Screen();
                case "wait":
                    float seconds;
                    // Invariant culture makes "0.5" parse the same under every system locale.
                    if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "wait SECONDS";
                    EngineHost.Run(seconds);
                    return null;
                case "click": return Click(arg);
                case "drag":
                    string[] names = arg.Split(' ');
                    // Exactly two names are needed; a doubled space yields an empty third part and
                    // the usage text.
                    return names.Length == 2 ? Drag(names[0], names[1]) : "drag NAME TARGET";
                // Any argument other than left, including none, swipes right.
                case "swipe": return Swipe(arg == "left" ? -1f : 1f);
                case "tap": return Tap();
                case "key":
                    // The argument is ignored; every key command sends Escape.
                    Input.SimulateKeyDown(KeyCode.Escape);
                    EngineHost.Run(AfterInput);
                    return null;
                default: return "unknown command; " + Help;
            }
        }

        /// <summary>The active object with that name, or with that path's end (a/b/c); touch: one a touch reaches.</summary>
        public static GameObject Find(string name, bool touch = false)
        {
            // Returns the first match in AllObjects order; the path test lets a name like
            // panel/button pick out one of several objects that share the last name.
            return EngineHost.AllObjects().FirstOrDefault(go => go != null && go.activeInHierarchy
                && (go.name == name || Program.Path(go.transform).EndsWith("/" + name)) && (!touch || Touchable(go)));
        }

        /// <summary>As the interface library's raycast: an enabled collider, and its widget (where it has one) shown.</summary>
        private static bool Touchable(GameObject go)
        {
            // An object with no widget passes the second test because All is true on an empty set;
            // a widget counts as shown only above alpha 0.001.
            return (go.GetComponents<Collider>().Any(c => c.enabled) || go.GetComponents<Collider2D>().Any(c => c.enabled))
                && go.GetComponents<UIWidget>().All(w => w.enabled && w.alpha > 0.001f);
        }

        public static string Click(string name)
        {
            GameObject go = Find(name, true);
            if (go == null) return "no active object named " + name;
            go.SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            // A handler can destroy the object, and Unity's bool conversion of a destroyed object
            // is false, so the later messages are then skipped.
            if (go) go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            if (go) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            if (go) go.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
            EngineHost.Run(AfterInput);
            return null;
        }

        public static string Drag(string name, string target)
        {
            GameObject go = Find(name, true);
            // The drop target is looked up without the touch test.
            GameObject to = Find(target);
            if (go == null || to == null) return "no active object named " + (go == null ? name : target);
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
            Vector3 delta = to.transform.position - go.transform.position;
            go.SendMessage("OnDrag", new Vector2(delta.x, delta.y), SendMessageOptions.DontRequireReceiver);
            // Moves the object onto the target and steps one frame so the new position is in place
            // before drag end and drop.
            go.transform.position = to.transform.position;
            EngineHost.Step();
            go.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            to.SendMessage("OnDrop", go, SendMessageOptions.DontRequireReceiver);
            EngineHost.Run(AfterInput);
            return null;
        }

        /// <summary>A finger moving a little over a third of the screen across (4/11, past the swipe tutorial's 0.35) over a few frames.</summary>
        public static string Swipe(float direction)
        {
            Vector2 start = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
            // Four steps of width/11 cover 4/11 of the width; on a 1100-pixel screen a right swipe
            // goes from 550 to 950.
            Vector2 step = new Vector2(direction * UnityEngine.Screen.width / 11f, 0f);
            Input.SimulateTouch(start, TouchPhase.Began, 0);
            EngineHost.Step();
            for (int i = 1; i <= 4; i++)
            {
                Input.SimulateTouch(start + step * i, TouchPhase.Moved, 0);
                EngineHost.Step();
            }
            Input.SimulateTouch(start + step * 4, TouchPhase.Ended, 0);
            EngineHost.Run(AfterInput);
            return null;
        }

        public static string Tap()
        {
            // Presses both touch and mouse button 0 at the centre, with one stepped frame before
            // release so the press is seen.
            Vector2 at = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
            Input.SimulateTouch(at, TouchPhase.Began, 0);
            Input.SimulateMouse(0, true, at);
            EngineHost.Step();
            Input.SimulateTouch(at, TouchPhase.Ended, 0);
            Input.SimulateMouse(0, false, at);
            EngineHost.Run(AfterInput);
            return null;
        }
    }
}
