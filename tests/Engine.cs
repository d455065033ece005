using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary> A fresh run of the program for each test: its own data folder and a new frame loop. </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string DataPath;

    protected EngineTest()
    {
        DataPath = Path.Combine(Path.GetTempPath(), "gs-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_SERVICES_DATA", DataPath);
        EngineLoop.RealTime = false;
        EngineLoop.reset();
    }

    /// <summary> Quits and starts the program again on the same data folder. </summary>
    protected static void restart()
    {
        EngineLoop.quit();
        EngineLoop.reset();
    }

    protected static GameObject start_services()
    {
        var go = new GameObject("GameServices");
        go.AddComponent<GameServicesStartup>();
        EngineLoop.run_frames(2);
        return go;
    }

    /// <summary> A TCP port on 127.0.0.1 that nothing listens on now. </summary>
    internal static int free_port()
    {
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public void Dispose()
    {
        EngineLoop.reset();
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
