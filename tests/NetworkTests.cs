/*
 * Tests network detection and network time: the connection coming up, a date confirmed over NTP
 * and saved, a reply split in two parts, overrides of the connected state and a projected date.
 * Each test starts from cleared static state, and tests with UDP traffic run the engine loop in
 * real time.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Reflection;
using UnityEngine;
using Xunit;

public class NetworkTests : EngineTest
{
    /// <summary> The network classes' state as a new process has it (earlier tests leave theirs set);
    /// the locks, coroutine keys and DNS answers are kept. </summary>
    internal static void new_process()
    {
        // Fields marked readonly or const are skipped, as are fields typed object and any
        // Dictionary; all others get their type's default, zero or false for value types and null
        // for the rest.
        foreach (var t in new[] { typeof(NetworkStateManager), typeof(Singleton<NetworkStateManager>), typeof(NetworkTime) })
        {
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.IsInitOnly || f.IsLiteral || f.FieldType == typeof(object) || f.FieldType.Name.StartsWith("Dictionary")) { continue; }
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            }
        }
    }

    /// <summary>
    /// Runs before each test; SweepstakesTests calls it too.
    /// </summary>
    public NetworkTests() { new_process(); }

    [Fact]
    public void the_connection_comes_up_and_a_date_from_the_ntp_responder_is_confirmed_and_saved()
    {
        EngineLoop.RealTime = true;
        var connected = new List<bool>();
        NtpResponder responder = null;
        // Port 123 taken: a game server stand-in of another run already answers there.
        try { responder = NtpResponder.start(IPAddress.Loopback); } catch (System.Net.Sockets.SocketException) { }
        // If the start threw, responder is null; using accepts null and then skips Dispose.
        using (responder)
        {
            start_services();
            NetworkStateManager.OnConnectedEvent += connected.Add;
            Assert.True(EngineLoop.run_until(() => NetworkTime.IsLoginDateSet, 15f), "no date confirmed");
        }
        Assert.True(NetworkStateManager.isConnected);
        DateTime confirmed = NetworkTime.LastConfirmedDate;
        // The confirmed date lies 5 s before to 1 s after now; after a restart, the saved value, a
        // DateTime.ToBinary number as text, lies 0 to 6 s after it.
        Assert.InRange((confirmed - DateTime.UtcNow).TotalSeconds, -5, 1);
        restart();
        DateTime saved = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("NetworkStateManager::LastNetworkDate")));
        Assert.InRange((saved - confirmed).TotalSeconds, 0, 6);
    }

    [Fact]
    public void a_reply_that_arrives_in_two_parts_is_read_whole()
    {
        EngineLoop.RealTime = true;
        // The responder answers on a free port while the relay holds NtpResponder.PORT, so every
        // request passes through the relay first.
        var server = new IPEndPoint(IPAddress.Loopback, free_port());
        using (var responder = NtpResponder.start(IPAddress.Loopback, server.Port))
        using (var relay = new UdpClient(new IPEndPoint(IPAddress.Loopback, NtpResponder.PORT)))
        {
            // Passes each request to the responder and sends its reply back as 20 bytes, then the rest.
            new Thread(() =>
            {
                var client = new IPEndPoint(IPAddress.Any, 0);
                // Disposing the relay at the end of the using block makes Receive throw, which
                // ends the loop through the empty catch.
                try
                {
                    while (true)
                    {
                        var from = new IPEndPoint(IPAddress.Any, 0);
                        byte[] packet = relay.Receive(ref from);
                        // A packet from anyone but the responder is a request: its sender is kept
                        // as the client and the packet forwarded.
                        if (!from.Equals(server)) { client = from; relay.Send(packet, packet.Length, server); continue; }
                        // A reply goes to the last client split at byte 20; a 48-byte reply leaves
                        // as 20 bytes, then 28.
                        relay.Send(packet[..20], 20, client);
                        relay.Send(packet[20..], packet.Length - 20, client);
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            start_services();
            Assert.True(EngineLoop.run_until(() => NetworkTime.IsLoginDateSet, 15f), "no date confirmed");
        }
    }

    [Fact]
    public void the_connected_state_honours_assignment_and_the_debug_override_and_listeners_unsubscribe()
    {
        EngineLoop.RealTime = true;
        var seen = new List<bool>();
        Action<bool> listener = seen.Add;
        NetworkStateManager.OnConnectedEvent += listener;
        // The first connection test (a UDP connect to a pool name) brings the connection up.
        Assert.True(EngineLoop.run_until(() => seen.Count == 1, 10f), "never connected");
        // Setting isConnected raises the event with false within 1.5 s; once unsubscribed, setting
        // it back to true adds nothing.
        NetworkStateManager.isConnected = false;
        EngineLoop.run_seconds(1.5f);
        Assert.Equal(new[] { true, false }, seen);

        NetworkStateManager.OnConnectedEvent -= listener;
        NetworkStateManager.isConnected = true;
        EngineLoop.run_seconds(1.5f);
        Assert.Equal(new[] { true, false }, seen);
        // The debug override decides isConnected at once, with no frames run; null hands it back
        // to the real state.
        NetworkStateManager.DebugConnectedState = false;
        Assert.False(NetworkStateManager.isConnected);
        NetworkStateManager.DebugConnectedState = null;
        Assert.True(NetworkStateManager.isConnected);
    }

    [Fact]
    public void a_set_projected_date_advances_with_time_and_an_empty_date_unsets_it()
    {
        var date = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);
        NetworkTime.ProjectedDate = date;
        // 90.5 s of loop time moves the date by 90 s, so only whole seconds are added; the default
        // DateTime unsets the login date.
        EngineLoop.run_seconds(90.5f);
        Assert.Equal(date.AddSeconds(90), NetworkTime.ProjectedDate);
        NetworkTime.ProjectedDate = new DateTime();
        Assert.False(NetworkTime.IsLoginDateSet);
    }
}
