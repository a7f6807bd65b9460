// Stand-in for the Unity engine: frame time, driven by the frame loop of the host.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double lastFrameReal;

        public static float time { get; private set; }

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float unscaledTime { get; private set; }

        public static float timeSinceLevelLoad
        {
            get { return time - levelLoadTime; }
        }

        internal static float levelLoadTime;

        public static int frameCount { get; private set; }

        /// <summary>
        /// This stub accepts any value, including negative ones, unlike Unity, which rejects a time
        /// scale outside 0 to 100 with an error.
        /// </summary>
        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float maximumDeltaTime { get; set; } = 1f / 3f;

        /// <summary>When above zero, each frame advances the time by 1/captureFramerate whatever the real time.</summary>
        public static int captureFramerate { get; set; }

        public static float realtimeSinceStartup
        {
            get { return (float)clock.Elapsed.TotalSeconds; }
        }

        /// <summary>Advances the clock by one frame.</summary>
        internal static void NextFrame()
        {
            double now = clock.Elapsed.TotalSeconds;
            float real = frameCount == 0 ? 0f : (float)(now - lastFrameReal);
            lastFrameReal = now;
            if (captureFramerate > 0)
            {
                real = 1f / captureFramerate;
            }
            if (real > maximumDeltaTime)
            {
                real = maximumDeltaTime;
            }
            frameCount++;
            unscaledDeltaTime = real;
            unscaledTime += real;
            deltaTime = real * timeScale;
            time += deltaTime;
        }
    }
}
