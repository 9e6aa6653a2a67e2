// Stand-in for the Unity engine's Screen, SystemInfo and Handheld (UnityEngine); see README.
// Sizes and the device id come from settings (GAME_SCREEN_WIDTH/HEIGHT, GAME_DEVICE_ID).
using System;

namespace UnityEngine
{
    public static class Screen
    {
        static int Setting(string name, int fallback)
        {
            int v;
            return int.TryParse(Environment.GetEnvironmentVariable(name), out v) && v > 0 ? v : fallback;
        }

        public static int width { get { return Setting("GAME_SCREEN_WIDTH", 1280); } }
        public static int height { get { return Setting("GAME_SCREEN_HEIGHT", 720); } }
        public static int sleepTimeout { get { return _sleepTimeout; } set { _sleepTimeout = value; } }
        static int _sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
                return string.IsNullOrEmpty(id) ? "device-local-1" : id;
            }
        }
    }

    public static class Handheld
    {
        // No vibration motor here: nothing to do.
        public static void Vibrate() { }
    }
}
