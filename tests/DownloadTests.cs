/*
 * Drives DownloadRequest against real sockets. A local Python HTTP server serves a file whose md5
 * is checked, and a closed port exercises the retries. run_until pumps engine frames with one real
 * millisecond of sleep each, until a condition holds or 20 real seconds pass. A stalled download
 * therefore ends the wait, and the assertions then report the stall.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

public class DownloadTests : EngineTest
{
    /// <summary> Frames until the condition holds, at about one frame per real millisecond. </summary>
    private static void run_until(Func<bool> condition)
    {
        var clock = Stopwatch.StartNew();
        while (!condition() && clock.Elapsed.TotalSeconds < 20) { EngineLoop.run_frame(); System.Threading.Thread.Sleep(1); }
    }

    [Fact]
    public void a_file_is_downloaded_with_its_md5_checked_from_the_local_server()
    {
        string folder = Path.Combine(DataPath, "served");
        Directory.CreateDirectory(folder);
        byte[] package = System.Text.Encoding.UTF8.GetBytes("{\"version\": 3}");
        File.WriteAllBytes(Path.Combine(folder, "package.json"), package);
        // Convert.ToHexString gives uppercase hex, which is why the reported hash is compared
        // ignoring case.
        string md5 = Convert.ToHexString(System.Security.Cryptography.MD5.HashData(package));
        // A port that is free now has no listener, and the server takes it next.
        int port = free_port();
        // The server is bound to loopback only, and its output is redirected so that its log stays
        // out of the test output.
        using (var server = Process.Start(new ProcessStartInfo("python3", $"-m http.server {port} --bind 127.0.0.1 --directory {folder}") { RedirectStandardError = true, RedirectStandardOutput = true }))
        {
            Environment.SetEnvironmentVariable("GAME_SERVICES_SERVER", "http://127.0.0.1:" + port);
            try
            {
                // The code's hosts are *.example; GAME_SERVICES_SERVER takes them to the local server.
                var good = new DownloadRequest("https://cdn.studio.example/package.json", md5);
                // The right file with a wrong hash, addressed to the server directly: the download
                // completes, but the hash check fails.
                var bad = new DownloadRequest("http://127.0.0.1:" + port + "/package.json", "0123456789abcdef0123456789abcdef");
                // An error status with its error page is a failure, not the data.
                var missing = new DownloadRequest("https://cdn.studio.example/missing.json");
                string actual_hash = null;
                bad.on_hash_failed_event += (request, hash) => actual_hash = hash;
                // Each listener sends its request once more from the callback.
                int successes = 0, failures = 0;
                // Each listener resends once, so reaching two successes and two failures shows
                // that a request can be sent again after it finishes.
                good.on_succeeded_event += (request) => { if (++successes == 1) { request.send(); } };
                bad.on_failed_event += (request) => { if (++failures == 1) { request.send(); } };
                // Waits until the server accepts TCP connections, since the process starts before
                // it begins listening.
                run_until(() => { try { new TcpClient("127.0.0.1", port).Dispose(); return true; } catch (SocketException) { return false; } });
                good.send();
                bad.send();
                missing.send();
                // A status past Ongoing counts as finished for the missing request.
                run_until(() => successes == 2 && failures == 2 && missing.Status > DownloadRequest.RequestStatus.Ongoing);

                Assert.Equal(new[] { 2, 2 }, new[] { successes, failures });
                Assert.Equal(DownloadRequest.RequestStatus.Failed, missing.Status);
                Assert.Equal(404, missing.ResponseCode);
                Assert.Equal(DownloadRequest.RequestStatus.Succeeded, good.Status);
                Assert.Equal("{\"version\": 3}", good.Text);
                Assert.Equal(1f, good.Progress);
                Assert.Equal(DownloadRequest.RequestStatus.Failed, bad.Status);
                Assert.Equal("Failed hash check", bad.ErrorMessage);
                Assert.Equal(md5, actual_hash, StringComparer.OrdinalIgnoreCase);
            }
            finally
            {
                // The reset and the kill run even when an assertion fails, so neither the override
                // nor the server outlives the test.
                Environment.SetEnvironmentVariable("GAME_SERVICES_SERVER", null);
                server.Kill();
            }
        }
    }

    [Fact]
    public void a_download_from_a_closed_port_retries_then_fails()
    {
        // free_port gives a port that nothing listens on, so every attempt fails to connect.
        var request = new DownloadRequest("http://127.0.0.1:" + free_port() + "/package.json", 1);
        // Progress 1 ends each attempt and may come twice (a request done mid-frame): count the attempts' web requests.
        var attempts = new HashSet<object>();
        var web_request = typeof(DownloadRequest).GetField("m_request", BindingFlags.Instance | BindingFlags.NonPublic);
        int failures = 0;
        request.on_progress_update_event += (progress) => { if (progress == 1f) { attempts.Add(web_request.GetValue(request)); } };
        // The test expects on_failed to fire once, only after the retries run out.
        request.on_failed_event += (r) => failures++;
        request.send();
        run_until(() => failures > 0);

        // num_retries 1 gives two retries (DownloadRequest.on_failure), 4 s and 8 s apart.
        Assert.Equal(3, attempts.Count);
        Assert.Equal(1, failures);
        // The two retry waits add up to 4 + 8 = 12 s of engine time.
        Assert.True(Time.time >= 12f);
        Assert.Equal(DownloadRequest.RequestStatus.Failed, request.Status);
        Assert.Equal("Cannot connect to destination host", request.ErrorMessage);
    }
}
