// The host: does the engine's part and no more. It builds the frame loop, puts the start component
// on one GameObject, runs frames for the seconds on its command line, sends a pause and a resume,
// then quits. What the engine stand-in logs goes to the console.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 3f;
        Console.WriteLine("[host] data folder: " + Application.persistentDataPath);

        var services = new GameObject("GameServices");
        services.AddComponent<GameServicesStartup>();

        EngineLoop.run_seconds(seconds / 2f);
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
}
