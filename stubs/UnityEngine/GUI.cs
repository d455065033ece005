// Engine stand-in: IMGUI. Nothing is drawn; each frame's controls are recorded (text and rect) so a
// host can print the screen, and a host can press a control by its text for the next OnGUI pass.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class GUI
    {
        internal static void begin_frame() { }
        internal static void end_frame() { }
    }
}
