/*
 * Starts one test server in this process for every server test and points GAME_SERVICES_SERVER at
 * it. Then checks GCServerCall against a bare listener whose reply key does not match, and an
 * unknown action's error reaching a Dispatch caller. wait_for drives frames against a real-time
 * limit, because replies arrive over the network.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

/// <summary> The game server stand-in in this process on a free port, GAME_SERVICES_SERVER pointing at it. </summary>
public abstract class ServerTest : EngineTest
{
    private static int s_port;

    protected ServerTest()
    {
        // Static, so the server starts with the first test and later tests reuse its port.
        if (s_port == 0)
        {
            s_port = free_port();
            HttpServer.start(s_port);
        }
        // Set in each constructor, after the base constructor has prepared the run.
        Environment.SetEnvironmentVariable("GAME_SERVICES_SERVER", "http://127.0.0.1:" + s_port);
    }

    /// <summary> Runs frames, a few ms of real time each, until the condition holds (at most 15 s). </summary>
    protected static bool wait_for(Func<bool> condition)
    {
        var clock = Stopwatch.StartNew();
        while (!condition())
        {
            if (clock.Elapsed.TotalSeconds > 15) { return false; }
            EngineLoop.run_frame();
            // The short sleep gives the server real time to answer between frames.
            Thread.Sleep(2);
        }
        return true;
    }
}

public class ServerCallTests : ServerTest
{
    [Fact]
    public void a_reply_with_a_wrong_key_is_refused()
    {
        int port = free_port();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        // Answers a single request with a fixed reply and then does nothing more.
        listener.BeginGetContext((r) =>
        {
            var context = listener.EndGetContext(r);
            context.Response.OutputStream.Write(Encoding.UTF8.GetBytes("{\"data\":{\"packet_id\":\"1\"},\"key\":\"ab00000000000\"}"));
            context.Response.Close();
        }, null);

        Dictionary<string, object> result = null;
        var call = new GCServerCall("http://127.0.0.1:" + port + "/gcmetrics.php", null, new Dictionary<string, object> { { "action", "push_metrics" } });
        call.on_call_finished_event += (c, r) => result = r;
        call.connect();
        Assert.True(wait_for(() => result != null));
        listener.Stop();
        // The reply arrives but is refused: success is false and errorstr says why.
        Assert.False((bool)result["success"]);
        Assert.Equal("Keys failed to match.", result["errorstr"]);
    }

    [Fact]
    public void a_server_err_reaches_the_relay_as_code_and_as_err()
    {
        Dictionary<string, object> result = null;
        Dispatch.connect("gc://core.studio.example/core.php").send(new Dictionary<string, object> { { "action", "no_such_action" } }, (r) => result = r);
        Assert.True(wait_for(() => result != null));
        Assert.Equal(HttpServer.INVALID_ACTION, result["code"]);
        // The server's code is present both at the top level and inside "err".
        Assert.Equal(HttpServer.INVALID_ACTION, ((Dictionary<string, object>)result["err"])["code"]);
    }
}
