/*
 * Tests the sweepstakes manager's available-entries request. Each test gives the API relay a
 * canned response table, calls get_available_entries, and checks what the complete or failed event
 * delivers. Each test subscribes one listener to each event: the listener for the expected event
 * runs its asserts and sets m_test_completed to true, while the other sets it to false. The test
 * asserts the flag right after the call, so both events must fire before get_available_entries
 * returns. The per-test shutdown removes every listener and reruns the request with the no-data
 * table, so the next test starts with no stored entries.
 */
using System;
using System.Collections.Generic;
using UnitTest;
using CyleBex.Sweepstakes;
using System.Linq;
using CyleBex;

public class UnitTestGetAvailableEntries : TestCase
{
	/// <summary>
	/// Both sides of every date check are formatted with this. It drops fractional seconds, so a
	/// date read back from the response table matches the DateTime built here once both are written
	/// to whole seconds.
	/// </summary>
	private const string DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

	#region Private property 

	/// <summary>
	/// Only listeners set this. It stays false until the listener for the expected event runs, and
	/// shutdown resets it.
	/// </summary>
	private bool m_test_completed;
	/// <summary>
	/// The success test writes these dates into the response table, and its listener compares them
	/// with the parsed entries.
	/// </summary>
	private DateTime m_date_one;
	private DateTime m_date_two;
	private DateTime m_date_three;
	private DateTime m_date_four;

	#endregion

	#region Overrides

	/// <summary>
	/// Runs once for the whole class. The test account and the connected flag stay in place for
	/// every test until class_shutdown undoes both.
	/// </summary>
	public override void class_setup()
	{
		AccountsManager.Instance.set_up_unit_testing_environment("gc_id","username","displayname#123123"); 
		NetworkStateManager.isConnected = true;
	}

	public override void class_shutdown()
	{
		AccountsManager.Instance.shut_down_unit_testing_environment();        
		NetworkStateManager.isConnected = false;
		// Leaves no canned response on the relay once this class is done.
		SweepstakesApiRelay.UnitTestResponseData = null;
	}

	public override void shutdown()
	{
		// Removing a handler that was never added does nothing, so one teardown can remove all
		// three tests' pairs.
		SweepstakesManager.on_get_available_entries_complete -= on_get_available_entries_complete_fail_listener;
		SweepstakesManager.on_get_available_entries_failed -= on_get_available_entries_failed_fail_listener;

		SweepstakesManager.on_get_available_entries_complete -= on_get_available_entries_complete_no_data_listener;
		SweepstakesManager.on_get_available_entries_failed -= on_get_available_entries_failed_no_data_listener;

		SweepstakesManager.on_get_available_entries_complete -= on_get_available_entries_complete_success_listener;
		SweepstakesManager.on_get_available_entries_failed -= on_get_available_entries_failed_success_listener;

		// Reruns the request with the no-data table after all listeners are gone. The no-data test
		// shows this leaves CurrentAvailableEntries empty, so the next test starts clean and no
		// assertion fires here.
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_AVAILABLE_ENTRIES_NO_DATA_HASHTABLE;
		SweepstakesManager.Instance.get_available_entries();

		SweepstakesManager.set_player_required_value(SweepstakesManager.PlayerValueType.PlayerLevel, null);
		m_test_completed = false;
	}

	#endregion

	#region Fail

	[UnitTestMethod, SweepstakesUnitTestMethod]
	public void test_get_available_entries_fail()
	{
		// The invalid table should make the manager raise the failed event with MissingData and
		// store no entries.
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_AVAILABLE_ENTRIES_INVALID_DATA_HASHTABLE;
		SweepstakesManager.on_get_available_entries_complete += on_get_available_entries_complete_fail_listener;
		SweepstakesManager.on_get_available_entries_failed += on_get_available_entries_failed_fail_listener;
		SweepstakesManager.Instance.get_available_entries();
		Assert.isTrue(m_test_completed);
		Assert.isTrue(SweepstakesManager.Instance.CurrentAvailableEntries.is_null_or_empty());
	}

	private void on_get_available_entries_complete_fail_listener(Dictionary<string, List<EntryInfo>> entries)
	{
		// If the complete event fires, the invalid data was accepted, so the flag is forced to
		// false and the test's assert fails.
		m_test_completed = false;
	}

	private void on_get_available_entries_failed_fail_listener(SweepstakesApiRelay.ErrorCode error_code)
	{
		Assert.isEqual(SweepstakesApiRelay.ErrorCode.MissingData, error_code);
		m_test_completed = true;
	}

	#endregion

	#region No data

	[UnitTestMethod, SweepstakesUnitTestMethod]
	public void test_get_available_entries_no_data()
	{
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_AVAILABLE_ENTRIES_NO_DATA_HASHTABLE;
		SweepstakesManager.on_get_available_entries_complete += on_get_available_entries_complete_no_data_listener;
		SweepstakesManager.on_get_available_entries_failed += on_get_available_entries_failed_no_data_listener;
		SweepstakesManager.Instance.get_available_entries();
		Assert.isTrue(m_test_completed);
		Assert.isTrue(SweepstakesManager.Instance.CurrentAvailableEntries.is_null_or_empty());

	}

