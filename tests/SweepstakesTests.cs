using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using CyleBex.Sweepstakes;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;
using ErrorCode = SweepstakesApiRelay.ErrorCode;

/// <summary> Sweepstakes against the game server stand-in, signed in with a new device account and a new SweepstakesManager. </summary>
public class SweepstakesTests : IdentityTest
{
    private readonly List<ErrorCode> m_results = new List<ErrorCode>();

    public SweepstakesTests()
    {
        fresh<SweepstakesManager>();
        SweepstakesManager.on_get_active_sweepstakes_complete += (list, error) => m_results.Add(error);
        SweepstakesManager.on_claim_entry_complete += (claimed, left) => m_results.Add(ErrorCode.None);
        SweepstakesManager.on_claim_entry_failed += m_results.Add;
        SweepstakesManager.on_get_available_entries_complete += (entries) => m_results.Add(ErrorCode.None);
        SweepstakesManager.on_get_sweepstakes_results_complete += (results, unprocessed) => m_results.Add(ErrorCode.None);
        SweepstakesManager.on_acknowledge_results_complete += (left, error) => m_results.Add(error);
        SweepstakesManager.on_get_user_history_complete += (history, error) => m_results.Add(error);
        SweepstakesManager.on_submit_personal_info_results_complete += m_results.Add;
        SweepstakesManager.on_verify_personal_info_results_complete += (verified, error) => m_results.Add(error);
        SweepstakesManager.on_request_tax_info_complete += m_results.Add;
        SweepstakesManager.on_claim_reward_complete += m_results.Add;
    }

    /// <summary> Signed in, with the network up by its own connection test (a sweepstakes reply clears the debug connected state). </summary>
    private void start()
    {
        NetworkTests.new_process();
        start_with_account();
        NetworkStateManager.DebugConnectedState = null;
        Assert.True(wait_for(() => NetworkStateManager.isConnected));
    }

    private static SweepstakesManager Manager { get { return Singleton<SweepstakesManager>.Instance; } }

    /// <summary> Runs the call and waits for the manager's next result, which must be None. </summary>
    private void done(Action call)
    {
        int count = m_results.Count;
        call();
        Assert.True(wait_for(() => m_results.Count > count));
        Assert.Equal(ErrorCode.None, m_results.Last());
    }

    /// <summary> Creates a draw with the QA call (it lists the active sweepstakes again) and returns it: 2 tickets an entry, video x3, an auto entry every 5, at most 100, 1 s between claims. </summary>
    private Sweepstake create(string type)
    {
        done(() => DebugCreateSweepstakes.debug_create_sweepstake(type, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddDays(1), 2, 3, 5, 100, 3600, 1));
        return Manager.CurrentActiveSweepstakes.Single((x) => x.Type == type);
    }

    [Fact]
    public void a_created_draw_is_listed_with_its_promotion_and_claims_raise_its_count_until_it_expires()
    {
        start();
        Sweepstake daily = create("daily");
        Assert.Equal("Daily", daily.Name);
        Assert.Equal(100, daily.MaxEntries);
        Assert.Equal(4, daily.TotalWinners);

        done(() => Manager.claim_entry(daily.AvailableEntries[0].EntryGUID));
        Assert.Equal(2, daily.CurrentEntryCount);
        Assert.Empty(daily.AvailableEntries);
        Thread.Sleep(1000);
        done(() => Manager.get_available_entries());
        done(() => Manager.claim_entry(daily.AvailableEntries[0].EntryGUID, true));
        Assert.Equal(8, daily.CurrentEntryCount);
        Assert.Equal(3, daily.AutoEntries[0].CurrentEntryProgress);

        // A second draw's promotion is fetched alone and joins the cached one; the auto entry added 2 tickets.
        Sweepstake hourly = create("hourly");
        Assert.Contains(daily, Manager.CurrentActiveSweepstakes);
        Assert.Equal(10, daily.CurrentEntryCount);

        NetworkTime.ProjectedDate = hourly.EndDate.AddMinutes(1);
        Assert.Contains(hourly, Manager.delete_expired_sweepstakes());
        NetworkTime.ProjectedDate = new DateTime();
        Assert.DoesNotContain(hourly, Manager.CurrentActiveSweepstakes);
    }

