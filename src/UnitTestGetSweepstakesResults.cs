/*
 * Tests how the sweepstakes manager turns canned results responses into pending and uncalculated
 * result lists, and which of its two static events it raises. Each test puts a response table into
 * SweepstakesApiRelay.UnitTestResponseData and, where needed, stamps date strings into
 * SweepstakesUnitTestTables. It then subscribes one complete listener and one failed listener and
 * calls get_results. The listener for the expected outcome checks the event payload and sets
 * m_test_completed to true, while the other listener sets it to false. The test method then checks
 * that flag and the lists kept on the manager singleton. shutdown unsubscribes every listener and
 * resets this shared state between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyleBex.Sweepstakes;
using UnityEngine;

using UnitTest;

public class UnitTestGetSweepstakesResults : TestCase
{
	/// <summary>
	/// Both the test and the parsed values are rendered with this format, so dates are compared
	/// only to the whole second. For example, a DateTime.Now minus one day of 2024-05-09
	/// 10:15:30.742 and a parsed EndDate of 10:15:30.000 both become "2024-05-09 10:15:30" and
	/// compare equal. Comparing the DateTime values directly would fail on the dropped
	/// milliseconds.
	/// </summary>
	private const string			DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
	/// <summary>
	/// End date stamped into BaseDate_1 for the pending entries. The pending-result listeners
	/// compare each pending EndDate against it.
	/// </summary>
	private DateTime				m_date_one = new DateTime();
	/// <summary>
	/// Expire date stamped into BaseDate_2 for the pending entries. The pending-result listeners
	/// compare each pending ExpireDate against it.
	/// </summary>
	private DateTime				m_date_two = new DateTime();
	/// <summary>
	/// End date stamped into BaseDate_3 for the uncalculated entries. Listeners compare each
	/// uncalculated EndDate against it.
	/// </summary>
	private DateTime				m_date_three = new DateTime();
	/// <summary>
	/// Expire date stamped into BaseDate_4 for the uncalculated entries. Listeners compare each
	/// uncalculated ExpireDate against it.
	/// </summary>
	private DateTime				m_date_four = new DateTime();
	/// <summary>
	/// Only the listener for the expected outcome sets this flag to true, and the opposite listener
	/// sets it to false. If neither event fires, it keeps the false value from its initializer or
	/// from shutdown. The assertion right after get_results can only pass if the manager raises its
	/// event before get_results returns.
	/// </summary>
	private bool					m_test_completed = false;

	public 	UnitTestGetSweepstakesResults() {}

	/// <summary>
	/// Runs once before the tests. It sets up a test account through AccountsManager and marks the
	/// network as connected, so get_results runs against the canned response data.
	/// </summary>
	public override void class_setup() {
		Singleton<AccountsManager>.Instance.set_up_unit_testing_environment("gc_id", "username", "displayname#123123");
		NetworkStateManager.isConnected = true;
	}

	/// <summary>
	/// Undoes class_setup once all tests have run. It also clears the canned response so later code
	/// does not keep getting test data from the relay.
	/// </summary>
	public override void class_shutdown() {
		Singleton<AccountsManager>.Instance.shut_down_unit_testing_environment();
		NetworkStateManager.isConnected = false;
		SweepstakesApiRelay.UnitTestResponseData = null;
	}

	/// <summary>
	/// Runs after each test. Every test's listener pair is removed, including pairs that test never
	/// added, so no listener from an earlier test reacts to a later get_results call.
	/// </summary>
	public override void shutdown() {
		SweepstakesManager.on_get_sweepstakes_results_complete -= on_get_sweepstakes_results_complete_get_pending_results_success_pending_only_listener;
		SweepstakesManager.on_get_sweepstakes_results_failed -= on_get_sweepstakes_results_failed_get_pending_results_success_pending_only_listener;
		SweepstakesManager.on_get_sweepstakes_results_complete -= on_get_sweepstakes_results_complete_get_pending_results_success_uncalculated_only_listener;
		SweepstakesManager.on_get_sweepstakes_results_failed -= on_get_sweepstakes_results_failed_get_pending_results_success_uncalculated_only_listener;
		SweepstakesManager.on_get_sweepstakes_results_complete -= on_get_sweepstakes_results_complete_get_pending_results_success_both_listener;
		SweepstakesManager.on_get_sweepstakes_results_failed -= on_get_sweepstakes_results_failed_get_pending_results_success_both_listener;
		SweepstakesManager.on_get_sweepstakes_results_complete -= on_get_sweepstakes_results_complete_get_pending_results_no_data_listener;
		SweepstakesManager.on_get_sweepstakes_results_failed -= on_get_sweepstakes_results_failed_get_pending_results_no_data_listener;
		SweepstakesManager.on_get_sweepstakes_results_complete -= on_get_sweepstakes_results_complete_get_pending_results_fail_listener;
		SweepstakesManager.on_get_sweepstakes_results_failed -= on_get_sweepstakes_results_failed_get_pending_results_fail_listener;
		// The listeners are removed before this call, so this reset fetch reaches none of this
		// class's handlers. test_get_pending_results_no_data shows that the no-data table leaves
		// PendingSweepstakesResults empty. The next test therefore starts without results left
		// over from this one.
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_PENDING_RESULTS_NO_DATA_HASHTABLE;
		Singleton<SweepstakesManager>.Instance.get_results();
		// The four base date fields are cleared so each test must stamp the dates its own table
		// needs.
		SweepstakesUnitTestTables.BaseDate_1 = string.Empty;
		SweepstakesUnitTestTables.BaseDate_2 = string.Empty;
		SweepstakesUnitTestTables.BaseDate_3 = string.Empty;
		SweepstakesUnitTestTables.BaseDate_4 = string.Empty;
		m_test_completed = false;
	}

	[UnitTestMethod]
	[SweepstakesUnitTestMethod]
	public void test_get_pending_results_fail()
	{
		// The invalid-data table is expected to end in the failed event with MissingData rather
		// than in an empty success.
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_PENDING_RESULTS_INVALID_DATA_HASHTABLE;
		// Both listeners are subscribed before get_results is called, because the flag is only set
		// from inside the event handlers.
		SweepstakesManager.on_get_sweepstakes_results_complete += on_get_sweepstakes_results_complete_get_pending_results_fail_listener;
		SweepstakesManager.on_get_sweepstakes_results_failed += on_get_sweepstakes_results_failed_get_pending_results_fail_listener;
		Singleton<SweepstakesManager>.Instance.get_results();
		Assert.isTrue(m_test_completed);
		// A failed fetch must leave no pending results stored on the manager.
		Assert.isTrue(Singleton<SweepstakesManager>.Instance.PendingSweepstakesResults.is_null_or_empty());
	}

	/// <summary>
	/// If the manager reports success for the invalid table, this sets the flag to false, so the
	/// assertion in test_get_pending_results_fail fails.
	/// </summary>
	private void on_get_sweepstakes_results_complete_get_pending_results_fail_listener(List<SweepstakesResultInfo> pending_results, List<SweepstakesResultInfo> uncalculated_results)
	{
		m_test_completed = false;
	}

	/// <summary>
	/// The expected outcome for the invalid table. The error code must be MissingData; a different
	/// code fails here before the flag is set.
	/// </summary>
	private void on_get_sweepstakes_results_failed_get_pending_results_fail_listener(SweepstakesApiRelay.ErrorCode error_code)
	{
		Assert.isEqual(SweepstakesApiRelay.ErrorCode.MissingData, error_code);
		m_test_completed = true;
	}

	[UnitTestMethod]
	[SweepstakesUnitTestMethod]
	public void test_get_pending_results_no_data()
	{
		// The no-data table is expected to count as a successful fetch with nothing in it, not as
		// a failure.
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_PENDING_RESULTS_NO_DATA_HASHTABLE;
		SweepstakesManager.on_get_sweepstakes_results_complete += on_get_sweepstakes_results_complete_get_pending_results_no_data_listener;
		SweepstakesManager.on_get_sweepstakes_results_failed += on_get_sweepstakes_results_failed_get_pending_results_no_data_listener;
		Singleton<SweepstakesManager>.Instance.get_results();
		Assert.isTrue(m_test_completed);
		// An empty success must still leave the manager's stored pending list null or empty.
		Assert.isTrue(Singleton<SweepstakesManager>.Instance.PendingSweepstakesResults.is_null_or_empty());
	}

	/// <summary>
	/// Expected path for the no-data table. Both lists may be null or empty; no entries are
	/// inspected.
	/// </summary>
	private void on_get_sweepstakes_results_complete_get_pending_results_no_data_listener(List<SweepstakesResultInfo> pending_results, List<SweepstakesResultInfo> uncalculated_results)
	{
		Assert.isTrue(pending_results.is_null_or_empty());
		Assert.isTrue(uncalculated_results.is_null_or_empty());
		m_test_completed = true;	// Empty success
	}

	/// <summary>
	/// A failure event for the no-data table marks the test as not completed.
	/// </summary>
	private void on_get_sweepstakes_results_failed_get_pending_results_no_data_listener(SweepstakesApiRelay.ErrorCode error_code)
	{
		m_test_completed = false;
	}

	[UnitTestMethod]
	[SweepstakesUnitTestMethod]
	public void test_get_pending_results_success_pending_only()
	{
		// The pending entries end one day in the past and expire three days ahead. These strings
		// are stamped into the table before the fetch so the parsed EndDate and ExpireDate can be
		// checked against known values.
		m_date_one = DateTime.Now - TimeSpan.FromDays(1f);
		m_date_two = DateTime.Now + TimeSpan.FromDays(3f);
		SweepstakesUnitTestTables.BaseDate_1 = m_date_one.ToString(DATE_TIME_FORMAT);
		SweepstakesUnitTestTables.BaseDate_2 = m_date_two.ToString(DATE_TIME_FORMAT);
		// The table must be selected after BaseDate_1 and BaseDate_2 are set, since the test
		// expects the parsed dates to match them.
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_PENDING_RESULTS_HASHTABLE;
		SweepstakesManager.on_get_sweepstakes_results_complete += on_get_sweepstakes_results_complete_get_pending_results_success_pending_only_listener;
		SweepstakesManager.on_get_sweepstakes_results_failed += on_get_sweepstakes_results_failed_get_pending_results_success_pending_only_listener;
		Singleton<SweepstakesManager>.Instance.get_results();
		Assert.isTrue(m_test_completed);
		// The stored counts show the table holds two pending entries, GUID3 and GUID4, and no
		// uncalculated ones.
		Assert.isTrue(Singleton<SweepstakesManager>.Instance.PendingSweepstakesResults.Count == 2);
		Assert.isTrue(Singleton<SweepstakesManager>.Instance.UncalculatedSweepstakes.Count == 0);
	}

	/// <summary>
	/// Checks both pending entries field by field. First throws if an expected GUID is missing, so
	/// a missing entry also fails the test.
	/// </summary>
	private void on_get_sweepstakes_results_complete_get_pending_results_success_pending_only_listener(List<SweepstakesResultInfo> pending_results, List<SweepstakesResultInfo> uncalculated_sweepstakes)
	{
		Assert.isTrue(!pending_results.is_null_or_empty());
		Assert.isTrue(uncalculated_sweepstakes.is_null_or_empty());

		SweepstakesResultInfo sweepstakes_result = pending_results.First(x => x.SweepstakeGUID == "GUID3");
		Assert.isEqual("GUID3", sweepstakes_result.SweepstakeGUID);
		Assert.isEqual("Previous Daily", sweepstakes_result.Name);
		Assert.isEqual("Description of Daily", sweepstakes_result.Description);
		Assert.isEqual("daily", sweepstakes_result.Type);
		// GUID3 has a tier list with tier 1 ("runner_up", three winners, two rewards of 10) and
		// tier 0 ("grand_prize", exactly one winner, rewards of 100, 500 and 500).
		Assert.isEqual(100, sweepstakes_result.UserEntryCount);
		Assert.isEqual(m_date_one.ToString(DATE_TIME_FORMAT), sweepstakes_result.EndDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(m_date_two.ToString(DATE_TIME_FORMAT), sweepstakes_result.ExpireDate.ToString(DATE_TIME_FORMAT));
		Assert.isFalse(sweepstakes_result.RewardTiers.is_null_or_empty());
		RewardTierInfo rewards_tier_one = sweepstakes_result.RewardTiers.Find(x => x.Tier == 1);
		Assert.isEqual(1, rewards_tier_one.Tier);
		Assert.isEqual("runner_up", rewards_tier_one.TierIdentifier);
		Assert.isTrue(rewards_tier_one.Rewards.Exists(x => x.RewardType == "reward_type_1" && x.RewardAmount == 10));
		Assert.isTrue(rewards_tier_one.Rewards.Exists(x => x.RewardType == "reward_type_2" && x.RewardAmount == 10));
		Assert.isTrue(rewards_tier_one.Winners.Exists(x => x == "Winner1"));
		Assert.isTrue(rewards_tier_one.Winners.Exists(x => x == "Winner2"));
		Assert.isTrue(rewards_tier_one.Winners.Exists(x => x == "Winner3"));
		RewardTierInfo rewards_tier_zero = sweepstakes_result.RewardTiers.First(x => x.Tier == 0);
		Assert.isEqual(0, rewards_tier_zero.Tier);
		Assert.isEqual("grand_prize", rewards_tier_zero.TierIdentifier);
		Assert.isTrue(rewards_tier_zero.Rewards.Exists(x => x.RewardType == "reward_type_1" && x.RewardAmount == 100));
		Assert.isTrue(rewards_tier_zero.Rewards.Exists(x => x.RewardType == "reward_type_2" && x.RewardAmount == 500));
		Assert.isTrue(rewards_tier_zero.Rewards.Exists(x => x.RewardType == "reward_type_3" && x.RewardAmount == 500));
		Assert.isTrue(rewards_tier_zero.Winners.Exists(x => x == "Winner0"));
		Assert.isEqual(1, rewards_tier_zero.Winners.Count);
		// GUID3 carries a valid UserReward at tier 1 whose rewards match that tier's own rewards
		// of 10 and 10. This separates it from GUID4.
		Assert.isTrue(sweepstakes_result.UserReward.IsValidObject);
		Assert.isEqual(1, sweepstakes_result.UserReward.Tier);
		Assert.isTrue(sweepstakes_result.UserReward.Rewards.Exists(x => x.RewardType == "reward_type_1" && x.RewardAmount == 10));
		Assert.isTrue(sweepstakes_result.UserReward.Rewards.Exists(x => x.RewardType == "reward_type_2" && x.RewardAmount == 10));

		// GUID4 reuses the same end and expire strings and the same tier layout as GUID3. Its
		// entry count is 250 instead of 100.
		sweepstakes_result = pending_results.First(x => x.SweepstakeGUID == "GUID4");
		Assert.isEqual("GUID4", sweepstakes_result.SweepstakeGUID);
		Assert.isEqual("Previous Weekly", sweepstakes_result.Name);
		Assert.isEqual("Description of Weekly", sweepstakes_result.Description);
		Assert.isEqual("weekly", sweepstakes_result.Type);
		Assert.isEqual(250L, sweepstakes_result.UserEntryCount);
		Assert.isEqual(m_date_one.ToString(DATE_TIME_FORMAT), sweepstakes_result.EndDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(m_date_two.ToString(DATE_TIME_FORMAT), sweepstakes_result.ExpireDate.ToString(DATE_TIME_FORMAT));
		Assert.isFalse(sweepstakes_result.RewardTiers.is_null_or_empty());
		rewards_tier_one = sweepstakes_result.RewardTiers.Find(x => x.Tier == 1);
		Assert.isEqual(1, rewards_tier_one.Tier);
		Assert.isEqual("runner_up", rewards_tier_one.TierIdentifier);
		Assert.isTrue(rewards_tier_one.Rewards.Exists(x => x.RewardType == "reward_type_1" && x.RewardAmount == 10));
		Assert.isTrue(rewards_tier_one.Rewards.Exists(x => x.RewardType == "reward_type_2" && x.RewardAmount == 10));
		Assert.isTrue(rewards_tier_one.Winners.Exists(x => x == "Winner1"));
		Assert.isTrue(rewards_tier_one.Winners.Exists(x => x == "Winner2"));
		Assert.isTrue(rewards_tier_one.Winners.Exists(x => x == "Winner3"));
		rewards_tier_zero = sweepstakes_result.RewardTiers.First(x => x.Tier == 0);
		Assert.isEqual(0, rewards_tier_zero.Tier);
		Assert.isEqual("grand_prize", rewards_tier_zero.TierIdentifier);
		Assert.isTrue(rewards_tier_zero.Rewards.Exists(x => x.RewardType == "reward_type_1" && x.RewardAmount == 100));
		Assert.isTrue(rewards_tier_zero.Rewards.Exists(x => x.RewardType == "reward_type_2" && x.RewardAmount == 500));
		Assert.isTrue(rewards_tier_zero.Rewards.Exists(x => x.RewardType == "reward_type_3" && x.RewardAmount == 500));
		Assert.isTrue(rewards_tier_zero.Winners.Exists(x => x == "Winner0"));
		Assert.isEqual(1, rewards_tier_zero.Winners.Count);
		// GUID4 has reward tiers but no user reward, so the parsed UserReward must report itself
		// as not valid.
		Assert.isFalse(sweepstakes_result.UserReward.IsValidObject);

		// The flag is set only after every assertion above has passed.
		m_test_completed = true;	// Success
	}

	/// <summary>
	/// A failure event for the pending-only table marks the test as not completed.
	/// </summary>
	private void on_get_sweepstakes_results_failed_get_pending_results_success_pending_only_listener(SweepstakesApiRelay.ErrorCode error_code)
	{
		m_test_completed = false;
	}

	[UnitTestMethod]
	[SweepstakesUnitTestMethod]
	public void test_get_pending_results_success_uncalculated_only()
	{
		// The uncalculated entries use their own date pair: ended two days ago and expiring four
		// days ahead. This way they cannot be mistaken for values taken from the pending dates.
		m_date_three = DateTime.Now - TimeSpan.FromDays(2f);
		m_date_four = DateTime.Now + TimeSpan.FromDays(4f);
		SweepstakesUnitTestTables.BaseDate_3 = m_date_three.ToString(DATE_TIME_FORMAT);
		SweepstakesUnitTestTables.BaseDate_4 = m_date_four.ToString(DATE_TIME_FORMAT);
		// Set after BaseDate_3 and BaseDate_4 so that the table uses the dates stamped for this
		// test.
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_PENDING_RESULTS_UNCALCULATED_HASHTABLE;
		SweepstakesManager.on_get_sweepstakes_results_complete += on_get_sweepstakes_results_complete_get_pending_results_success_uncalculated_only_listener;
		SweepstakesManager.on_get_sweepstakes_results_failed += on_get_sweepstakes_results_failed_get_pending_results_success_uncalculated_only_listener;
		Singleton<SweepstakesManager>.Instance.get_results();
		Assert.isTrue(m_test_completed);
		Assert.isTrue(Singleton<SweepstakesManager>.Instance.PendingSweepstakesResults.Count == 0);
		// Two uncalculated entries, GUID5 and GUID6, and no pending ones are expected to be
		// stored.
		Assert.isTrue(Singleton<SweepstakesManager>.Instance.UncalculatedSweepstakes.Count == 2);
	}

	/// <summary>
	/// Checks both uncalculated entries. They share the names and counts of the pending fixtures
	/// but carry no reward tiers and no valid user reward.
	/// </summary>
	private void on_get_sweepstakes_results_complete_get_pending_results_success_uncalculated_only_listener(List<SweepstakesResultInfo> pending_results, List<SweepstakesResultInfo> uncalculated_sweepstakes)
	{
		Assert.isTrue(pending_results.is_null_or_empty());
		Assert.isTrue(!uncalculated_sweepstakes.is_null_or_empty());

		SweepstakesResultInfo sweepstakes_result = uncalculated_sweepstakes.First(x => x.SweepstakeGUID == "GUID5");
		Assert.isEqual("GUID5", sweepstakes_result.SweepstakeGUID);
		Assert.isEqual("Previous Daily", sweepstakes_result.Name);
		Assert.isEqual("Description of Daily", sweepstakes_result.Description);
		Assert.isEqual("daily", sweepstakes_result.Type);
		Assert.isEqual(100, sweepstakes_result.UserEntryCount);
		Assert.isEqual(m_date_three.ToString(DATE_TIME_FORMAT), sweepstakes_result.EndDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(m_date_four.ToString(DATE_TIME_FORMAT), sweepstakes_result.ExpireDate.ToString(DATE_TIME_FORMAT));
		// GUID5 must have a null or empty tier list, so results are not yet known for it.
		Assert.isTrue(sweepstakes_result.RewardTiers.is_null_or_empty());
		Assert.isFalse(sweepstakes_result.UserReward.IsValidObject);

		// GUID6 mirrors GUID5 with the weekly name and a count of 250. It is checked against the
		// same uncalculated date pair.
		sweepstakes_result = uncalculated_sweepstakes.First(x => x.SweepstakeGUID == "GUID6");
		Assert.isEqual("GUID6", sweepstakes_result.SweepstakeGUID);
		Assert.isEqual("Previous Weekly", sweepstakes_result.Name);
		Assert.isEqual("Description of Weekly", sweepstakes_result.Description);
		Assert.isEqual("weekly", sweepstakes_result.Type);
		Assert.isEqual(250L, sweepstakes_result.UserEntryCount);
		Assert.isEqual(m_date_three.ToString(DATE_TIME_FORMAT), sweepstakes_result.EndDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(m_date_four.ToString(DATE_TIME_FORMAT), sweepstakes_result.ExpireDate.ToString(DATE_TIME_FORMAT));
		Assert.isTrue(sweepstakes_result.RewardTiers.is_null_or_empty());
		Assert.isFalse(sweepstakes_result.UserReward.IsValidObject);

		// Reached only if both uncalculated entries matched.
		m_test_completed = true;	// Success
	}

	/// <summary>
	/// A failure event for the uncalculated-only table marks the test as not completed.
	/// </summary>
	private void on_get_sweepstakes_results_failed_get_pending_results_success_uncalculated_only_listener(SweepstakesApiRelay.ErrorCode error_code)
	{
		m_test_completed = false;
	}

	[UnitTestMethod]
	[SweepstakesUnitTestMethod]
	public void test_get_pending_results_success_both()
	{
		// All four dates are set because this table holds both pending and uncalculated entries.
		// If one pair were left unset, that pair's date assertions would fail.
		m_date_one = DateTime.Now - TimeSpan.FromDays(1f);
		m_date_two = DateTime.Now + TimeSpan.FromDays(3f);
		m_date_three = DateTime.Now - TimeSpan.FromDays(2f);
		m_date_four = DateTime.Now + TimeSpan.FromDays(4f);
		SweepstakesUnitTestTables.BaseDate_1 = m_date_one.ToString(DATE_TIME_FORMAT);
		SweepstakesUnitTestTables.BaseDate_2 = m_date_two.ToString(DATE_TIME_FORMAT);
		SweepstakesUnitTestTables.BaseDate_3 = m_date_three.ToString(DATE_TIME_FORMAT);
		SweepstakesUnitTestTables.BaseDate_4 = m_date_four.ToString(DATE_TIME_FORMAT);
		// Table holding both lists. The manager is expected to split its entries into two pending
		// and two uncalculated results.
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_PENDING_RESULTS_BOTH_HASHTABLE;
		SweepstakesManager.on_get_sweepstakes_results_complete += on_get_sweepstakes_results_complete_get_pending_results_success_both_listener;
		SweepstakesManager.on_get_sweepstakes_results_failed += on_get_sweepstakes_results_failed_get_pending_results_success_both_listener;
		Singleton<SweepstakesManager>.Instance.get_results();
		Assert.isTrue(m_test_completed);
		Assert.isTrue(Singleton<SweepstakesManager>.Instance.PendingSweepstakesResults.Count == 2);
		// Both stored lists must hold two entries, matching the four GUIDs inspected in the
		// listener.
		Assert.isTrue(Singleton<SweepstakesManager>.Instance.UncalculatedSweepstakes.Count == 2);
	}

	/// <summary>
	/// Repeats the pending-only and uncalculated-only checks against one combined response. Pending
	/// entries are compared against dates one and two, and uncalculated entries against dates three
	/// and four.
	/// </summary>
	private void on_get_sweepstakes_results_complete_get_pending_results_success_both_listener(List<SweepstakesResultInfo> pending_results, List<SweepstakesResultInfo> uncalculated_sweepstakes)
	{
		Assert.isTrue(!pending_results.is_null_or_empty());
		Assert.isTrue(!uncalculated_sweepstakes.is_null_or_empty());

		// GUID3 must again have both tiers and a valid tier-1 user reward.
		SweepstakesResultInfo sweepstakes_result = pending_results.First(x => x.SweepstakeGUID == "GUID3");
		Assert.isEqual("GUID3", sweepstakes_result.SweepstakeGUID);
		Assert.isEqual("Previous Daily", sweepstakes_result.Name);
		Assert.isEqual("Description of Daily", sweepstakes_result.Description);
		Assert.isEqual("daily", sweepstakes_result.Type);
		Assert.isEqual(100L, sweepstakes_result.UserEntryCount);
		Assert.isEqual(m_date_one.ToString(DATE_TIME_FORMAT), sweepstakes_result.EndDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(m_date_two.ToString(DATE_TIME_FORMAT), sweepstakes_result.ExpireDate.ToString(DATE_TIME_FORMAT));
		Assert.isFalse(sweepstakes_result.RewardTiers.is_null_or_empty());
		RewardTierInfo rewards_tier_one = sweepstakes_result.RewardTiers.Find(x => x.Tier == 1);
		Assert.isEqual(1, rewards_tier_one.Tier);
		Assert.isEqual("runner_up", rewards_tier_one.TierIdentifier);
		Assert.isTrue(rewards_tier_one.Rewards.Exists(x => x.RewardType == "reward_type_1" && x.RewardAmount == 10));
		Assert.isTrue(rewards_tier_one.Rewards.Exists(x => x.RewardType == "reward_type_2" && x.RewardAmount == 10));
		Assert.isTrue(rewards_tier_one.Winners.Exists(x => x == "Winner1"));
		Assert.isTrue(rewards_tier_one.Winners.Exists(x => x == "Winner2"));
		Assert.isTrue(rewards_tier_one.Winners.Exists(x => x == "Winner3"));
		RewardTierInfo rewards_tier_zero = sweepstakes_result.RewardTiers.First(x => x.Tier == 0);
		Assert.isEqual(0, rewards_tier_zero.Tier);
		Assert.isEqual("grand_prize", rewards_tier_zero.TierIdentifier);
		Assert.isTrue(rewards_tier_zero.Rewards.Exists(x => x.RewardType == "reward_type_1" && x.RewardAmount == 100));
		Assert.isTrue(rewards_tier_zero.Rewards.Exists(x => x.RewardType == "reward_type_2" && x.RewardAmount == 500));
		Assert.isTrue(rewards_tier_zero.Rewards.Exists(x => x.RewardType == "reward_type_3" && x.RewardAmount == 500));
		Assert.isTrue(rewards_tier_zero.Winners.Exists(x => x == "Winner0"));
		Assert.isEqual(1, rewards_tier_zero.Winners.Count);
		Assert.isTrue(sweepstakes_result.UserReward.IsValidObject);
		Assert.isEqual(1, sweepstakes_result.UserReward.Tier);
		Assert.isTrue(sweepstakes_result.UserReward.Rewards.Exists(x => x.RewardType == "reward_type_1" && x.RewardAmount == 10));
		Assert.isTrue(sweepstakes_result.UserReward.Rewards.Exists(x => x.RewardType == "reward_type_2" && x.RewardAmount == 10));

		// GUID4 must again have both tiers, a single grand-prize winner and no valid user reward.
		sweepstakes_result = pending_results.First(x => x.SweepstakeGUID == "GUID4");
		Assert.isEqual("GUID4", sweepstakes_result.SweepstakeGUID);
		Assert.isEqual("Previous Weekly", sweepstakes_result.Name);
		Assert.isEqual("Description of Weekly", sweepstakes_result.Description);
		Assert.isEqual("weekly", sweepstakes_result.Type);
		Assert.isEqual(250L, sweepstakes_result.UserEntryCount);
		Assert.isEqual(m_date_one.ToString(DATE_TIME_FORMAT), sweepstakes_result.EndDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(m_date_two.ToString(DATE_TIME_FORMAT), sweepstakes_result.ExpireDate.ToString(DATE_TIME_FORMAT));
		Assert.isFalse(sweepstakes_result.RewardTiers.is_null_or_empty());
		rewards_tier_one = sweepstakes_result.RewardTiers.Find(x => x.Tier == 1);
		Assert.isEqual(1, rewards_tier_one.Tier);
		Assert.isEqual("runner_up", rewards_tier_one.TierIdentifier);
		Assert.isTrue(rewards_tier_one.Rewards.Exists(x => x.RewardType == "reward_type_1" && x.RewardAmount == 10));
		Assert.isTrue(rewards_tier_one.Rewards.Exists(x => x.RewardType == "reward_type_2" && x.RewardAmount == 10));
		Assert.isTrue(rewards_tier_one.Winners.Exists(x => x == "Winner1"));
		Assert.isTrue(rewards_tier_one.Winners.Exists(x => x == "Winner2"));
		Assert.isTrue(rewards_tier_one.Winners.Exists(x => x == "Winner3"));
		rewards_tier_zero = sweepstakes_result.RewardTiers.First(x => x.Tier == 0);
		Assert.isEqual(0L, rewards_tier_zero.Tier);
		Assert.isEqual("grand_prize", rewards_tier_zero.TierIdentifier);
		Assert.isTrue(rewards_tier_zero.Rewards.Exists(x => x.RewardType == "reward_type_1" && x.RewardAmount == 100));
		Assert.isTrue(rewards_tier_zero.Rewards.Exists(x => x.RewardType == "reward_type_2" && x.RewardAmount == 500));
		Assert.isTrue(rewards_tier_zero.Rewards.Exists(x => x.RewardType == "reward_type_3" && x.RewardAmount == 500));
		Assert.isTrue(rewards_tier_zero.Winners.Exists(x => x == "Winner0"));
		Assert.isEqual(1L, rewards_tier_zero.Winners.Count);
		Assert.isFalse(sweepstakes_result.UserReward.IsValidObject);

		// Uncalculated entries from the combined table must still come without tiers or a user
		// reward.
		sweepstakes_result = uncalculated_sweepstakes.First(x => x.SweepstakeGUID == "GUID5");
		Assert.isEqual("GUID5", sweepstakes_result.SweepstakeGUID);
		Assert.isEqual("Previous Daily", sweepstakes_result.Name);
		Assert.isEqual("Description of Daily", sweepstakes_result.Description);
		Assert.isEqual("daily", sweepstakes_result.Type);
		Assert.isEqual(100L, sweepstakes_result.UserEntryCount);
		Assert.isEqual(m_date_three.ToString(DATE_TIME_FORMAT), sweepstakes_result.EndDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(m_date_four.ToString(DATE_TIME_FORMAT), sweepstakes_result.ExpireDate.ToString(DATE_TIME_FORMAT));
		Assert.isTrue(sweepstakes_result.RewardTiers.is_null_or_empty());
		Assert.isFalse(sweepstakes_result.UserReward.IsValidObject);

		sweepstakes_result = uncalculated_sweepstakes.First(x => x.SweepstakeGUID == "GUID6");
		Assert.isEqual("GUID6", sweepstakes_result.SweepstakeGUID);
		Assert.isEqual("Previous Weekly", sweepstakes_result.Name);
		Assert.isEqual("Description of Weekly", sweepstakes_result.Description);
		Assert.isEqual("weekly", sweepstakes_result.Type);
		Assert.isEqual(250L, sweepstakes_result.UserEntryCount);
		Assert.isEqual(m_date_three.ToString(DATE_TIME_FORMAT), sweepstakes_result.EndDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(m_date_four.ToString(DATE_TIME_FORMAT), sweepstakes_result.ExpireDate.ToString(DATE_TIME_FORMAT));
		Assert.isTrue(sweepstakes_result.RewardTiers.is_null_or_empty());
		Assert.isFalse(sweepstakes_result.UserReward.IsValidObject);

		// Set only after all four entries have passed.
		m_test_completed = true;	// Success
	}

	/// <summary>
	/// A failure event for the combined table marks the test as not completed.
	/// </summary>
	private void on_get_sweepstakes_results_failed_get_pending_results_success_both_listener(SweepstakesApiRelay.ErrorCode error_code)
	{
		m_test_completed = false;
	}
}
