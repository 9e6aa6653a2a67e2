// Stand-in for the Prime31 Flurry analytics plug-in (Prime31.FlurryAnalytics); see README. Prints what it is sent.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public static class FlurryAnalytics
    {
        public static void startSession(string apiKey, bool enableCrashReporting)
        {
            // The API key is ignored and nothing leaves the process, whereas the plug-in opens a
            // real Flurry session with it.
            Debug.Log("[Flurry] session started (crash reporting " + enableCrashReporting + ")");
        }

        public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
        {
            Debug.Log("[Flurry] event " + eventName + Describe(parameters) + (isTimed ? " (timed)" : string.Empty));
        }

        public static void endTimedEvent(string eventName, Dictionary<string, string> parameters = null)
        {
            Debug.Log("[Flurry] end timed event " + eventName + Describe(parameters));
        }

        public static void onError(string errorId, string message, string errorClass)
        {
            Debug.Log("[Flurry] error " + errorId + " in " + errorClass + ": " + message);
        }

        private static string Describe(Dictionary<string, string> parameters)
        {
            if (parameters == null || parameters.Count == 0) return string.Empty;
            var parts = new List<string>();
            foreach (var pair in parameters) parts.Add(pair.Key + "=" + pair.Value);
            return " {" + string.Join(", ", parts.ToArray()) + "}";
        }
    }
}