	private void on_get_available_entries_complete_no_data_listener(Dictionary<string, List<EntryInfo>> entries)
	{
		// An empty but successful response still raises completion, with zero sweepstake keys,
		// rather than the failed event.
		Assert.isEqual(0, entries.Count);
		m_test_completed = true;
	}

	private void on_get_available_entries_failed_no_data_listener(SweepstakesApiRelay.ErrorCode error_code)
	{
		m_test_completed = false;
	}

	#endregion

	#region Success

	[UnitTestMethod, SweepstakesUnitTestMethod]
	public void test_get_available_entries_success()
	{
		// Date one is 3 hours in the past, two and three are 24 hours ahead, and four is 48 hours
		// ahead. The strings must be set before the table is selected and requested below.
		m_date_one = DateTime.Now - TimeSpan.FromHours(3); 
		m_date_two = DateTime.Now + TimeSpan.FromHours(24);
		m_date_three = DateTime.Now + TimeSpan.FromHours(24);
		m_date_four = DateTime.Now + TimeSpan.FromHours(48);
		SweepstakesUnitTestTables.BaseDate_1 = m_date_one.ToString(DATE_TIME_FORMAT);
		SweepstakesUnitTestTables.BaseDate_2 = m_date_two.ToString(DATE_TIME_FORMAT);
		SweepstakesUnitTestTables.BaseDate_3 = m_date_three.ToString(DATE_TIME_FORMAT);
		SweepstakesUnitTestTables.BaseDate_4 = m_date_four.ToString(DATE_TIME_FORMAT);

		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_AVAILABLE_ENTRIES_HASHTABLE;
		SweepstakesManager.on_get_available_entries_complete += on_get_available_entries_complete_success_listener;
		SweepstakesManager.on_get_available_entries_failed += on_get_available_entries_failed_success_listener;
		SweepstakesManager.Instance.get_available_entries();
		Assert.isTrue(m_test_completed);
		// 2 equals the number of sweepstake keys the listener checks (GUID1 and GUID2), not the
		// three entries inside them.
		Assert.isEqual(2, SweepstakesManager.Instance.CurrentAvailableEntries.Count);
	}

	private void on_get_available_entries_complete_success_listener(Dictionary<string, List<EntryInfo>> entries)
	{
		Assert.isEqual(2, entries.Count);
		List<EntryInfo> first_sweepstakes_entries = entries["GUID1"];
		Assert.isEqual(2, first_sweepstakes_entries.Count);

		// Entries are found by GUID rather than by position, so list order does not matter. First
		// throws if the GUID is missing, which also fails the test.
		EntryInfo first_entry = first_sweepstakes_entries.First(x => x.EntryGUID == "entry_GUID1");
		Assert.isEqual("entry_GUID1", first_entry.EntryGUID);
		Assert.isEqual("video", first_entry.EntryType);
		Assert.isEqual(5.0f, first_entry.VideoMultiplyAmount);
		Assert.isEqual(m_date_one.ToString(DATE_TIME_FORMAT), first_entry.StartDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(m_date_two.ToString(DATE_TIME_FORMAT), first_entry.EndDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(10, first_entry.NumEntriesAwarded);

		EntryInfo second_entry = first_sweepstakes_entries.First(x => x.EntryGUID == "entry_GUID2");
		Assert.isEqual("entry_GUID2", second_entry.EntryGUID);
		Assert.isEqual("general", second_entry.EntryType);
		Assert.isEqual(1.0f, second_entry.VideoMultiplyAmount);
		Assert.isEqual(m_date_three.ToString(DATE_TIME_FORMAT), second_entry.StartDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(m_date_four.ToString(DATE_TIME_FORMAT), second_entry.EndDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(10, second_entry.NumEntriesAwarded);

		List<EntryInfo> second_sweepstakes_entries = entries["GUID2"];
		Assert.isEqual(1, second_sweepstakes_entries.Count);

		// GUID2's only entry has entry_GUID2's type and dates but awards 50 entries instead of 10.
		EntryInfo third_entry = second_sweepstakes_entries.First(x => x.EntryGUID == "entry_GUID3");
		Assert.isEqual("entry_GUID3", third_entry.EntryGUID);
		Assert.isEqual("general", third_entry.EntryType);
		Assert.isEqual(1.0f, third_entry.VideoMultiplyAmount);
		Assert.isEqual(m_date_three.ToString(DATE_TIME_FORMAT), third_entry.StartDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(m_date_four.ToString(DATE_TIME_FORMAT), third_entry.EndDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(50, third_entry.NumEntriesAwarded);

		m_test_completed = true;
	}

	private void on_get_available_entries_failed_success_listener(SweepstakesApiRelay.ErrorCode error_code)
	{
		m_test_completed = false;
	}

	#endregion
}
