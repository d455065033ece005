using System.Linq;
using UnityEngine;
using Xunit;

public class AdvertiserIdTests : EngineTest
{
    private const string LAST_KEY = "CyleBex.UserIDs.LastAdvertiserID";
    private const string HISTORY_KEY = "CyleBex.UserIDs.AdvertiserIDChangeDateHistory";

    [Fact]
    public void an_advertiser_id_change_is_recorded_in_the_history()
    {
        PlayerPrefs.SetString(LAST_KEY, "old-id");
        PlayerPrefs.SetString(HISTORY_KEY, "2020-01-01T00:00:00 : old-id");
        start_services();
        EngineLoop.pause(true);
        EngineLoop.pause(false);

        var history = AdvertiserIdChangeTracker.Instance.ChangeHistory.ToArray();
        Assert.Equal(2, history.Length);
        Assert.EndsWith(" : " + DeviceUtilities.AdvertiserID, history[1]);
        Assert.Equal(DeviceUtilities.AdvertiserID, PlayerPrefs.GetString(LAST_KEY));
        Assert.Equal(string.Join("|", history), PlayerPrefs.GetString(HISTORY_KEY));
    }
}
