/*
 * Tests how get_active_sweepstakes loads promotion info by answering a chain of relay requests
 * with canned tables. Each test sets the active-sweepstakes table, subscribes a message handler,
 * and starts the call. That handler removes itself and swaps UnitTestResponseData to the table for
 * the next request; in the partial-success case each handler also chains the next one. The
 * completion listener checks the error code, Promotion and the stored sweepstakes, then sets
 * m_test_completed, which the test asserts after the call. setup stamps fresh dates into the
 * tables, and shutdown replays no-data requests to empty the manager.
 */
using System;
using System.Collections.Generic;
using UnitTest;
using CyleBex.Sweepstakes;
using System.Linq;
using CyleBex;

public class UnitTestGetPromotionInfo : TestCase
{
	/// <summary>
	/// Both sides of every date check are formatted with this, so dates compare to the whole
	/// second.
	/// </summary>
	private const string DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

	#region Private property 

	private bool m_test_completed;
	private DateTime m_date_one;
	private DateTime m_date_two;
	private DateTime m_date_three;
	private DateTime m_date_four;

	#endregion

	#region Overrides

	public override void class_setup()
	{
		AccountsManager.Instance.set_up_unit_testing_environment("gc_id","username","displayname#123123"); 
		NetworkStateManager.isConnected = true;
	}

	public override void class_shutdown()
	{
		AccountsManager.Instance.shut_down_unit_testing_environment();        
		NetworkStateManager.isConnected = false;
		SweepstakesApiRelay.UnitTestResponseData = null;
	}

	/// <summary>
	/// Runs before each test, so the table dates are relative to that test's start: one is 3 hours
	/// back, two and three are 24 hours ahead, and four is 48 hours ahead.
	/// </summary>
	public override void setup()
	{
		m_date_one = DateTime.Now - TimeSpan.FromHours(3); 
		m_date_two = DateTime.Now + TimeSpan.FromHours(24);
		m_date_three = DateTime.Now + TimeSpan.FromHours(24);
		m_date_four = DateTime.Now + TimeSpan.FromHours(48);
		SweepstakesUnitTestTables.BaseDate_1 = m_date_one.ToString(DATE_TIME_FORMAT);
		SweepstakesUnitTestTables.BaseDate_2 = m_date_two.ToString(DATE_TIME_FORMAT);
		SweepstakesUnitTestTables.BaseDate_3 = m_date_three.ToString(DATE_TIME_FORMAT);
		SweepstakesUnitTestTables.BaseDate_4 = m_date_four.ToString(DATE_TIME_FORMAT);
	}

	public override void shutdown()
	{
		// Only completion listeners are removed here. Each message handler removes itself when its
		// message arrives.
		SweepstakesManager.on_get_active_sweepstakes_complete -= on_get_active_sweepstakes_complete_fail_listener;
		SweepstakesManager.on_get_active_sweepstakes_complete -= on_get_active_sweepstakes_complete_no_data_listener;
		SweepstakesManager.on_get_active_sweepstakes_complete -= on_get_active_sweepstakes_complete_partial_success_listener;
		// After the test data is cleared, each request is replayed with its no-data or
		// none-available table, emptying entries, user info and active sweepstakes. This runs
		// after the listeners are removed, so no assertion fires.
		SweepstakesManager.Instance.clear_unit_test_data();
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_AVAILABLE_ENTRIES_NO_DATA_HASHTABLE;
		SweepstakesManager.Instance.get_available_entries();
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_INFO_NO_DATA_HASHTABLE;
		SweepstakesManager.Instance.get_user_info();
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_ACTIVE_SWEEPSTAKES_NONE_AVAILABLE_HASHTABLE;
		SweepstakesManager.Instance.get_active_sweepstakes();
		SweepstakesManager.set_player_required_value(SweepstakesManager.PlayerValueType.PlayerLevel, null);
		// Stored entries are also cleared directly once the replays are done.
		SweepstakesManager.Instance.CurrentAvailableEntries.Clear();
		m_test_completed = false;
	}

	#endregion

	#region Fail

	[UnitTestMethod, SweepstakesUnitTestMethod]
	public void test_get_promotion_info_fail()
	{
		// This table answers only the first request; the message handler replaces it before the
		// promotion-info request is served.
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_ACTIVE_SWEEPSTAKES_HASHTABLE;
		SweepstakesManager.on_get_active_sweepstakes_complete += on_get_active_sweepstakes_complete_fail_listener;
		SweepstakesApiRelay.on_message_received_event += on_message_received_first_fail_listener;
		SweepstakesManager.Instance.get_active_sweepstakes();

		Assert.isTrue(m_test_completed);
	}

