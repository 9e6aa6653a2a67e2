/*
 * Sends analytics events, timed events and errors to Flurry through the Prime31 plugin, adding a
 * timestamp and the current username to every logged event. Init starts the session, loads from
 * prefs the list of one-time event names already sent, and forwards logged exceptions as Flurry
 * errors. Events whose names start with a one-time prefix are sent only once: the full name is
 * added to that list and saved before sending, and later calls with the same name return early.
 * Static helpers turn numbers into range labels or zero-padded digit strings.
 */
using UnityEngine;
using RestAPI.Module;
using System.Collections.Generic;

using System.Linq;
using MiniJSON;

using System;

namespace Flurry
{
    public class FlurryController : GarnoviaMonoBehaviour
    {
        public const string PARAM_PREF_KEY = "FLURRY_SHOWN_PREFIX";
        public const string PARAM_MAP_CLICK_PLUS = "PARAM_MAP_CLICK_PLUS";
        const int TIME_RANGE = 1;
        const int DISTANCE_RANGE = 50;
        const bool DEFAULT_IS_TIMED = false;

        const string PARAM_API_KEY = "YOUR_FLURRY_API_KEY";
        const string PARAM_TIMESTAMP_EVENT = "Timestamp";
        const string PARAM_USERNAME_EVENT = "Username";

        [HideInInspector]
        public bool isLoaded;
        [HideInInspector]
        public float flurryTimer;
        /// <summary>
        /// Full names of one-time events already sent. Start creates the list and Load fills it, so
        /// Init must run after Start.
        /// </summary>
        [HideInInspector]
        public List<string> shownedPrefix;
        public static FlurryController instance;

        /// <summary>
        /// Event-name prefixes that mark an event as one-time.
        /// </summary>
        readonly List<string> prefixList = new List<string>(){
            "TUTORIAL_","CONVERSION_"
        };

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            shownedPrefix = new List<string>();
        }

        void OnDestroy()
        {
            instance = null;
        }

        public void Init(string apiKey)
        {
            Prime31.FlurryAnalytics.startSession(apiKey, true);
            flurryTimer = Time.time;
            Load();

            // Every log message passes through ExceptionHandler, which forwards only messages of
            // type Exception.
            Application.RegisterLogCallback(ExceptionHandler);
        }

        void ExceptionHandler(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Exception)
            {
                Prime31.FlurryAnalytics.onError(type.ToString(), condition, stackTrace);
            }
        }


        private void Load()
        {
            // Set before reading so that LogEvent does not call Load again, because a second Load
            // would append the stored names twice.
            isLoaded = true;
            string result = GarnoviaPrefs.GetString(PARAM_PREF_KEY, string.Empty);

            // When nothing is stored yet, the current list is saved and read back so that there is
            // JSON to parse.
            if (string.IsNullOrEmpty(result))
            {
                Save();
                result = GarnoviaPrefs.GetString(PARAM_PREF_KEY, string.Empty);
            }

            List<object> list = Json.Deserialize(result) as List<object>;

            for (int i = 0; i < list.Count; i++)
            {
                shownedPrefix.Add(list[i].ToString());
            }
        }

        private void Save()
        {
            GarnoviaPrefs.SetString(PARAM_PREF_KEY, Facebook.MiniJSON.Json.Serialize(shownedPrefix));
        }

        internal static string GetDistanceRange(int distance)
        {
            // Integer division picks a 50-wide bucket: 120 gives range 2 and "101 - 150", 50 gives
            // "51 - 100", and 0 gives "1 - 50".
            int range = distance / DISTANCE_RANGE;
            return (1 + DISTANCE_RANGE * range) + " - " + (DISTANCE_RANGE * (range + 1));
        }

        internal static string GetTimeRange(float time)
        {
            // With TIME_RANGE at 1, the bucket is just the whole seconds: 3.7 floors to 3 and
            // gives "3 - 4".
            int range = (int)Mathf.Floor(time) / TIME_RANGE;
            return (TIME_RANGE * range) + " - " + (TIME_RANGE * (range + 1));
        }

        public void LogError(string errorID, string errorDescription, string errorClass)
        {
            Prime31.FlurryAnalytics.onError(errorID, errorDescription, errorClass);
        }

        public void LogEvent(string eventName)
        {
            LogEvent(eventName, null, DEFAULT_IS_TIMED);
        }

        public void LogEvent(string eventName, bool isTimed)
        {
            LogEvent(eventName, null, isTimed);
        }

        public void LogEvent(string eventName, Dictionary<string, string> eventParameter)
        {
            LogEvent(eventName, eventParameter, DEFAULT_IS_TIMED);
        }

        public void LogEvent(string eventName, Dictionary<string, string> eventParameter, bool isTimed)
        {
            if (!isLoaded)
            {
                Load();
            }

            for (int a = 0; a < prefixList.Count; a++)
            {
                // Only the first matching prefix is checked. A name seen before ends the whole
                // call before anything is sent, and a new name is saved to prefs before sending.
                if (eventName.StartsWith(prefixList[a]))
                {
                    if (shownedPrefix.Contains(eventName))
                    {
                        return;
                    }
                    else{
                        shownedPrefix.Add(eventName);
                        Save();
                    }
                    break;
                }
            }

            var staticParameters = new Dictionary<string, string> {
            {PARAM_TIMESTAMP_EVENT, UNIXTimestamp.GetUNIXTimestampString(DateTime.UtcNow)},
            { PARAM_USERNAME_EVENT,RestAPI.Module.RestAPIController.instance.GetUsername()}, 
            };

            if (eventParameter == null)
            {
                eventParameter = staticParameters;
                Prime31.FlurryAnalytics.logEvent(eventName, eventParameter, isTimed);

            }
            else
            {
                // Union drops only identical pairs. A caller key of Timestamp or Username with a
                // different value leaves two pairs with that key, and ToDictionary throws.
                eventParameter = eventParameter.Union(staticParameters).ToDictionary(k => k.Key, v => v.Value);
                Prime31.FlurryAnalytics.logEvent(eventName, eventParameter, isTimed);
            }

            LogError("Event name: " + eventName + "\nParameter: " + Json.Serialize(eventParameter) + "\nisTimed: " + isTimed);
        }

        public void EndTimedEvent(string eventName)
        {
            EndTimedEvent(eventName, null);
        }
        public void EndTimedEvent(string eventName, Dictionary<string, string> eventParameter)
        {
            // A null parameter dictionary selects the plugin's one-argument endTimedEvent.
            if (eventParameter == null)
            {
                Prime31.FlurryAnalytics.endTimedEvent(eventName);

            }
            else
            {
                Prime31.FlurryAnalytics.endTimedEvent(eventName, eventParameter);
            }

            Log("End timed event name: " + eventName + "\nParameter: " + Json.Serialize(eventParameter) + "\n");
        }

        public static string GetNumberString(int number, int neededDegit)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // Takes the lowest neededDegit digits and inserts each at the front: 42 with 4 gives
            // "0042", and 12345 with 3 gives "345".
            for (int i = 0; i < neededDegit; i++)
            {
                sb.Insert(0, number % 10);
                number = number / 10;
            }

            return sb.ToString();
        }
    }
}
