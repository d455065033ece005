/*
 * Checks the error console that the services bring up: which logged errors it shows and writes to
 * its log file, and how its paging, lock, minimise and dismiss buttons behave. Each test starts
 * services, logs, runs a frame so the console draws, then reads the drawn controls from
 * GUI.Controls and presses buttons by their text.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ErrorDisplayTests : EngineTest
{
    /// <summary>
    /// Returns the text of the control drawn right after the first "Toggle", which these tests read
    /// as the shown error; null when no toggle is drawn, as while minimised.
    /// </summary>
    private static string shown_text()
    {
        var controls = GUI.Controls;
        for (int i = 0; i + 1 < controls.Count; i++) { if (controls[i].Kind == "Toggle") { return controls[i + 1].Text; } }
        return null;
    }

    private static void tap(string text)
    {
        // Two frames follow each press so the press is handled and the console redrawn before the
        // next check.
        GUI.press(text);
        EngineLoop.run_frames(2);
    }

    [Fact]
    public void a_logged_error_shows_on_the_console_and_in_its_log_file()
    {
        start_services();
        // The prefab's whitelist keeps known noise off the console and out of the file.
        Debug.LogError("SendMessage banner_clicked has no receiver!");
        Debug.LogError("Coins went negative");
        EngineLoop.run_frame();
        // With the whitelisted message filtered out, there is no "1 <--" button to page back to an
        // earlier error.
        Assert.Null(GUI.find("1 <--"));
        Assert.DoesNotContain("banner_clicked", File.ReadAllText(ErrorDisplay.SaveFilePath));
        Assert.StartsWith("Coins went negative", shown_text());
        Assert.Contains("Coins went negative", File.ReadAllText(ErrorDisplay.SaveFilePath));
        Assert.Equal(Path.Combine(DataPath, "GCErrorDisplay_Log.txt"), Path.GetFullPath(ErrorDisplay.SaveFilePath));
    }

    [Fact]
    public void the_console_pages_locks_minimises_and_dismisses_after_its_delay()
    {
        start_services();
        DebugManager.log_warning("Store", "Slow receipt check");
        DebugManager.log_error("Store", "Receipt rejected");
        Debug.LogError("Second error");
        EngineLoop.run_frame();
        // The DebugManager error arrives twice: from OnLogEvent and from the console log.
        Assert.StartsWith("Second error", shown_text());
        // Right after the errors arrive, the close button is drawn disabled.
        Assert.False(GUI.find("X").Enabled);

        tap("2 <--");
        tap("1 <--");
        Assert.Contains("Receipt rejected", shown_text());
        // On the first page, the back button is disabled.
        Assert.False(GUI.find(" <--").Enabled);
        tap("Unlocked");
        Debug.LogError("Third error");
        EngineLoop.run_frame();
        // While locked, a new error does not move the view; it only adds a third page.
        Assert.Contains("Receipt rejected", shown_text());
        Assert.NotNull(GUI.find("--> 3"));

        tap("-");
        Assert.Null(shown_text());
        // More than a second must pass before the dismiss button works.
        EngineLoop.run_seconds(1.1f);
        tap("X");
        Assert.Null(GUI.find("-"));
    }
}