	private void on_message_received_first_fail_listener(NetworkMessage message)
	{
		// The handler removes itself first, so it does not swap the table again on later messages.
		SweepstakesApiRelay.on_message_received_event -= on_message_received_first_fail_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_PROMOTION_INFO_INVALID_DATA_HASHTABLE;
	}

	private void on_get_active_sweepstakes_complete_fail_listener(List<Sweepstake> sweepstakes, SweepstakesApiRelay.ErrorCode error_code)
	{
		// An invalid promotion response ends the whole call with MissingData. Promotion stays null
		// and no active sweepstakes are stored, even though the first response was the full table.
		Assert.isEqual(SweepstakesApiRelay.ErrorCode.MissingData, error_code);
		Assert.isNull(SweepstakesManager.Instance.Promotion);
		Assert.isTrue(SweepstakesManager.Instance.CurrentActiveSweepstakes.is_null_or_empty());

		m_test_completed = true;
	}

	#endregion

	#region No data

	[UnitTestMethod, SweepstakesUnitTestMethod]
	public void test_get_promotion_info_no_data()
	{
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_ACTIVE_SWEEPSTAKES_HASHTABLE;
		SweepstakesManager.on_get_active_sweepstakes_complete += on_get_active_sweepstakes_complete_no_data_listener;
		SweepstakesApiRelay.on_message_received_event += on_message_received_first_no_data_listener;
		SweepstakesManager.Instance.get_active_sweepstakes();

		Assert.isTrue(m_test_completed);
	}

	private void on_message_received_first_no_data_listener(NetworkMessage message)
	{
		SweepstakesApiRelay.on_message_received_event -= on_message_received_first_no_data_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_PROMOTION_INFO_NONE_AVAILABLE_HASHTABLE;
	}

	private void on_get_active_sweepstakes_complete_no_data_listener(List<Sweepstake> sweepstakes, SweepstakesApiRelay.ErrorCode error_code)
	{
		// A none-available promotion response has the same outcome as invalid data: MissingData, a
		// null Promotion and no stored sweepstakes.
		Assert.isEqual(SweepstakesApiRelay.ErrorCode.MissingData, error_code);
		Assert.isNull(SweepstakesManager.Instance.Promotion);
		Assert.isTrue(SweepstakesManager.Instance.CurrentActiveSweepstakes.is_null_or_empty());

		m_test_completed = true;
	}

	#endregion

	#region Partial success

	[UnitTestMethod, SweepstakesUnitTestMethod]
	public void test_get_promotion_info_partial_success()
	{
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_ACTIVE_SWEEPSTAKES_HASHTABLE;
		SweepstakesManager.on_get_active_sweepstakes_complete += on_get_active_sweepstakes_complete_partial_success_listener;
		// This case needs three table swaps (promotion info, user info, available entries), so
		// each message handler subscribes the next.
		SweepstakesApiRelay.on_message_received_event += on_message_received_first_partial_success_listener;
		SweepstakesManager.Instance.get_active_sweepstakes();

		Assert.isTrue(m_test_completed);
	}

	private void on_message_received_first_partial_success_listener(NetworkMessage message)
	{
		SweepstakesApiRelay.on_message_received_event -= on_message_received_first_partial_success_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_PROMOTION_INFO_PARTIAL_DATA_HASHTABLE;
		// Subscribed after the promotion table is set, so it swaps in the user-info table for the
		// request that follows.
		SweepstakesApiRelay.on_message_received_event += on_message_received_second_partial_success_listener;
	}

	private void on_message_received_second_partial_success_listener(NetworkMessage message)
	{
		SweepstakesApiRelay.on_message_received_event -= on_message_received_second_partial_success_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_INFO_HASHTABLE;
		SweepstakesApiRelay.on_message_received_event += on_message_received_third_partial_success_listener;
	}

	private void on_message_received_third_partial_success_listener(NetworkMessage message)
	{
		SweepstakesApiRelay.on_message_received_event -= on_message_received_third_partial_success_listener;
		// This is the last table served, and its entries are what first.AvailableEntries is
		// checked against below.
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_AVAILABLE_ENTRIES_HASHTABLE;
	}

