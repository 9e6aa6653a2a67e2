// Stand-in for the Unity engine's Time (UnityEngine): a simulated clock advanced by the host's frames; see README.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameLength = 1f / 30f;
        static float scaledDelta, unscaledDelta, scaledTime, unscaledTimeValue, fixedTimeValue, smoothDelta;
        static int frames;
        static float scale = 1f;
        static float fixedStep = 0.02f;

        public static float deltaTime { get { return Engine.inFixed ? fixedStep : scaledDelta; } }
        public static float smoothDeltaTime { get { return smoothDelta; } }
        public static float unscaledDeltaTime { get { return unscaledDelta; } }
        public static float time { get { return Engine.inFixed ? fixedTimeValue : scaledTime; } }
        public static float unscaledTime { get { return unscaledTimeValue; } }
        /// <summary>
        /// Reads the simulated clock in this stub, not wall-clock time as in Unity, so it stands
        /// still within a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTimeValue; } }
        public static int frameCount { get { return frames; } }

        public static float fixedDeltaTime
        {
            get { return fixedStep; }
            set { fixedStep = Math.Max(0.0001f, value); }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }

        internal static void BeginFrame()
        {
            frames++;
            // Each frame lasts exactly FrameLength here; Unity measures the real frame time.
            unscaledDelta = FrameLength;
            scaledDelta = FrameLength * scale;
            smoothDelta = frames == 1 ? scaledDelta : smoothDelta + (scaledDelta - smoothDelta) * 0.2f;
            unscaledTimeValue += unscaledDelta;
            scaledTime += scaledDelta;
        }

        // True while another fixed step fits into the time simulated so far (advances fixedTime).
        internal static bool NextFixedStep()
        {
            float step = fixedStep;
            if (step <= 0f || fixedTimeValue + step > scaledTime + 1e-5f) return false;
            fixedTimeValue += step;
            return true;
        }
    }
}
