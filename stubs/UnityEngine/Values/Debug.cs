// Stand-in for the Unity engine's Debug (UnityEngine); see README.
// Messages go to EngineHost.Output (the console by default) and to Application's log callback.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }

        public static void LogException(Exception exception)
        {
            // The message with the first frame that has a source line, as the console's first line shows it.
            string stack = exception.StackTrace ?? "";
            string frame = System.Array.Find(stack.Split('\n'), l => l.Contains(" in ")) ?? stack.Split('\n')[0];
            Emit(LogType.Exception, exception.GetType().Name + ": " + exception.Message + " " + frame.Trim(), stack);
        }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }

        static void Write(LogType type, object message)
        {
            Emit(type, message == null ? "Null" : message.ToString(), "");
        }

        static void Emit(LogType type, string text, string stackTrace)
        {
            string line = type == LogType.Log ? text : "[" + type + "] " + text;
            Action<string> output = EngineHost.Output;
            if (output != null) output(line);
            Application.CallLogCallback(text, stackTrace, type);
        }
    }
}