	private void on_get_active_sweepstakes_complete_partial_success_listener(List<Sweepstake> sweepstakes, SweepstakesApiRelay.ErrorCode error_code)
	{
		// Partial promotion data still completes with ErrorCode.None and a non-null Promotion.
		Assert.isEqual(SweepstakesApiRelay.ErrorCode.None, error_code);
		Assert.isNotNull(SweepstakesManager.Instance.Promotion);
		Assert.isFalse(SweepstakesManager.Instance.CurrentActiveSweepstakes.is_null_or_empty());

		Sweepstake first = sweepstakes.First(x => x.SweepstakeGUID == "GUID1");
		Assert.isEqual("GUID1", first.SweepstakeGUID);
		Assert.isEqual("daily", first.Type);
		Assert.isEqual("Daily", first.Name);

		RewardTierInfo tier;
		AutoEntryInfo auto_entry;

		Assert.isEqual(m_date_one.ToString(DATE_TIME_FORMAT), first.StartDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(m_date_two.ToString(DATE_TIME_FORMAT), first.EndDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(50, first.MaxEntries);
		Assert.isEqual(10, first.CurrentEntryCount);
		// 11 is the sum of the tier winner counts checked below: 10 for runner_up plus 1 for
		// grand_prize.
		Assert.isEqual(11, first.TotalWinners);
		Assert.isTrue(!first.RewardTiers.is_null_or_empty());

		// Tiers are found by their Tier number, not by list position: tier 1 is runner_up and tier
		// 0 is grand_prize.
		tier = first.RewardTiers.Find(x => x.Tier == 1);
		Assert.isEqual(1,tier.Tier);
		Assert.isEqual("runner_up", tier.TierIdentifier);
		Assert.isEqual(10, tier.NumWinners);
		Assert.isTrue(tier.Rewards.Exists(x =>x.RewardType == "reward_type_1" && x.RewardAmount == 10));
		Assert.isTrue(tier.Rewards.Exists(x => x.RewardType == "reward_type_2" && x.RewardAmount == 50));

		tier = first.RewardTiers.Find(x => x.Tier == 0);
		Assert.isEqual(0,tier.Tier);
		Assert.isEqual("grand_prize", tier.TierIdentifier);
		Assert.isEqual(1, tier.NumWinners);
		Assert.isTrue(tier.Rewards.Exists(x =>x.RewardType == "reward_type_1" && x.RewardAmount == 100));
		Assert.isTrue(tier.Rewards.Exists(x => x.RewardType == "reward_type_2" && x.RewardAmount == 500));

		Assert.isTrue(!first.AutoEntries.is_null_or_empty());
		// The auto entry points at GUID2 and records a required count of 50, progress of 25 and 20
		// entries awarded.
		auto_entry = first.AutoEntries.Find(x => x.SweepstakeGUID == "GUID2");
		Assert.isEqual("GUID2", auto_entry.SweepstakeGUID);
		Assert.isEqual(50, auto_entry.RequiredEntryCount);
		Assert.isEqual(20, auto_entry.NumEntriesAwarded);
		Assert.isEqual(25, auto_entry.CurrentEntryProgress);

		// The two entries on GUID1 carry the same values the available-entries test checks under
		// its GUID1 key: entry_GUID1 is a video entry with multiplier 5, and entry_GUID2 is a
		// general one.
		Assert.isEqual(2, first.AvailableEntries.Count);

		EntryInfo first_entry = first.AvailableEntries.First(x => x.EntryGUID == "entry_GUID1");
		Assert.isEqual("entry_GUID1", first_entry.EntryGUID);
		Assert.isEqual("video", first_entry.EntryType);
		Assert.isEqual(5.0f, first_entry.VideoMultiplyAmount);
		Assert.isEqual(m_date_one.ToString(DATE_TIME_FORMAT), first_entry.StartDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(m_date_two.ToString(DATE_TIME_FORMAT), first_entry.EndDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(10, first_entry.NumEntriesAwarded);

		EntryInfo second_entry = first.AvailableEntries.First(x => x.EntryGUID == "entry_GUID2");
		Assert.isEqual("entry_GUID2", second_entry.EntryGUID);
		Assert.isEqual("general", second_entry.EntryType);
		Assert.isEqual(1.0f, second_entry.VideoMultiplyAmount);
		Assert.isEqual(m_date_three.ToString(DATE_TIME_FORMAT), second_entry.StartDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(m_date_four.ToString(DATE_TIME_FORMAT), second_entry.EndDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(10, second_entry.NumEntriesAwarded);

		// GUID2 is checked only for an empty Type. First throws if GUID2 is missing from the list,
		// which also fails the test.
		Sweepstake second = sweepstakes.First(x => x.SweepstakeGUID == "GUID2");
		Assert.isEqual(string.Empty, second.Type);

		m_test_completed = true;
	}

	#endregion
}
