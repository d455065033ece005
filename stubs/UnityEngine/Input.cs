// Engine stand-in: Input. No device: the host gives the touches of the next frame (stand-in only);
// they last that one frame, as a tap does.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Ended = 3 }

    public struct Touch
    {
        /// <summary>Screen pixels from the bottom left corner.</summary>
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly List<Touch> s_touches = new List<Touch>();

        /// <summary>Axes of a device that is not there: always at rest.</summary>
        public static float GetAxis(string axisName) { return 0f; }
        public static Touch[] touches { get { return s_touches.ToArray(); } }

        /// <summary>Adds a touch at a screen position (from the bottom left) to the next frame (stand-in only).</summary>
        public static void touch(Vector2 position, TouchPhase phase)
        {
            s_touches.Add(new Touch { position = position, phase = phase });
        }

        internal static void end_frame() { s_touches.Clear(); }
    }
}