    [Fact]
    public void a_drawn_prize_is_acknowledged_and_claimed_with_personal_info_and_tax_info()
    {
        start();
        Sweepstake weekly = create("weekly");
        string guid = weekly.SweepstakeGUID;
        done(() => Manager.claim_entry(weekly.AvailableEntries[0].EntryGUID));
        done(() => DebugCalculateResults.debug_end_sweepstake(guid, 0));
        done(() => Manager.get_results());
        SweepstakesResultInfo result = Manager.PendingSweepstakesResults.Single((x) => x.SweepstakeGUID == guid);
        Assert.True(result.IsWinner);
        Assert.Equal(1000, result.UserReward.Rewards[0].RewardAmount);
        done(() => Manager.acknowledge_result(new List<string> { guid }));
        Assert.Empty(Manager.PendingSweepstakesResults);

        done(() => Manager.get_user_history());
        done(() => Manager.submit_personal_info(guid, "ann@mail.example", "Ann Bee"));
        VerifyPersonalInfo.VerifyResults verified = default;
        SweepstakesManager.on_verify_personal_info_results_complete += (v, error) => verified = v;
        done(() => Manager.verify_stored_personal_info(guid, "ann@mail.example", "Ann Bee"));
        Assert.True(verified.EmailVerified && verified.FullNameVerified && verified.NeedTaxInfo);
        done(() => Manager.request_tax_info(guid));

        // The stored personal info survives a reload, as at the next start.
        Manager.initialize();
        done(() => Manager.get_user_history());
        Assert.Equal(ClaimState.ClaimPending, Manager.UserHistory.Sweepstakes.Single((x) => x.SweepstakeGUID == guid).CurrentState);
        done(() => Manager.claim_reward(guid, "ann@mail.example", "Ann Bee"));
        Assert.Equal(ClaimState.Claimed, Manager.UserHistory.Sweepstakes.Single((x) => x.SweepstakeGUID == guid).CurrentState);
        done(() => Manager.get_user_history());
        Assert.Equal(1000f, Manager.UserHistory.CurrentYearWinnings.CurrentWinnings);
    }
}

public class TermsOfServiceTests : EngineTest
{
    [Fact]
    public void the_consent_dialog_shows_at_start_with_the_product_name_and_a_yes_is_kept()
    {
        // A new install with the prompt off (the A/B default) counts as consenting.
        typeof(TermsOfServiceManager).TypeInitializer.Invoke(null, null);
        Assert.True(TermsOfServiceManager.IsGDPRPermissionGranted);
        // No consent stored and no prompt open (the statics of an earlier start cleared).
        typeof(TermsOfServiceManager).GetProperty("IsGDPRPromptPending").SetValue(null, false);
        typeof(TermsOfServiceManager).GetField("s_on_gdpr_permission_response", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        PlayerPrefs.SetInt("CyleBex.TermsOfServiceManager.GDPRPermissionApprovalVersion", -1);
        int shown = NativeDialog.Shown.Count;
        NativeDialog.Answer = (title, message) => true;
        start_services();
        NativeDialog.Answer = null;
        Assert.StartsWith(AppInfo.Instance.ProductNameSuffix + AppInfo.Instance.ProductName + " is a free game", NativeDialog.Shown.Last());
        Assert.True(TermsOfServiceManager.IsGDPRPermissionGranted);

        restart();
        start_services();
        Assert.Equal(shown + 1, NativeDialog.Shown.Count);
        Assert.True(TermsOfServiceManager.IsGDPRPermissionGranted);
    }
}
