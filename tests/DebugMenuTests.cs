using UnityEngine;
using Xunit;

[DebugMenuMainFunctionClass]
public static class TestMenuFunctions
{
    /// <summary>
    /// Static, so the first test resets it before counting.
    /// </summary>
    public static int Runs;

    [DebugMenuMainFunction("Add coins", 1)]
    public static void add_coins() { Runs++; }

    /// <summary>
    /// Listed while no mode is set or while mode is "qa", and hidden while mode is "live", as the
    /// second test shows.
    /// </summary>
    [DebugMenuMainFunction("QA only", 2, "mode,qa")]
    public static void qa_only() { }
}

public class DebugMenuTests : EngineTest
{
    /// <summary>
    /// Fails when no control shows the text; otherwise presses it and runs two frames before the
    /// caller checks the outcome.
    /// </summary>
    internal static void tap(string text)
    {
        Assert.NotNull(GUI.find(text));
        GUI.press(text);
        EngineLoop.run_frames(2);
    }

    [Fact]
    public void the_debug_button_opens_the_menu_of_tagged_functions_and_runs_them()
    {
        TestMenuFunctions.Runs = 0;
        start_services();
        Assert.Null(GUI.find("Add coins"));
        tap("Debug");
        tap("Add coins");
        Assert.Equal(1, TestMenuFunctions.Runs);

        // [CyleBex] swaps the function list for its own page, and [Go Back] brings the list back.
        tap("[CyleBex]");
        Assert.Null(GUI.find("Add coins"));
        Assert.NotNull(GUI.find("Run Unit Tests"));
        tap("[Go Back]");
        Assert.NotNull(GUI.find("Add coins"));

        DebugMenuDisplay.Instance.close_menu();
        EngineLoop.run_frame();
        Assert.Null(GUI.find("Add coins"));
    }

    [Fact]
    public void a_function_with_allowed_states_shows_only_in_those_states()
    {
        start_services();
        tap("Debug");
        Assert.NotNull(GUI.find("QA only"));
        DebugMenuDisplay.Instance.add_current_state("mode", "live");
        EngineLoop.run_frame();
        Assert.Null(GUI.find("QA only"));
        DebugMenuDisplay.Instance.add_current_state("mode", "qa");
        EngineLoop.run_frame();
        Assert.NotNull(GUI.find("QA only"));
    }
}

public class TextAlertTests : EngineTest
{
    [Fact]
    public void alerts_show_in_turn_for_five_seconds_and_a_tap_dismisses_one()
    {
        TextAlertDisplay.Instance.display_debug_alert("First");
        TextAlertDisplay.Instance.display_debug_alert("Second", true);
        // Only one alert shows at a time: the second waits behind the first.
        Assert.True(EngineLoop.run_until(() => GUI.find("First") != null, 0.2f));
        Assert.Null(GUI.find("Second"));
        EngineLoop.run_seconds(4.9f);
        Assert.NotNull(GUI.find("First"));
        // 4.9 s plus 1 s passes the five-second limit, so the first alert goes and the second
        // takes its place.
        EngineLoop.run_seconds(1f);
        Assert.Null(GUI.find("First"));
        Assert.NotNull(GUI.find("Second"));

        GUI.press("Second");
        EngineLoop.run_frames(2);
        Assert.Empty(GUI.Controls);
    }
}
