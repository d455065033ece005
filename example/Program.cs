// The host: does the engine's part and no more. It builds the frame loop, puts the start component
// on one GameObject, runs frames for the seconds on its command line, taps the controls named after
// the seconds in turn (a player's taps), sends a pause and a resume, then quits. What the engine
// stand-in logs goes to the console, and the controls on screen each time they change.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 15f;
        Console.WriteLine("[host] data folder: " + Application.persistentDataPath);
        EngineLoop.on_frame_end += print_screen_if_changed;

        var services = new GameObject("GameServices");
        services.AddComponent<GameServicesStartup>();

        EngineLoop.run_seconds(seconds / 2f);
        for (int i = 1; i < args.Length; i++) { tap(args[i]); }
        Console.WriteLine("[host] pause");
        EngineLoop.pause(true);
        EngineLoop.run_frames(1);
        Console.WriteLine("[host] resume");
        EngineLoop.pause(false);
        EngineLoop.run_seconds(seconds / 2f);
        Console.WriteLine("[host] quit");
        EngineLoop.quit();
        return 0;
    }

    /// <summary> Waits up to 5 s for a control showing the text, then taps it. </summary>
    private static void tap(string text)
    {
        if (!EngineLoop.run_until(() => GUI.find(text) != null, 5f))
        {
            Console.WriteLine("[host] no control \"" + text + "\" on screen");
            return;
        }
        Console.WriteLine("[host] tap \"" + text + "\"");
        GUI.press(text);
        EngineLoop.run_frame();
    }

    private static string s_last_screen = "";

    /// <summary> Prints the controls, one a line (first line of the text), when their texts change. </summary>
    private static void print_screen_if_changed()
    {
        var key = new StringBuilder();
        var screen = new StringBuilder();
        foreach (var c in GUI.Controls)
        {
            key.Append(c.Kind).Append(c.Text).Append(c.Enabled).Append('\n');
            string text = (c.Text ?? "").Split('\n')[0];
            if (text.Length > 100) { text = text.Substring(0, 100) + "..."; }
            screen.AppendFormat(CultureInfo.InvariantCulture, "\n  {0} \"{1}\" at ({2:F0}, {3:F0}) {4:F0}x{5:F0}{6}", c.Kind, text, c.Rect.x, c.Rect.y, c.Rect.width, c.Rect.height, c.Enabled ? "" : " (disabled)");
        }
        if (key.ToString() == s_last_screen) { return; }
        s_last_screen = key.ToString();
        Console.WriteLine("[screen] frame " + EngineLoop.FrameCount + ", " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + " s:" + (screen.Length == 0 ? " nothing" : screen.ToString()));
    }
}
