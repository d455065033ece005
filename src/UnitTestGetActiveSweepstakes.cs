/*
 * Exercises SweepstakesManager.get_active_sweepstakes against invalid, disabled, empty and full
 * replies. Before each manager call it stages a canned hashtable in
 * SweepstakesApiRelay.UnitTestResponseData, then checks what the
 * on_get_active_sweepstakes_complete event and the manager's properties report. Each test asserts
 * m_test_completed right after calling the manager, so it passes only if the completion listener
 * has already run when that call returns. For full loads, on_message_received_event listeners form
 * a chain: each one unsubscribes itself, stages the next table and subscribes its successor, so
 * successive received messages meet the promotion info, user info and available entries tables in
 * turn. setup writes run-relative dates into SweepstakesUnitTestTables, and shutdown unhooks the
 * completion listeners and feeds no-data replies through the manager before the next test.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using CyleBex.Sweepstakes;

/// <summary>
/// Holds the reference dates and completion flag shared by each test and its listeners. The
/// listeners are instance methods so they can set m_test_completed and read the dates captured in
/// setup.
/// </summary>
public class UnitTestGetActiveSweepstakes : UnitTest.TestCase
{
	/// <summary>
	/// This format has no fractional seconds, so two times compared through it match to the second:
	/// 14:05:09.412 and 14:05:09.000 both become the same string. setup uses the same format to
	/// publish the dates to the tables.
	/// </summary>
	private const string DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
	/// <summary>
	/// Set to true only as the last statement of a completion listener, after all its checks. If
	/// the listener never runs, or runs after the manager call returns, the assert that follows the
	/// call sees false. shutdown sets it back to false.
	/// </summary>
	private bool m_test_completed;
	/// <summary>
	/// Three hours before setup ran, and the only reference date in the past. The asserts expect it
	/// as the start of GUID1, its video entry and the promotion.
	/// </summary>
	private DateTime m_date_one;
	/// <summary>
	/// One day after setup ran. The asserts expect it as the end of GUID1, its video entry and the
	/// promotion.
	/// </summary>
	private DateTime m_date_two;
	/// <summary>
	/// Same one-day offset as m_date_two, but read from a separate DateTime.Now. The asserts expect
	/// it as the start of GUID2 and of the general entries.
	/// </summary>
	private DateTime m_date_three;
	/// <summary>
	/// Two days after setup ran. The asserts expect it as the end of GUID2 and of the general
	/// entries.
	/// </summary>
	private DateTime m_date_four;

	public UnitTestGetActiveSweepstakes() : base() {}

	/// <summary>
	/// Puts AccountsManager into its unit testing environment with fixed ids and marks the network
	/// as connected for the whole class. class_shutdown undoes both.
	/// </summary>
	public override void class_setup()
	{
		AccountsManager.Instance.set_up_unit_testing_environment( "gc_id", "username", "displayname#123123" );
		NetworkStateManager.isConnected = true;
	}

	/// <summary>
	/// Besides undoing class_setup, it nulls UnitTestResponseData so no staged table is left behind
	/// after this class.
	/// </summary>
	public override void class_shutdown()
	{
		AccountsManager.Instance.shut_down_unit_testing_environment();
		NetworkStateManager.isConnected = false;
		SweepstakesApiRelay.UnitTestResponseData = null;
	}

	/// <summary>
	/// Captures the reference dates fresh for each test, so every table date is relative to when
	/// that test started and not to a fixed calendar date.
	/// </summary>
	public override void setup()
	{
		m_date_one = DateTime.Now - TimeSpan.FromHours( 3.0 );
		m_date_two = DateTime.Now + TimeSpan.FromDays( 1.0 );
		m_date_three = DateTime.Now + TimeSpan.FromDays( 1.0 );
		m_date_four = DateTime.Now + TimeSpan.FromDays( 2.0 );
		// The tables only see these strings, so they carry second precision at most. The listeners
		// then expect, for example, GUID1 to span BaseDate_1 to BaseDate_2.
		SweepstakesUnitTestTables.BaseDate_1 = m_date_one.ToString( DATE_TIME_FORMAT );
		SweepstakesUnitTestTables.BaseDate_2 = m_date_two.ToString( DATE_TIME_FORMAT );
		SweepstakesUnitTestTables.BaseDate_3 = m_date_three.ToString( DATE_TIME_FORMAT );
		SweepstakesUnitTestTables.BaseDate_4 = m_date_four.ToString( DATE_TIME_FORMAT );
	}

	/// <summary>
	/// Removing a delegate that was never added is a no-op in C#, so all seven removals are
	/// harmless whichever single test just ran. The manager is then cleared and walked through
	/// three no-data replies.
	/// </summary>
	public override void shutdown()
	{
		SweepstakesManager.on_get_active_sweepstakes_complete -= on_get_active_sweepstakes_complete_fail_listener;
		SweepstakesManager.on_get_active_sweepstakes_complete -= on_get_active_sweepstakes_complete_system_disabled_listener;
		SweepstakesManager.on_get_active_sweepstakes_complete -= on_get_active_sweepstakes_complete_no_data_listener;
		SweepstakesManager.on_get_active_sweepstakes_complete -= on_get_active_sweepstakes_complete_success_listener;
		SweepstakesManager.on_get_active_sweepstakes_complete -= on_get_active_sweepstakes_complete_success_to_no_data_listener;
		SweepstakesManager.on_get_active_sweepstakes_complete -= on_get_active_sweepstakes_complete_success_after_user_info_listener;
		SweepstakesManager.on_get_active_sweepstakes_complete -= on_get_active_sweepstakes_complete_success_after_promotion_info_listener;
		// After the manager's own test data is cleared, each staged table is set immediately
		// before the one call meant to consume it: no-data entries, then no-data user info, then
		// no active sweepstakes.
		SweepstakesManager.Instance.clear_unit_test_data();
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_AVAILABLE_ENTRIES_NO_DATA_HASHTABLE;
		SweepstakesManager.Instance.get_available_entries();
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_INFO_NO_DATA_HASHTABLE;
		SweepstakesManager.Instance.get_user_info();
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_ACTIVE_SWEEPSTAKES_NONE_AVAILABLE_HASHTABLE;
		SweepstakesManager.Instance.get_active_sweepstakes();
		// The success listeners expect this value to be 5 after a full load. Nulling it here means
		// a later test sees 5 only if its own replies set it.
		SweepstakesManager.set_player_required_value( SweepstakesManager.PlayerValueType.PlayerLevel, null );
		// Cleared directly as well as through the no-data entries reply above.
		SweepstakesManager.Instance.CurrentAvailableEntries.Clear();
		// Nulled so the next setup has to publish fresh dates before any table uses them.
		SweepstakesUnitTestTables.BaseDate_1 = null;
		SweepstakesUnitTestTables.BaseDate_2 = null;
		SweepstakesUnitTestTables.BaseDate_3 = null;
		SweepstakesUnitTestTables.BaseDate_4 = null;
		// Reset last, after every reset call above, so a listener still attached can't leave it
		// true for the next test.
		m_test_completed = false;
	}

	#pragma warning disable 1998
	/// <summary>
	/// Invalid data must produce a MissingData error code and a null list, and must leave the
	/// manager's active list null or empty.
	/// </summary>
	[UnitTest.UnitTestMethod]
	[UnitTest.SweepstakesUnitTestMethod]
	public void test_get_active_sweepstakes_fail()
	{
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_ACTIVE_SWEEPSTAKES_INVALID_DATA_HASHTABLE;
		
		// Subscribed before the call because the test expects completion to fire before
		// get_active_sweepstakes returns. Subscribing afterwards would miss it.
		SweepstakesManager.on_get_active_sweepstakes_complete += on_get_active_sweepstakes_complete_fail_listener;
		
		SweepstakesManager.Instance.get_active_sweepstakes();
		
		// Checked immediately after the call, with no wait, so this fails if completion is raised
		// later.
		UnitTest.Assert.isTrue( m_test_completed );
		UnitTest.Assert.isTrue( SweepstakesManager.Instance.CurrentActiveSweepstakes.is_null_or_empty() );
	}
	#pragma warning restore 1998

	/// <summary>
	/// Reached only through the invalid-data reply. It insists on MissingData specifically, not
	/// just any error, and on a null list instead of an empty one.
	/// </summary>
	private void on_get_active_sweepstakes_complete_fail_listener( List<Sweepstake> sweepstakes, SweepstakesApiRelay.ErrorCode error_code )
	{
		UnitTest.Assert.isEqual( SweepstakesApiRelay.ErrorCode.MissingData, error_code );
		UnitTest.Assert.isNull( sweepstakes );
		m_test_completed = true;
	}
	#pragma warning disable 1998
	/// <summary>
	/// A system-disabled reply must surface as the SystemDisabled code and must also leave
	/// SystemEnabled false on the manager.
	/// </summary>
	[UnitTest.UnitTestMethod]
	[UnitTest.SweepstakesUnitTestMethod]
	public void test_get_active_sweepstakes_system_disabled()
	{
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_ACTIVE_SWEEPSTAKES_SYSTEM_DISABLED_HASHTABLE;
		
		SweepstakesManager.on_get_active_sweepstakes_complete += on_get_active_sweepstakes_complete_system_disabled_listener;
		
		SweepstakesManager.Instance.get_active_sweepstakes();
		
		UnitTest.Assert.isTrue( m_test_completed );
		UnitTest.Assert.isTrue( SweepstakesManager.Instance.CurrentActiveSweepstakes.is_null_or_empty() );
		UnitTest.Assert.isFalse( SweepstakesManager.Instance.SystemEnabled );
	}
	#pragma warning restore 1998

	/// <summary>
	/// Same shape as the MissingData listener: only the error code differs, and the list must still
	/// be null.
	/// </summary>
	private void on_get_active_sweepstakes_complete_system_disabled_listener( List<Sweepstake> sweepstakes, SweepstakesApiRelay.ErrorCode error_code )
	{
		UnitTest.Assert.isEqual( SweepstakesApiRelay.ErrorCode.SystemDisabled, error_code );
		UnitTest.Assert.isNull( sweepstakes );
		m_test_completed = true;
	}

	#pragma warning disable 1998
	/// <summary>
	/// An empty reply counts as success here: the error code is None, unlike the invalid-data case,
	/// and the list may be null or empty.
	/// </summary>
	[UnitTest.UnitTestMethod]
	[UnitTest.SweepstakesUnitTestMethod]
	public void test_get_active_sweepstakes_no_data()
	{
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_ACTIVE_SWEEPSTAKES_NONE_AVAILABLE_HASHTABLE;
		
		SweepstakesManager.on_get_active_sweepstakes_complete += on_get_active_sweepstakes_complete_no_data_listener;
		
		SweepstakesManager.Instance.get_active_sweepstakes();
		
		UnitTest.Assert.isTrue( m_test_completed );
		UnitTest.Assert.isTrue( SweepstakesManager.Instance.CurrentActiveSweepstakes.is_null_or_empty() );
	}
	#pragma warning restore 1998

	/// <summary>
	/// is_null_or_empty lets the manager pass either null or an empty list for the no-data case.
	/// </summary>
	private void on_get_active_sweepstakes_complete_no_data_listener( List<Sweepstake> sweepstakes, SweepstakesApiRelay.ErrorCode error_code )
	{
		UnitTest.Assert.isEqual( SweepstakesApiRelay.ErrorCode.None, error_code );
		UnitTest.Assert.isTrue( sweepstakes.is_null_or_empty() );
		m_test_completed = true;
	}

	#pragma warning disable 1998
	/// <summary>
	/// Full load: the active sweepstakes table is staged first, and the message chain switches to
	/// the follow-up tables as replies arrive. Afterwards exactly two sweepstakes are held and the
	/// system is enabled.
	/// </summary>
	[UnitTest.UnitTestMethod]
	[UnitTest.SweepstakesUnitTestMethod]
	public void test_get_active_sweepstakes_success()
	{
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_ACTIVE_SWEEPSTAKES_HASHTABLE;
		
		SweepstakesManager.on_get_active_sweepstakes_complete += on_get_active_sweepstakes_complete_success_listener;
		// The first link of the chain. It runs on the first received message after this point and
		// swaps the table for whatever the manager requests next.
		SweepstakesApiRelay.on_message_received_event += on_message_received_first_success_listener;
		
		SweepstakesManager.Instance.get_active_sweepstakes();
		
		UnitTest.Assert.isTrue( m_test_completed );
		// Two sweepstakes are expected: GUID1 (daily) and GUID2 (weekly), both detailed in the
		// listener.
		UnitTest.Assert.isEqual( 2, SweepstakesManager.Instance.CurrentActiveSweepstakes.Count );
		UnitTest.Assert.isTrue( SweepstakesManager.Instance.SystemEnabled );
	}
	#pragma warning restore 1998
	
	/// <summary>
	/// First link: once a message has arrived, it stages the promotion info table and arms the
	/// second link.
	/// </summary>
	private void on_message_received_first_success_listener( NetworkMessage message )
	{
		// Unsubscribing before staging means a later message cannot run this link again and push
		// the promotion table back over a table already advanced.
		SweepstakesApiRelay.on_message_received_event -= on_message_received_first_success_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_PROMOTION_INFO_HASHTABLE;
		SweepstakesApiRelay.on_message_received_event += on_message_received_second_success_listener;
	}
	
	/// <summary>
	/// Second link: stages the user info table and arms the third.
	/// </summary>
	private void on_message_received_second_success_listener( NetworkMessage message )
	{
		SweepstakesApiRelay.on_message_received_event -= on_message_received_second_success_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_INFO_HASHTABLE;
		SweepstakesApiRelay.on_message_received_event += on_message_received_third_success_listener;
	}
	
	/// <summary>
	/// Last link: stages the available entries table and arms no successor, so any further message
	/// keeps meeting that table.
	/// </summary>
	private void on_message_received_third_success_listener( NetworkMessage message )
	{
		SweepstakesApiRelay.on_message_received_event -= on_message_received_third_success_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_AVAILABLE_ENTRIES_HASHTABLE;
	}

	/// <summary>
	/// Checks the full merged result at the moment completion fires. That moment must come after
	/// the later tables were applied, because the player level, promotion and entries checks below
	/// need them.
	/// </summary>
	private void on_get_active_sweepstakes_complete_success_listener( List<Sweepstake> sweepstakes, SweepstakesApiRelay.ErrorCode error_code )
	{
		UnitTest.Assert.isEqual( SweepstakesApiRelay.ErrorCode.None, error_code );
		UnitTest.Assert.isTrue( !sweepstakes.is_null_or_empty() );
		// The required player level must be 5. This matches promotion_info.RequiredGameValues for
		// PlayerLevel, checked further down.
		UnitTest.Assert.isNotNull( SweepstakesManager.get_player_required_value( SweepstakesManager.PlayerValueType.PlayerLevel ) );
		UnitTest.Assert.isEqual( 5, (int)SweepstakesManager.get_player_required_value( SweepstakesManager.PlayerValueType.PlayerLevel ) );
		// Sweepstakes are looked up by GUID, so their order in the list doesn't matter. First
		// throws if no match exists, so a missing GUID fails with an exception, not an assert.
		Sweepstake sweepstake = sweepstakes.First( x => x.SweepstakeGUID == "GUID1" );
		UnitTest.Assert.isEqual( "GUID1", sweepstake.SweepstakeGUID );
		UnitTest.Assert.isEqual( "daily", sweepstake.Type );
		UnitTest.Assert.isEqual( "Daily", sweepstake.Name);
		// Dates are compared as formatted strings, at second precision, against the values setup
		// published.
		UnitTest.Assert.isEqual( m_date_one.ToString( DATE_TIME_FORMAT ), sweepstake.StartDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( m_date_two.ToString( DATE_TIME_FORMAT ), sweepstake.EndDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( 50, sweepstake.MaxEntries );
		UnitTest.Assert.isEqual( 10, sweepstake.CurrentEntryCount );
		// The total matches the sum of the tiers' winners below: 10 runner_up plus 1 grand_prize
		// gives 11.
		UnitTest.Assert.isEqual( 11, sweepstake.TotalWinners );
		UnitTest.Assert.isTrue( !sweepstake.RewardTiers.is_null_or_empty() );
		// Tiers are found by Tier number, not by position, so any tier order in the reply passes.
		RewardTierInfo reward_tier_info = sweepstake.RewardTiers.Find( x => x.Tier == 1 );
		UnitTest.Assert.isEqual( 1, reward_tier_info.Tier );
		UnitTest.Assert.isEqual( "runner_up", reward_tier_info.TierIdentifier );
		UnitTest.Assert.isEqual( 10, reward_tier_info.NumWinners );
		// Exists checks that some reward has this type and amount. It doesn't check the count, so
		// extra rewards in a tier would also pass.
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_1" && x.RewardAmount == 10 ) );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_2" && x.RewardAmount == 50 ) );
		reward_tier_info = sweepstake.RewardTiers.Find( x => x.Tier == 0 );
		UnitTest.Assert.isEqual( 0, reward_tier_info.Tier );
		UnitTest.Assert.isEqual( "grand_prize", reward_tier_info.TierIdentifier );
		UnitTest.Assert.isEqual( 1, reward_tier_info.NumWinners );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_1" && x.RewardAmount == 100 ) );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_2" && x.RewardAmount == 500 ) );
		UnitTest.Assert.isTrue( !sweepstake.AutoEntries.is_null_or_empty() );
		// GUID1 carries an auto entry pointing at GUID2: 25 of the required 50 entries so far,
		// awarding 20.
		AutoEntryInfo auto_entry_info = sweepstake.AutoEntries.Find( x => x.SweepstakeGUID == "GUID2" );
		UnitTest.Assert.isEqual( "GUID2", auto_entry_info.SweepstakeGUID );
		UnitTest.Assert.isEqual( 50, auto_entry_info.RequiredEntryCount );
		UnitTest.Assert.isEqual( 20, auto_entry_info.NumEntriesAwarded );
		UnitTest.Assert.isEqual( 25, auto_entry_info.CurrentEntryProgress );
		// GUID1 must have exactly two entries: a video entry and a general one.
		UnitTest.Assert.isEqual( 2, sweepstake.AvailableEntries.Count );
		EntryInfo entry_info = sweepstake.AvailableEntries.First( x => x.EntryGUID == "entry_GUID1" );
		UnitTest.Assert.isEqual( "entry_GUID1", entry_info.EntryGUID );
		UnitTest.Assert.isEqual( "video", entry_info.EntryType );
		// The video entry carries a 5.0 multiplier. The general entries below carry 1.0.
		UnitTest.Assert.isEqual( 5.0f, entry_info.VideoMultiplyAmount );
		UnitTest.Assert.isEqual( m_date_one.ToString( DATE_TIME_FORMAT ), entry_info.StartDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( m_date_two.ToString( DATE_TIME_FORMAT ), entry_info.EndDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( 10, entry_info.NumEntriesAwarded );
		entry_info = sweepstake.AvailableEntries.First( x => x.EntryGUID == "entry_GUID2" );
		UnitTest.Assert.isEqual( "entry_GUID2", entry_info.EntryGUID );
		UnitTest.Assert.isEqual( "general", entry_info.EntryType );
		UnitTest.Assert.isEqual( 1.0f, entry_info.VideoMultiplyAmount );
		// The general entry runs from date three to date four, so unlike the video entry it starts
		// in the future.
		UnitTest.Assert.isEqual( m_date_three.ToString( DATE_TIME_FORMAT ), entry_info.StartDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( m_date_four.ToString( DATE_TIME_FORMAT ), entry_info.EndDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( 10, entry_info.NumEntriesAwarded );
		sweepstake = sweepstakes.First( x => x.SweepstakeGUID == "GUID2" );
		UnitTest.Assert.isEqual( "GUID2", sweepstake.SweepstakeGUID );
		UnitTest.Assert.isEqual( "weekly", sweepstake.Type );
		UnitTest.Assert.isEqual( "Weekly", sweepstake.Name);
		UnitTest.Assert.isEqual( m_date_three.ToString( DATE_TIME_FORMAT ), sweepstake.StartDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( m_date_four.ToString( DATE_TIME_FORMAT ), sweepstake.EndDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( 100, sweepstake.MaxEntries );
		UnitTest.Assert.isEqual( 50, sweepstake.CurrentEntryCount );
		// Weekly total: 1000 runner_up plus 10 first_prize plus 1 grand_prize gives 1011.
		UnitTest.Assert.isEqual( 1011, sweepstake.TotalWinners );
		UnitTest.Assert.isTrue( !sweepstake.RewardTiers.is_null_or_empty() );
		reward_tier_info = sweepstake.RewardTiers.Find( x => x.Tier == 2 );
		UnitTest.Assert.isEqual( 2, reward_tier_info.Tier );
		UnitTest.Assert.isEqual( "runner_up", reward_tier_info.TierIdentifier );
		UnitTest.Assert.isEqual( 1000, reward_tier_info.NumWinners );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_1" && x.RewardAmount == 1 ) );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_2" && x.RewardAmount == 5 ) );
		reward_tier_info = sweepstake.RewardTiers.Find( x => x.Tier == 1 );
		UnitTest.Assert.isEqual( 1, reward_tier_info.Tier );
		UnitTest.Assert.isEqual( "first_prize", reward_tier_info.TierIdentifier );
		UnitTest.Assert.isEqual( 10, reward_tier_info.NumWinners );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_1" && x.RewardAmount == 100 ) );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_2" && x.RewardAmount == 500 ) );
		reward_tier_info = sweepstake.RewardTiers.Find( x => x.Tier == 0 );
		UnitTest.Assert.isEqual( 0, reward_tier_info.Tier );
		UnitTest.Assert.isEqual( "grand_prize", reward_tier_info.TierIdentifier );
		UnitTest.Assert.isEqual( 1, reward_tier_info.NumWinners );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_1" && x.RewardAmount == 1000 ) );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_2" && x.RewardAmount == 5000 ) );
		// The weekly grand prize has a third reward type that the daily one lacks.
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_3" && x.RewardAmount == 5 ) );
		// GUID2 has no auto entries. Either null or an empty list passes.
		UnitTest.Assert.isTrue( sweepstake.AutoEntries.is_null_or_empty() );
		// GUID2 has exactly one entry, which awards 50.
		UnitTest.Assert.isEqual( 1, sweepstake.AvailableEntries.Count );
		entry_info = sweepstake.AvailableEntries.First( x => x.EntryGUID == "entry_GUID3" );
		UnitTest.Assert.isEqual( "entry_GUID3", entry_info.EntryGUID );
		UnitTest.Assert.isEqual( "general", entry_info.EntryType );
		UnitTest.Assert.isEqual( 1.0f, entry_info.VideoMultiplyAmount );
		UnitTest.Assert.isEqual( m_date_three.ToString( DATE_TIME_FORMAT ), entry_info.StartDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( m_date_four.ToString( DATE_TIME_FORMAT ), entry_info.EndDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( 50, entry_info.NumEntriesAwarded );
		// Promotion data is read from the manager, not from the event arguments, so it must
		// already be stored when completion fires.
		PromotionInfo promotion_info = SweepstakesManager.Instance.Promotion;
		UnitTest.Assert.isNotNull( promotion_info );
		// RequiredGameValues is keyed by PlayerValueType. Its PlayerLevel entry is the same 5
		// returned by get_player_required_value above.
		UnitTest.Assert.isEqual( 5, promotion_info.RequiredGameValues[ SweepstakesManager.PlayerValueType.PlayerLevel ] );
		UnitTest.Assert.isEqual( "promo1", promotion_info.Type );
		// The rules link and disclosure text must match the table's strings exactly.
		UnitTest.Assert.isEqual( "http://www.studio.example", promotion_info.RulesURL );
		UnitTest.Assert.isEqual( "A bunch of legalese.", promotion_info.DisclosureText );
		UnitTest.Assert.isEqual( m_date_one.ToString( DATE_TIME_FORMAT ), promotion_info.StartDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( m_date_two.ToString( DATE_TIME_FORMAT ), promotion_info.EndDate.ToString( DATE_TIME_FORMAT ) );
		// The per-type promotion data repeats the daily and weekly figures already checked on the
		// sweepstakes. Only the daily entry is also checked with IsValidObject.
		SweepstakePromotionInfo sweepstake_promotion_info = promotion_info.SweepstakesTypes.Find( x => x.Type == "daily" );
		UnitTest.Assert.isTrue( sweepstake_promotion_info.IsValidObject );
		UnitTest.Assert.isEqual( "daily", sweepstake_promotion_info.Type );
		UnitTest.Assert.isEqual( "Daily", sweepstake_promotion_info.Name );
		UnitTest.Assert.isEqual( 50, sweepstake_promotion_info.MaxEntries );
		UnitTest.Assert.isEqual( 11, sweepstake_promotion_info.TotalWinners );
		UnitTest.Assert.isTrue( !sweepstake_promotion_info.RewardTierInfo.is_null_or_empty() );
		reward_tier_info = sweepstake_promotion_info.RewardTierInfo.Find( x => x.Tier == 1 );
		UnitTest.Assert.isEqual( 1, reward_tier_info.Tier );
		UnitTest.Assert.isEqual( "runner_up", reward_tier_info.TierIdentifier );
		UnitTest.Assert.isEqual( 10, reward_tier_info.NumWinners );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_1" && x.RewardAmount == 10 ) );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_2" && x.RewardAmount == 50 ) );
		reward_tier_info = sweepstake_promotion_info.RewardTierInfo.Find( x => x.Tier == 0 );
		UnitTest.Assert.isEqual( 0, reward_tier_info.Tier );
		UnitTest.Assert.isEqual( "grand_prize", reward_tier_info.TierIdentifier );
		UnitTest.Assert.isEqual( 1, reward_tier_info.NumWinners );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_1" && x.RewardAmount == 100 ) );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_2" && x.RewardAmount == 500 ) );
		sweepstake_promotion_info = promotion_info.SweepstakesTypes.Find( x => x.Type == "weekly" );
		UnitTest.Assert.isEqual( "weekly", sweepstake_promotion_info.Type );
		UnitTest.Assert.isEqual( "Weekly", sweepstake_promotion_info.Name );
		UnitTest.Assert.isEqual( 100, sweepstake_promotion_info.MaxEntries );
		// Same 1011 total as the weekly sweepstake: 1000 + 10 + 1.
		UnitTest.Assert.isEqual( 1011, sweepstake_promotion_info.TotalWinners );
		UnitTest.Assert.isTrue( !sweepstake_promotion_info.RewardTierInfo.is_null_or_empty() );
		reward_tier_info = sweepstake_promotion_info.RewardTierInfo.Find( x => x.Tier == 2 );
		UnitTest.Assert.isEqual( 2, reward_tier_info.Tier );
		UnitTest.Assert.isEqual( "runner_up", reward_tier_info.TierIdentifier );
		UnitTest.Assert.isEqual( 1000, reward_tier_info.NumWinners );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_1" && x.RewardAmount == 1 ) );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_2" && x.RewardAmount == 5 ) );
		reward_tier_info = sweepstake_promotion_info.RewardTierInfo.Find( x => x.Tier == 1 );
		UnitTest.Assert.isEqual( 1, reward_tier_info.Tier );
		UnitTest.Assert.isEqual( "first_prize", reward_tier_info.TierIdentifier );
		UnitTest.Assert.isEqual( 10, reward_tier_info.NumWinners );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_1" && x.RewardAmount == 100 ) );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_2" && x.RewardAmount == 500 ) );
		reward_tier_info = sweepstake_promotion_info.RewardTierInfo.Find( x => x.Tier == 0 );
		UnitTest.Assert.isEqual( 0, reward_tier_info.Tier );
		UnitTest.Assert.isEqual( "grand_prize", reward_tier_info.TierIdentifier );
		UnitTest.Assert.isEqual( 1, reward_tier_info.NumWinners );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_1" && x.RewardAmount == 1000 ) );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_2" && x.RewardAmount == 5000 ) );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_3" && x.RewardAmount == 5 ) );
		// Set only after every check above has run without stopping the listener.
		m_test_completed = true;
	}

	#pragma warning disable 1998
	/// <summary>
	/// Loads two sweepstakes, then asks again and gets a none-available reply. The manager must end
	/// with an empty active list, not keep the earlier two.
	/// </summary>
	[UnitTest.UnitTestMethod]
	[UnitTest.SweepstakesUnitTestMethod]
	public void test_get_active_sweepstakes_success_to_no_data()
	{
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_ACTIVE_SWEEPSTAKES_HASHTABLE;
		// First load with no completion listener and no message chain; it only puts sweepstakes
		// into the manager.
		SweepstakesManager.Instance.get_active_sweepstakes();
		
		// The chain is armed only for the second call. After the none-available reply arrives, any
		// further messages meet the promotion, user info and entries tables in turn.
		SweepstakesApiRelay.on_message_received_event += on_message_received_after_user_info_first_success_to_no_data_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_ACTIVE_SWEEPSTAKES_NONE_AVAILABLE_HASHTABLE;
		
		// The listener is attached only now, so it sees only the second, empty completion.
		SweepstakesManager.on_get_active_sweepstakes_complete += on_get_active_sweepstakes_complete_success_to_no_data_listener;
		
		SweepstakesManager.Instance.get_active_sweepstakes();
		
		UnitTest.Assert.isTrue( m_test_completed );
		// The active list must be empty even though the first call had loaded sweepstakes into it.
		UnitTest.Assert.isTrue( SweepstakesManager.Instance.CurrentActiveSweepstakes.is_null_or_empty() );
	}
	#pragma warning restore 1998
	
	#pragma warning disable 1998
	/// <summary>
	/// First link for this test: stages promotion info and arms the second link.
	/// </summary>
	private void on_message_received_after_user_info_first_success_to_no_data_listener( NetworkMessage message )
	{
		SweepstakesApiRelay.on_message_received_event -= on_message_received_after_user_info_first_success_to_no_data_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_PROMOTION_INFO_HASHTABLE;
		SweepstakesApiRelay.on_message_received_event += on_message_received_after_user_info_second_success_to_no_data_listener;
	}
	#pragma warning restore 1998
	
	#pragma warning disable 1998
	/// <summary>
	/// Second link: stages user info and arms the third.
	/// </summary>
	private void on_message_received_after_user_info_second_success_to_no_data_listener( NetworkMessage message )
	{
		SweepstakesApiRelay.on_message_received_event -= on_message_received_after_user_info_second_success_to_no_data_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_INFO_HASHTABLE;
		SweepstakesApiRelay.on_message_received_event += on_message_received_after_user_info_third_success_to_no_data_listener;
	}
	#pragma warning restore 1998
	
	#pragma warning disable 1998
	/// <summary>
	/// Last link: stages available entries and arms nothing further.
	/// </summary>
	private void on_message_received_after_user_info_third_success_to_no_data_listener( NetworkMessage message )
	{
		SweepstakesApiRelay.on_message_received_event -= on_message_received_after_user_info_third_success_to_no_data_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_AVAILABLE_ENTRIES_HASHTABLE;
	}
	#pragma warning restore 1998

	/// <summary>
	/// The error code must be None and the list null or empty: the earlier load is not reported
	/// again.
	/// </summary>
	private void on_get_active_sweepstakes_complete_success_to_no_data_listener( List<Sweepstake> sweepstakes, SweepstakesApiRelay.ErrorCode error_code )
	{
		UnitTest.Assert.isEqual( SweepstakesApiRelay.ErrorCode.None, error_code );
		UnitTest.Assert.isTrue( sweepstakes.is_null_or_empty() );
		m_test_completed = true;
	}

	#pragma warning disable 1998
	/// <summary>
	/// Loads user info first, then runs a full active sweepstakes load. The count must stay at two,
	/// so the second load does not add duplicates.
	/// </summary>
	[UnitTest.UnitTestMethod]
	[UnitTest.SweepstakesUnitTestMethod]
	public void test_get_active_sweepstakes_success_after_user_info()
	{
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_INFO_HASHTABLE;
		// A user info reply on its own is enough for the manager to hold two active sweepstakes,
		// as the next assert requires.
		SweepstakesManager.Instance.get_user_info();
		UnitTest.Assert.isEqual( 2, SweepstakesManager.Instance.CurrentActiveSweepstakes.Count );
		
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_ACTIVE_SWEEPSTAKES_HASHTABLE;
		
		SweepstakesManager.on_get_active_sweepstakes_complete += on_get_active_sweepstakes_complete_success_after_user_info_listener;
		// Same three-link chain as the plain success test, under its own names so the two tests
		// don't share handlers.
		SweepstakesApiRelay.on_message_received_event += on_message_received_after_user_info_first_success_listener;
		
		SweepstakesManager.Instance.get_active_sweepstakes();
		
		UnitTest.Assert.isTrue( m_test_completed );
		// Still two after a second full load, so the active list holds GUID1 and GUID2 once each.
		UnitTest.Assert.isEqual( 2, SweepstakesManager.Instance.CurrentActiveSweepstakes.Count );
	}
	#pragma warning restore 1998
	
	/// <summary>
	/// First link: stages promotion info and arms the second link.
	/// </summary>
	private void on_message_received_after_user_info_first_success_listener( NetworkMessage message )
	{
		SweepstakesApiRelay.on_message_received_event -= on_message_received_after_user_info_first_success_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_PROMOTION_INFO_HASHTABLE;
		SweepstakesApiRelay.on_message_received_event += on_message_received_after_user_info_second_success_listener;
	}

	#pragma warning disable 1998
	/// <summary>
	/// Second link: stages user info and arms the third.
	/// </summary>
	private void on_message_received_after_user_info_second_success_listener( NetworkMessage message )
	{
		SweepstakesApiRelay.on_message_received_event -= on_message_received_after_user_info_second_success_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_INFO_HASHTABLE;
		SweepstakesApiRelay.on_message_received_event += on_message_received_after_user_info_third_success_listener;
	}
	#pragma warning restore 1998

	#pragma warning disable 1998
	/// <summary>
	/// Last link: stages available entries.
	/// </summary>
	private void on_message_received_after_user_info_third_success_listener( NetworkMessage message )
	{
		SweepstakesApiRelay.on_message_received_event -= on_message_received_after_user_info_third_success_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_AVAILABLE_ENTRIES_HASHTABLE;
	}
	#pragma warning restore 1998

	/// <summary>
	/// Repeats the success checks on dates, counts, tiers, auto entries and available entries after
	/// the prior user info load. It skips the Name fields and the promotion block.
	/// </summary>
	private void on_get_active_sweepstakes_complete_success_after_user_info_listener( List<Sweepstake> sweepstakes, SweepstakesApiRelay.ErrorCode error_code )
	{
		UnitTest.Assert.isEqual( SweepstakesApiRelay.ErrorCode.None, error_code );
		UnitTest.Assert.isTrue( !sweepstakes.is_null_or_empty() );
		UnitTest.Assert.isNotNull( SweepstakesManager.get_player_required_value( SweepstakesManager.PlayerValueType.PlayerLevel ) );
		// The player level is still 5 after both loads.
		UnitTest.Assert.isEqual( 5, (int)SweepstakesManager.get_player_required_value( SweepstakesManager.PlayerValueType.PlayerLevel ) );
		Sweepstake sweepstake = sweepstakes.First( x => x.SweepstakeGUID == "GUID1" );
		UnitTest.Assert.isEqual( "GUID1", sweepstake.SweepstakeGUID );
		UnitTest.Assert.isEqual( "daily", sweepstake.Type );
		UnitTest.Assert.isEqual( m_date_one.ToString( DATE_TIME_FORMAT ), sweepstake.StartDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( m_date_two.ToString( DATE_TIME_FORMAT ), sweepstake.EndDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( 50, sweepstake.MaxEntries );
		// Entry counts and the 11-winner total must match the plain success load, so the earlier
		// user info reply does not change them.
		UnitTest.Assert.isEqual( 10, sweepstake.CurrentEntryCount );
		UnitTest.Assert.isEqual( 11, sweepstake.TotalWinners );
		UnitTest.Assert.isTrue( !sweepstake.RewardTiers.is_null_or_empty() );
		RewardTierInfo reward_tier_info = sweepstake.RewardTiers.Find( x => x.Tier == 1 );
		UnitTest.Assert.isEqual( 1, reward_tier_info.Tier );
		UnitTest.Assert.isEqual( "runner_up", reward_tier_info.TierIdentifier );
		UnitTest.Assert.isEqual( 10, reward_tier_info.NumWinners );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_1" && x.RewardAmount == 10 ) );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_2" && x.RewardAmount == 50 ) );
		reward_tier_info = sweepstake.RewardTiers.Find( x => x.Tier == 0 );
		UnitTest.Assert.isEqual( 0, reward_tier_info.Tier );
		UnitTest.Assert.isEqual( "grand_prize", reward_tier_info.TierIdentifier );
		UnitTest.Assert.isEqual( 1, reward_tier_info.NumWinners );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_1" && x.RewardAmount == 100 ) );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_2" && x.RewardAmount == 500 ) );
		UnitTest.Assert.isTrue( !sweepstake.AutoEntries.is_null_or_empty() );
		AutoEntryInfo auto_entry_info = sweepstake.AutoEntries.Find( x => x.SweepstakeGUID == "GUID2" );
		UnitTest.Assert.isEqual( "GUID2", auto_entry_info.SweepstakeGUID );
		UnitTest.Assert.isEqual( 50, auto_entry_info.RequiredEntryCount );
		UnitTest.Assert.isEqual( 20, auto_entry_info.NumEntriesAwarded );
		UnitTest.Assert.isEqual( 25, auto_entry_info.CurrentEntryProgress );
		UnitTest.Assert.isEqual( 2, sweepstake.AvailableEntries.Count );
		EntryInfo entry_info = sweepstake.AvailableEntries.First( x => x.EntryGUID == "entry_GUID1" );
		UnitTest.Assert.isEqual( "entry_GUID1", entry_info.EntryGUID );
		UnitTest.Assert.isEqual( "video", entry_info.EntryType );
		UnitTest.Assert.isEqual( 5.0f, entry_info.VideoMultiplyAmount );
		UnitTest.Assert.isEqual( m_date_one.ToString( DATE_TIME_FORMAT ), entry_info.StartDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( m_date_two.ToString( DATE_TIME_FORMAT ), entry_info.EndDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( 10, entry_info.NumEntriesAwarded );
		entry_info = sweepstake.AvailableEntries.First( x => x.EntryGUID == "entry_GUID2" );
		UnitTest.Assert.isEqual( "entry_GUID2", entry_info.EntryGUID );
		UnitTest.Assert.isEqual( "general", entry_info.EntryType );
		UnitTest.Assert.isEqual( 1.0f, entry_info.VideoMultiplyAmount );
		UnitTest.Assert.isEqual( m_date_three.ToString( DATE_TIME_FORMAT ), entry_info.StartDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( m_date_four.ToString( DATE_TIME_FORMAT ), entry_info.EndDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( 10, entry_info.NumEntriesAwarded );
		// GUID2 also keeps the same 1011-winner total and its single entry_GUID3 entry.
		sweepstake = sweepstakes.First( x => x.SweepstakeGUID == "GUID2" );
		UnitTest.Assert.isEqual( "GUID2", sweepstake.SweepstakeGUID );
		UnitTest.Assert.isEqual( "weekly", sweepstake.Type );
		UnitTest.Assert.isEqual( m_date_three.ToString( DATE_TIME_FORMAT ), sweepstake.StartDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( m_date_four.ToString( DATE_TIME_FORMAT ), sweepstake.EndDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( 100, sweepstake.MaxEntries );
		UnitTest.Assert.isEqual( 50, sweepstake.CurrentEntryCount );
		UnitTest.Assert.isEqual( 1011, sweepstake.TotalWinners );
		UnitTest.Assert.isTrue( !sweepstake.RewardTiers.is_null_or_empty() );
		reward_tier_info = sweepstake.RewardTiers.Find( x => x.Tier == 2 );
		UnitTest.Assert.isEqual( 2, reward_tier_info.Tier );
		UnitTest.Assert.isEqual( "runner_up", reward_tier_info.TierIdentifier );
		UnitTest.Assert.isEqual( 1000, reward_tier_info.NumWinners );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_1" && x.RewardAmount == 1 ) );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_2" && x.RewardAmount == 5 ) );
		reward_tier_info = sweepstake.RewardTiers.Find( x => x.Tier == 1 );
		UnitTest.Assert.isEqual( 1, reward_tier_info.Tier );
		UnitTest.Assert.isEqual( "first_prize", reward_tier_info.TierIdentifier );
		UnitTest.Assert.isEqual( 10, reward_tier_info.NumWinners );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_1" && x.RewardAmount == 100 ) );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_2" && x.RewardAmount == 500 ) );
		reward_tier_info = sweepstake.RewardTiers.Find( x => x.Tier == 0 );
		UnitTest.Assert.isEqual( 0, reward_tier_info.Tier );
		UnitTest.Assert.isEqual( "grand_prize", reward_tier_info.TierIdentifier );
		UnitTest.Assert.isEqual( 1, reward_tier_info.NumWinners );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_1" && x.RewardAmount == 1000 ) );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_2" && x.RewardAmount == 5000 ) );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_3" && x.RewardAmount == 5 ) );
		UnitTest.Assert.isTrue( sweepstake.AutoEntries.is_null_or_empty() );
		UnitTest.Assert.isEqual( 1, sweepstake.AvailableEntries.Count );
		entry_info = sweepstake.AvailableEntries.First( x => x.EntryGUID == "entry_GUID3" );
		UnitTest.Assert.isEqual( "entry_GUID3", entry_info.EntryGUID );
		UnitTest.Assert.isEqual( "general", entry_info.EntryType );
		UnitTest.Assert.isEqual( 1.0f, entry_info.VideoMultiplyAmount );
		UnitTest.Assert.isEqual( m_date_three.ToString( DATE_TIME_FORMAT ), entry_info.StartDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( m_date_four.ToString( DATE_TIME_FORMAT ), entry_info.EndDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( 50, entry_info.NumEntriesAwarded );
		// Set only after every check above has run.
		m_test_completed = true;
	}

	#pragma warning disable 1998
	/// <summary>
	/// Runs a full load, empties entries and active sweepstakes, then loads again with a chain that
	/// has no promotion info step. The second load must still give two fully detailed sweepstakes.
	/// </summary>
	[UnitTest.UnitTestMethod]
	[UnitTest.SweepstakesUnitTestMethod]
	public void test_get_active_sweepstakes_success_after_promotion_info()
	{
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_ACTIVE_SWEEPSTAKES_HASHTABLE;
		
		// Chain a serves the first load: promotion info, user info, then available entries.
		SweepstakesApiRelay.on_message_received_event += on_message_received_after_promotion_info_first_success_a_listener;
		
		SweepstakesManager.Instance.get_active_sweepstakes();
		
		// Between the two loads only entries and active sweepstakes get no-data replies. Unlike
		// shutdown, user info is not reset, and nothing resets the player level value.
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_AVAILABLE_ENTRIES_NO_DATA_HASHTABLE;
		SweepstakesManager.Instance.get_available_entries();
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_ACTIVE_SWEEPSTAKES_NONE_AVAILABLE_HASHTABLE;
		SweepstakesManager.Instance.get_active_sweepstakes();
		// Staged for the second load, after the listener and chain b below are attached.
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_ACTIVE_SWEEPSTAKES_HASHTABLE;
		
		SweepstakesManager.on_get_active_sweepstakes_complete += on_get_active_sweepstakes_complete_success_after_promotion_info_listener;
		// Chain b moves straight from the first reply to user info and then entries. No link
		// stages promotion info, so any promotion data on this pass comes from the first load.
		SweepstakesApiRelay.on_message_received_event += on_message_received_after_promotion_info_first_success_b_listener;
		
		SweepstakesManager.Instance.get_active_sweepstakes();
		
		UnitTest.Assert.isTrue( m_test_completed );
		UnitTest.Assert.isEqual( 2, SweepstakesManager.Instance.CurrentActiveSweepstakes.Count );
	}
	#pragma warning restore 1998
	
	/// <summary>
	/// First link of chain a: stages promotion info and arms the second link.
	/// </summary>
	private void on_message_received_after_promotion_info_first_success_a_listener( NetworkMessage message )
	{
		SweepstakesApiRelay.on_message_received_event -= on_message_received_after_promotion_info_first_success_a_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_PROMOTION_INFO_HASHTABLE;
		SweepstakesApiRelay.on_message_received_event += on_message_received_after_promotion_info_second_success_a_listener;
	}
	
	/// <summary>
	/// Second link of chain a: stages user info and arms the third.
	/// </summary>
	private void on_message_received_after_promotion_info_second_success_a_listener( NetworkMessage message )
	{
		SweepstakesApiRelay.on_message_received_event -= on_message_received_after_promotion_info_second_success_a_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_INFO_HASHTABLE;
		SweepstakesApiRelay.on_message_received_event += on_message_received_after_promotion_info_third_success_a_listener;
	}
	
	/// <summary>
	/// Last link of chain a: stages available entries.
	/// </summary>
	private void on_message_received_after_promotion_info_third_success_a_listener( NetworkMessage message )
	{
		SweepstakesApiRelay.on_message_received_event -= on_message_received_after_promotion_info_third_success_a_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_AVAILABLE_ENTRIES_HASHTABLE;
	}
	
	/// <summary>
	/// First link of chain b. Unlike chain a, it stages user info directly, with no promotion info
	/// step.
	/// </summary>
	private void on_message_received_after_promotion_info_first_success_b_listener( NetworkMessage message )
	{
		SweepstakesApiRelay.on_message_received_event -= on_message_received_after_promotion_info_first_success_b_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_INFO_HASHTABLE;
		SweepstakesApiRelay.on_message_received_event += on_message_received_after_promotion_info_second_success_b_listener;
	}
	
	/// <summary>
	/// Last link of chain b: stages available entries and arms nothing further.
	/// </summary>
	private void on_message_received_after_promotion_info_second_success_b_listener( NetworkMessage message )
	{
		SweepstakesApiRelay.on_message_received_event -= on_message_received_after_promotion_info_second_success_b_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_AVAILABLE_ENTRIES_HASHTABLE;
	}

	/// <summary>
	/// Expects the same details as the other success listeners. Its player level check of 5 runs
	/// after a pass in which no promotion table was staged.
	/// </summary>
	private void on_get_active_sweepstakes_complete_success_after_promotion_info_listener( List<Sweepstake> sweepstakes, SweepstakesApiRelay.ErrorCode error_code )
	{
		UnitTest.Assert.isEqual( SweepstakesApiRelay.ErrorCode.None, error_code );
		UnitTest.Assert.isTrue( !sweepstakes.is_null_or_empty() );
		UnitTest.Assert.isNotNull( SweepstakesManager.get_player_required_value( SweepstakesManager.PlayerValueType.PlayerLevel ) );
		// The value must still be 5 here although chain b never staged promotion info.
		UnitTest.Assert.isEqual( 5, (int)SweepstakesManager.get_player_required_value( SweepstakesManager.PlayerValueType.PlayerLevel ) );
		Sweepstake sweepstake = sweepstakes.First( x => x.SweepstakeGUID == "GUID1" );
		UnitTest.Assert.isEqual( "GUID1", sweepstake.SweepstakeGUID );
		UnitTest.Assert.isEqual( "daily", sweepstake.Type );
		UnitTest.Assert.isEqual( m_date_one.ToString( DATE_TIME_FORMAT ), sweepstake.StartDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( m_date_two.ToString( DATE_TIME_FORMAT ), sweepstake.EndDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( 50, sweepstake.MaxEntries );
		UnitTest.Assert.isEqual( 10, sweepstake.CurrentEntryCount );
		UnitTest.Assert.isEqual( 11, sweepstake.TotalWinners );
		UnitTest.Assert.isTrue( !sweepstake.RewardTiers.is_null_or_empty() );
		RewardTierInfo reward_tier_info = sweepstake.RewardTiers.Find( x => x.Tier == 1 );
		UnitTest.Assert.isEqual( 1, reward_tier_info.Tier );
		UnitTest.Assert.isEqual( "runner_up", reward_tier_info.TierIdentifier );
		UnitTest.Assert.isEqual( 10, reward_tier_info.NumWinners );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_1" && x.RewardAmount == 10 ) );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_2" && x.RewardAmount == 50 ) );
		reward_tier_info = sweepstake.RewardTiers.Find( x => x.Tier == 0 );
		UnitTest.Assert.isEqual( 0, reward_tier_info.Tier );
		UnitTest.Assert.isEqual( "grand_prize", reward_tier_info.TierIdentifier );
		UnitTest.Assert.isEqual( 1, reward_tier_info.NumWinners );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_1" && x.RewardAmount == 100 ) );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_2" && x.RewardAmount == 500 ) );
		UnitTest.Assert.isTrue( !sweepstake.AutoEntries.is_null_or_empty() );
		AutoEntryInfo auto_entry_info = sweepstake.AutoEntries.Find( x => x.SweepstakeGUID == "GUID2" );
		UnitTest.Assert.isEqual( "GUID2", auto_entry_info.SweepstakeGUID );
		UnitTest.Assert.isEqual( 50, auto_entry_info.RequiredEntryCount );
		UnitTest.Assert.isEqual( 20, auto_entry_info.NumEntriesAwarded );
		UnitTest.Assert.isEqual( 25, auto_entry_info.CurrentEntryProgress );
		// GUID1 again has exactly two entries, restored after the no-data entries reply between
		// the loads.
		UnitTest.Assert.isEqual( 2, sweepstake.AvailableEntries.Count );
		EntryInfo entry_info = sweepstake.AvailableEntries.First( x => x.EntryGUID == "entry_GUID1" );
		UnitTest.Assert.isEqual( "entry_GUID1", entry_info.EntryGUID );
		UnitTest.Assert.isEqual( "video", entry_info.EntryType );
		UnitTest.Assert.isEqual( 5.0f, entry_info.VideoMultiplyAmount );
		UnitTest.Assert.isEqual( m_date_one.ToString( DATE_TIME_FORMAT ), entry_info.StartDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( m_date_two.ToString( DATE_TIME_FORMAT ), entry_info.EndDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( 10, entry_info.NumEntriesAwarded );
		entry_info = sweepstake.AvailableEntries.First( x => x.EntryGUID == "entry_GUID2" );
		UnitTest.Assert.isEqual( "entry_GUID2", entry_info.EntryGUID );
		UnitTest.Assert.isEqual( "general", entry_info.EntryType );
		UnitTest.Assert.isEqual( 1.0f, entry_info.VideoMultiplyAmount );
		UnitTest.Assert.isEqual( m_date_three.ToString( DATE_TIME_FORMAT ), entry_info.StartDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( m_date_four.ToString( DATE_TIME_FORMAT ), entry_info.EndDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( 10, entry_info.NumEntriesAwarded );
		sweepstake = sweepstakes.First( x => x.SweepstakeGUID == "GUID2" );
		UnitTest.Assert.isEqual( "GUID2", sweepstake.SweepstakeGUID );
		UnitTest.Assert.isEqual( "weekly", sweepstake.Type );
		UnitTest.Assert.isEqual( m_date_three.ToString( DATE_TIME_FORMAT ), sweepstake.StartDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( m_date_four.ToString( DATE_TIME_FORMAT ), sweepstake.EndDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( 100, sweepstake.MaxEntries );
		UnitTest.Assert.isEqual( 50, sweepstake.CurrentEntryCount );
		// The 1011 total is unchanged across the reset and reload.
		UnitTest.Assert.isEqual( 1011, sweepstake.TotalWinners );
		UnitTest.Assert.isTrue( !sweepstake.RewardTiers.is_null_or_empty() );
		reward_tier_info = sweepstake.RewardTiers.Find( x => x.Tier == 2 );
		UnitTest.Assert.isEqual( 2, reward_tier_info.Tier );
		UnitTest.Assert.isEqual( "runner_up", reward_tier_info.TierIdentifier );
		UnitTest.Assert.isEqual( 1000, reward_tier_info.NumWinners );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_1" && x.RewardAmount == 1 ) );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_2" && x.RewardAmount == 5 ) );
		reward_tier_info = sweepstake.RewardTiers.Find( x => x.Tier == 1 );
		UnitTest.Assert.isEqual( 1, reward_tier_info.Tier );
		UnitTest.Assert.isEqual( "first_prize", reward_tier_info.TierIdentifier );
		UnitTest.Assert.isEqual( 10, reward_tier_info.NumWinners );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_1" && x.RewardAmount == 100 ) );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_2" && x.RewardAmount == 500 ) );
		reward_tier_info = sweepstake.RewardTiers.Find( x => x.Tier == 0 );
		UnitTest.Assert.isEqual( 0, reward_tier_info.Tier );
		UnitTest.Assert.isEqual( "grand_prize", reward_tier_info.TierIdentifier );
		UnitTest.Assert.isEqual( 1, reward_tier_info.NumWinners );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_1" && x.RewardAmount == 1000 ) );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_2" && x.RewardAmount == 5000 ) );
		UnitTest.Assert.isTrue( reward_tier_info.Rewards.Exists( x => x.RewardType == "reward_type_3" && x.RewardAmount == 5 ) );
		UnitTest.Assert.isTrue( sweepstake.AutoEntries.is_null_or_empty() );
		// GUID2 again has exactly one entry.
		UnitTest.Assert.isEqual( 1, sweepstake.AvailableEntries.Count );
		entry_info = sweepstake.AvailableEntries.First( x => x.EntryGUID == "entry_GUID3" );
		UnitTest.Assert.isEqual( "entry_GUID3", entry_info.EntryGUID );
		UnitTest.Assert.isEqual( "general", entry_info.EntryType );
		UnitTest.Assert.isEqual( 1.0f, entry_info.VideoMultiplyAmount );
		UnitTest.Assert.isEqual( m_date_three.ToString( DATE_TIME_FORMAT ), entry_info.StartDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( m_date_four.ToString( DATE_TIME_FORMAT ), entry_info.EndDate.ToString( DATE_TIME_FORMAT ) );
		UnitTest.Assert.isEqual( 50, entry_info.NumEntriesAwarded );
		// Set only after every check above has run.
		m_test_completed = true;
	}
}
