using Xunit;

/// <summary> Runs the in-game suite (every UnitTest.TestCase class in the build) through its own runner, which logs "N passed, N failed". </summary>
public class InGameUnitTests : EngineTest
{
    [Fact]
    public void the_in_game_suite_passes()
    {
        string summary = UnitTest.UnitTestManager.run_tests();
        Assert.False(UnitTest.UnitTestManager.IsUnitTestingActive);
        Assert.True(UnitTest.UnitTestManager.FailedCount == 0, summary);
        Assert.True(UnitTest.UnitTestManager.PassedCount >= 8, summary);
    }
}
