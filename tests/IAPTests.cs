/*
 * Exercises IAPManager with the network forced up: initialization reaching the store, retries
 * while offline, purchases updating totals and history, and receipt validation. Purchases are
 * completed by reading the manager's private platform field and calling debug_complete_purchase on
 * it. Calling restart and then start_iap checks what was saved across a run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LeanplumSDK;
using UnityEngine;
using Xunit;

public class IAPTests : EngineTest, IDisposable
{
    /// <summary>
    /// The connected state is forced on for every test; Dispose resets it to null before the base
    /// cleanup deletes the data folder.
    /// </summary>
    public IAPTests() { NetworkStateManager.DebugConnectedState = true; }

    /// <summary>
    /// Because the class lists IDisposable again, the interface call from xUnit maps to this
    /// method, which then calls the base one.
    /// </summary>
    public new void Dispose() { NetworkStateManager.DebugConnectedState = null; base.Dispose(); }

    /// <summary> The store stand-in IAPManager chose: only a test's call completes a purchase on it. </summary>
    private static IAPPlatformStandIn store()
    {
        // Reads the private instance field by reflection and casts it, so a test can complete
        // purchases itself.
        return (IAPPlatformStandIn)typeof(IAPManager).GetField("m_iap_platform", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(IAPManager.Instance);
    }

    private static void start_iap()
    {
        start_services();
        // Runs frames for up to one second of run time and fails the test if initialization has
        // not happened.
        Assert.True(EngineLoop.run_until(() => IAPManager.Instance.Initialized, 1f));
    }

    [Fact]
    public void initialize_reaches_the_store_and_a_restore_brings_back_nothing()
    {
        int initialized = 0, restored = 0;
        IAPManager.on_initialized_event += () => initialized++;
        IAPManager.on_restore_transactions_successful_event += () => restored++;
        start_iap();
        Assert.Equal(1, initialized);
        Assert.IsType<IAPPlatformGoogle>(store());
        Assert.Equal(3, IAPManager.Instance.get_all_offer_ids().Count());
        // Found as "remove ads", while another test looks it up as "Remove Ads", so the name
        // lookup does not depend on case.
        Assert.Equal("com.gameservices.example.remove_ads", IAPManager.Instance.get_offer_by_name("remove ads").OfferID);

        IAPManager.Instance.restore_transactions();
        // Restore reports success even with nothing to restore, and every purchase total stays at
        // zero.
        Assert.Equal(1, restored);
        Assert.False(IAPManager.Instance.MadePurchaseEver);
        Assert.Equal(0, IAPManager.Instance.LifetimeIAPsCompleted);
        Assert.Empty(IAPManager.Instance.get_all_valid_unconsumed_receipt_ids());
    }

    [Fact]
    public void initialize_while_offline_retries_every_ten_seconds()
    {
        NetworkStateManager.DebugConnectedState = false;
        start_services();
        // Offline, 15 s pass without initialization; once online, the next retry must succeed
        // within 10.5 s.
        EngineLoop.run_seconds(15f);
        Assert.False(IAPManager.Instance.Initialized);
        NetworkStateManager.DebugConnectedState = true;
        Assert.True(EngineLoop.run_until(() => IAPManager.Instance.Initialized, 10.5f));
    }

    [Fact]
    public void a_purchase_updates_history_totals_and_the_target_price_point_kept_across_a_restart()
    {
        // Removes any value left by an earlier test in this process, so the value checked is this
        // test's.
        Leanplum.UserAttributes.Remove("TargetPricePoint");
        start_iap();
        store().debug_complete_purchase(IAPManager.Instance.get_offer_by_name("Coins Large"));
        store().debug_complete_purchase(IAPManager.Instance.get_offer_by_name("Coins Small"));
        Assert.Contains(IAPManager.Instance.IAPHistory, x => x.StartsWith("Purchase Succeeded - Coins Large"));
        Assert.True(IAPManager.Instance.MadePurchaseThisSession);
        // The larger of the two prices, 4.99, is kept as the maximum and sent as the string
        // "$4.99".
        Assert.Equal(4.99f, IAPManager.Instance.MaxAmountSpentInLocalCurrency);
        Assert.Equal("$4.99", Leanplum.UserAttributes["TargetPricePoint"]);

        restart();
        start_iap();
        Assert.Equal(2, IAPManager.Instance.LifetimeIAPsCompleted);
        // 4.99 plus the second purchase's price gives 5.98, so that price is 0.99; the check uses
        // 3 decimals because of float rounding.
        Assert.Equal(5.98f, IAPManager.Instance.LifetimeIAPUSDSpent, 3);
        Assert.True(IAPManager.Instance.MadePurchaseEver);
        // The session flag is not carried across the restart, but the lifetime totals and history
        // are.
        Assert.False(IAPManager.Instance.MadePurchaseThisSession);
        Assert.Equal(4.99f, IAPManager.Instance.MaxAmountSpentInLocalCurrency);
        Assert.Contains(IAPManager.Instance.IAPHistory, x => x.StartsWith("Purchase Succeeded - Coins Small"));
    }

    [Fact]
    public void a_validated_receipt_is_kept_until_deleted_and_an_invalid_one_fails_the_purchase()
    {
        var validated = new List<IAPReceipt>();
        var failed = new List<string>();
        IAPManager.on_receipt_validated_event += (receipt, offer) => validated.Add(receipt);
        IAPManager.on_purchase_failed_event += failed.Add;
        start_iap();
        store().debug_complete_purchase(IAPManager.Instance.get_offer_by_name("Remove Ads"));
        // Passing false completes the purchase with a receipt that fails validation.
        store().debug_complete_purchase(IAPManager.Instance.get_offer_by_name("Coins Small"), false);
        // The valid receipt is listed alone; the invalid one is kept separately, raises the
        // purchase failure and is left out of the lifetime count.
        Assert.Equal(new[] { validated[0].receipt_id }, IAPManager.Instance.get_all_valid_unconsumed_receipt_ids());
        Assert.Single(IAPManager.Instance.get_all_invalid_unconsumed_receipt_ids());
        Assert.Single(failed);
        Assert.Equal(1, IAPManager.Instance.LifetimeIAPsCompleted);

        restart();
        start_iap();
        // The invalid receipt is still saved after the restart, and deleting the valid one leaves
        // it in place.
        Assert.Single(IAPManager.Instance.get_all_invalid_unconsumed_receipt_ids());
        IAPManager.Instance.delete_receipt(validated[0].receipt_id);
        Assert.Empty(IAPManager.Instance.get_all_valid_unconsumed_receipt_ids());
        Assert.Single(IAPManager.Instance.get_all_invalid_unconsumed_receipt_ids());
    }
}
