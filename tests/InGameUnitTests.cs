using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary> Runs the in-game suite (every UnitTest.TestCase class in the build) as it is run: the debug menu's "[CyleBex] > Run Unit Tests", whose "N passed, N failed" shows as an alert. </summary>
public class InGameUnitTests : EngineTest
{
    [Fact]
    public void the_in_game_suite_passes_from_the_debug_menu()
    {
        start_services();
        DebugMenuTests.tap("Debug");
        DebugMenuTests.tap("[CyleBex]");
        DebugMenuTests.tap("Run Unit Tests");
        GUIControl summary = null;
        Assert.True(EngineLoop.run_until(() => (summary = GUI.Controls.FirstOrDefault(c => Regex.IsMatch(c.Text ?? "", "^[0-9]+ passed, [0-9]+ failed$"))) != null, 1f));
        Assert.Equal("93 passed, 0 failed", summary.Text);
        Assert.False(UnitTest.UnitTestManager.IsUnitTestingActive);
    }
}
