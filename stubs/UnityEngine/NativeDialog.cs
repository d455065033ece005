// Engine stand-in, stand-in-only API: the device's native dialog. The host answers each dialog
// through Answer; a dialog the host does not answer stays open (no button is pressed).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class NativeDialog
    {
        /// <summary> (title, message) to the button pressed: true positive, false negative, null none. </summary>
        public static Func<string, string, bool?> Answer;
        /// <summary> The messages of the dialogs shown. </summary>
        public static readonly List<string> Shown = new List<string>();

        public static void show(string title, string message, string positive, string negative, Action<bool> on_pressed)
        {
            Shown.Add(message);
            Console.WriteLine("[NativeDialog] " + title + ": " + message + " [" + positive + "] [" + negative + "]");
            bool? pressed = Answer == null ? null : Answer(title, message);
            if (pressed != null) { on_pressed(pressed.Value); }
        }
    }
}
