/*
 * Tests UserFeedback's mail sending end to end against a Python SMTP server that is started once,
 * on first use, and reached through the FEEDBACK_* A/B values. Each test starts the services,
 * points those values at the server, sends through the send helper, and then finds the stored mail
 * by its subject. Before every test, the assembly attribute clears the UserFeedback singleton, so
 * its file paths and counters start fresh. The tests check the returned error code, the headers,
 * the decoded body sections, the attachment names, and the sent and availability counters.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Xunit.Sdk;

[assembly: NewUserFeedback]

/// <summary>
/// Each test is a new run of the program for UserFeedback too: its instance keeps the data folder's paths
/// (ABVFilePath) and the failure count, so every test of the assembly (the in-game suite's runs included) starts with a new one.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly)]
public class NewUserFeedbackAttribute : BeforeAfterTestAttribute
{
    /// <summary>
    /// Sets the private static s_instance to null through reflection, passing a null target because
    /// the field is static; if the field were renamed, GetField would return null and this line
    /// would throw.
    /// </summary>
    public override void Before(MethodInfo test) { typeof(Singleton<UserFeedback>).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null); }
}

/// <summary> The feedback mail through the SMTP stand-in (stubs/Smtp), started once for these tests; test.sh sets SSL_CERT_FILE. </summary>
public class UserFeedbackTests : EngineTest
{
    /// <summary>
    /// Lazy, so the server process starts only on the first read of Value and is then shared by
    /// every test.
    /// </summary>
    private static readonly Lazy<(int port, string maildir)> s_smtp = new Lazy<(int, string)>(() =>
    {
        // A new temp folder for each run, so mails from earlier runs never match received().
        string maildir = Path.Combine(Path.GetTempPath(), "gs-mail-" + Guid.NewGuid().ToString("N"));
        string script = Path.Combine(AppContext.BaseDirectory, "../../../../stubs/Smtp/smtp_server.py");
        int port = free_port();
        // The user name and password match those set by point_feedback_at; stdout is redirected so
        // the ready line can be read.
        var server = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"{script} {maildir} {port} feedback secret") { RedirectStandardOutput = true });
        AppDomain.CurrentDomain.ProcessExit += (s, e) => server.Kill();
        // ReadLine blocks until the server prints its first line, so a server that failed to start
        // fails here, not in a later send.
        Assert.StartsWith("smtp: ready", server.StandardOutput.ReadLine());
        return (port, maildir);
    });

    /// <summary> The FEEDBACK_* A/B values as the override file of a QA build sets them. </summary>
    private static void point_feedback_at(int port)
    {
        ABVariables.FEEDBACK_SENDER_HOST.debug_set_value("127.0.0.1");
        ABVariables.FEEDBACK_SENDER_PORT.debug_set_value(port);
        ABVariables.FEEDBACK_SENDER_USER_NAME.debug_set_value("feedback");
        ABVariables.FEEDBACK_SENDER_PASSWORD.debug_set_value("secret");
        ABVariables.FEEDBACK_SENDER_EMAIL.debug_set_value("feedback@studio.example");
        ABVariables.FEEDBACK_RECIPIENT_EMAIL.debug_set_value("qa@studio.example");
    }

    /// <summary> Sends a feedback and runs frames until on_send_complete_event, then past the mail's disposal. </summary>
    private static UserFeedback.ErrorCodes? send(string sender, string subject, params string[] files)
    {
        UserFeedback.ErrorCodes? result = null;
        // Only the error code is kept; the text is ignored.
        Action<UserFeedback.ErrorCodes, string> listener = (code, text) => result = code;
        UserFeedback.on_send_complete_event += listener;
        UserFeedback.Instance.send_feedback(sender, subject, "The game froze <here>", "Level: 3", files);
        var clock = Stopwatch.StartNew();
        // Runs frames until the event fires, for at most 20 seconds; if it never fires, null is
        // returned and the caller's assertion fails.
        while (result == null && clock.Elapsed.TotalSeconds < 20) { EngineLoop.run_frame(); System.Threading.Thread.Sleep(1); }
        // Three more seconds of frames let the cleanup after the send finish before tests check
        // files and counters.
        EngineLoop.run_seconds(3);
        // The event is static, so without this each test's listener would stay attached.
        UserFeedback.on_send_complete_event -= listener;
        return result;
    }

    /// <summary> The received mail whose subject ends with the text. </summary>
    private static string received(string subject)
    {
        // Reads every file in the maildir's "new" folder; SingleOrDefault gives null when none
        // match and throws when two do, so each test needs a distinct subject.
        return Directory.GetFiles(Path.Combine(s_smtp.Value.maildir, "new")).Select(File.ReadAllText).SingleOrDefault(m => m.Contains("|| " + subject + "\n"));
    }

    [Fact]
    public void a_feedback_arrives_at_the_local_smtp_server_with_its_sections_and_attachments()
    {
        start_services();
        point_feedback_at(s_smtp.Value.port);
        Directory.CreateDirectory(DownloadManager.Instance.CacheDirectory);
        // Manifest with manifest_file_version 7, which the body must report and the mail must
        // attach.
        File.WriteAllText(Path.Combine(DownloadManager.Instance.CacheDirectory, "manifest.json"), "{\"base_info\": {\"dlc_system_version\": 1, \"manifest_file_version\": 7}, \"bundles_info\": [{\"bundle_id\": \"levels\", \"major_bundle_versions\": " +
            "{\"2\": {\"size_in_bytes\": 9, \"md5\": \"0123456789abcdef0123456789abcdef\", \"min_app_version\": \"1.0\", \"chunk_info\": [{\"size_in_bytes\": 9, \"md5\": \"0123456789abcdef0123456789abcdef\"}]}}}]}");
        string extra = Path.Combine(DataPath, "save.txt");
        File.WriteAllText(extra, "level 3");

        // The sender is padded with spaces, yet the body expects it trimmed.
        Assert.Equal(UserFeedback.ErrorCodes.Valid, send(" player@mail.example ", "Crash on level 3", extra));
        string mail = received("Crash on level 3");

        Assert.Contains("Subject: " + AppInfo.Instance.ProductNameSuffix + AppInfo.Instance.ProductName + "::PLAYER || Crash on level 3", mail);
        Assert.Contains("X-RcptTo: qa@studio.example", mail);
        // Decodes quoted-printable: it drops soft breaks "=\n" and turns "=XX" into its character,
        // so "=3D" (0x3D = 61) becomes '='.
        string body = Regex.Replace(mail.Replace("=\n", ""), "=([0-9A-F]{2})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
        Assert.Contains("Email: player@mail.example", body);
        // The user message's angle brackets arrive HTML-escaped.
        Assert.Contains("<b>User Message:</b><br/>The game froze &lt;here&gt;", body);
        foreach (string section in new[] { "<b>Device Info:</b>", "<b>CyleBex Modules:</b>", "Current Manifest Version: 7", "<b>Game Info:</b><br/>Level: 3" })
            Assert.Contains(section, body);
        foreach (string file in new[] { "ABVariables.json", "ABVariables.Cached.json", ErrorDisplay.LOG_FILE_NAME, "manifest.json", "save.txt" })
            Assert.Contains("name=" + file, mail);
        // After the send the A/B files are removed and the attempt counted.
        Assert.False(File.Exists(UserFeedback.Instance.ABVFilePath));
        Assert.Equal(1, UserFeedback.Instance.NumEmailSent);
    }

    [Fact]
    public void an_invalid_sender_is_refused_without_a_send()
    {
        start_services();
        point_feedback_at(s_smtp.Value.port);

        // The generic placeholder address is refused, with no mail sent and nothing counted.
        Assert.Equal(UserFeedback.ErrorCodes.InvalidSenderEmail, send(UserFeedback.GENERIC_EMAIL, "Placeholder sender"));

        Assert.Null(received("Placeholder sender"));
        Assert.False(File.Exists(UserFeedback.Instance.ABVFilePath));
        Assert.Equal(0, UserFeedback.Instance.NumEmailSent);
    }

    [Fact]
    public void a_failed_send_counts_toward_the_fail_limit_until_a_mail_is_sent()
    {
        start_services();
        point_feedback_at(s_smtp.Value.port);
        // A wrong password makes the send fail; with a limit of 1, that single failure makes
        // feedback unavailable.
        ABVariables.FEEDBACK_SENDER_PASSWORD.debug_set_value("wrong");
        ABVariables.FEEDBACK_FAIL_LIMIT.debug_set_value(1);
        Assert.True(UserFeedback.Instance.IsAvailable);

        Assert.Equal(UserFeedback.ErrorCodes.SendFailed, send("player@mail.example", "Wrong password"));
        Assert.False(UserFeedback.Instance.IsAvailable);

        // Restores the correct password; one successful send makes feedback available again.
        point_feedback_at(s_smtp.Value.port);
        Assert.Equal(UserFeedback.ErrorCodes.Valid, send("player@mail.example", "Sent again"));
        Assert.True(UserFeedback.Instance.IsAvailable);
    }
}
