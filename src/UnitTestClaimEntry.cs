/*
 * Tests how the sweepstakes manager claims entries by feeding canned server responses through
 * SweepstakesApiRelay.UnitTestResponseData, then checking what the manager reports and keeps.
 * setup loads the manager with active sweepstakes and available entries built around four dates
 * relative to now. shutdown detaches every listener and reloads responses through the same get
 * calls, so tests don't share state. Each test picks a claim response table, attaches a
 * complete/failed listener pair, calls claim_entry, and asserts on m_test_completed and on the
 * manager's stored data. The expected listener sets the flag true and the other sets it false, so
 * the check right after claim_entry passes only if the manager raises the expected event before
 * claim_entry returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnitTest;
using CyleBex.Sweepstakes; 
using SimpleTraits;
using CyleBex.Accounts;

public class UnitTestClaimEntry : TestCase
{
	/// <summary>
	/// Dates are compared as strings in this format, which drops fractional seconds. A DateTime.Now
	/// taken at 12:00:00.750 prints as 12:00:00, so sub-second differences between the stored and
	/// expected values don't matter.
	/// </summary>
	private const string DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
	
	/// <summary>
	/// Set true only by the listener a test expects to fire, and false by its counterpart. It is
	/// reset to false in shutdown so a passing test cannot carry a true into the next one.
	/// </summary>
	private bool m_test_completed;
	/// <summary>
	/// Expected entry windows after a claim: dates one and two bound entry_GUID2 under GUID1, and
	/// dates three and four bound entry_GUID3 under GUID2.
	/// </summary>
	private DateTime m_date_one;
	private DateTime m_date_two;
	private DateTime m_date_three;
	private DateTime m_date_four;
	
	/// <summary>
	/// Per-class state: an accounts test environment and a connected network flag. class_shutdown
	/// undoes both and clears the canned response.
	/// </summary>
	public override void class_setup()
	{
		AccountsManager.Instance.set_up_unit_testing_environment("gc_id", "username", "displayname#123123");
		NetworkStateManager.isConnected = true;
	}
	public override void class_shutdown()
	{
		AccountsManager.Instance.shut_down_unit_testing_environment();
		NetworkStateManager.isConnected = false;
		SweepstakesApiRelay.UnitTestResponseData = null;
	}

	public override void setup()
	{
		// date_one is three hours ago and date_two a day ahead, so entry_GUID2's window spans now.
		// date_three is also a day ahead, so entry_GUID3's window opens in the future and closes
		// two days out. Each value comes from its own DateTime.Now call.
		m_date_one = DateTime.Now - TimeSpan.FromHours(3);
		m_date_two = DateTime.Now + TimeSpan.FromDays(1);
		m_date_three = DateTime.Now + TimeSpan.FromDays(1);
		m_date_four = DateTime.Now + TimeSpan.FromDays(2);
		
		// Written before the get calls below and the claim in each test; the listeners later
		// compare entry dates against these same formatted values.
		SweepstakesUnitTestTables.BaseDate_1 = m_date_one.ToString(DATE_TIME_FORMAT);
		SweepstakesUnitTestTables.BaseDate_2 = m_date_two.ToString(DATE_TIME_FORMAT);
		SweepstakesUnitTestTables.BaseDate_3 = m_date_three.ToString(DATE_TIME_FORMAT);
		SweepstakesUnitTestTables.BaseDate_4 = m_date_four.ToString(DATE_TIME_FORMAT);
		
		// One-shot hook: the first relay message swaps the canned response to the promotion info
		// table. Any further request made while get_active_sweepstakes runs gets that table, until
		// the assignment before get_available_entries replaces it.
		SweepstakesApiRelay.on_message_received_event += on_message_received_first_setup_listener;
		
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_ACTIVE_SWEEPSTAKES_HASHTABLE;
        SweepstakesManager.Instance.get_active_sweepstakes();
		
		// The failure tests expect the state loaded here to survive a failed claim: two keys in
		// CurrentAvailableEntries, with entry_GUID1 under GUID1.
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_AVAILABLE_ENTRIES_HASHTABLE;
		SweepstakesManager.Instance.get_available_entries();
		
		SweepstakesManager.set_player_required_value(SweepstakesManager.PlayerValueType.PlayerLevel, null);
	}
	private void on_message_received_first_setup_listener(NetworkMessage message)
	{
		// Detaches itself first, so it acts once per setup even if more messages arrive.
		SweepstakesApiRelay.on_message_received_event -= on_message_received_first_setup_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_PROMOTION_INFO_HASHTABLE;
	}

	public override void shutdown()
	{
		// Each test attaches only its own pair, but all five pairs are removed here. Removing a
		// handler that was never added leaves a C# event unchanged, so this is harmless for the
		// other four.
		SweepstakesManager.on_claim_entry_complete -= on_claim_entry_complete_fail_listener;
		SweepstakesManager.on_claim_entry_failed -= on_claim_entry_failed_fail_listener;
		
		SweepstakesManager.on_claim_entry_complete -= on_claim_entry_complete_invalid_claim_listener;
		SweepstakesManager.on_claim_entry_failed -= on_claim_entry_failed_invalid_claim_listener;
		
		SweepstakesManager.on_claim_entry_complete -= on_claim_entry_complete_no_more_entries_listener;
		SweepstakesManager.on_claim_entry_failed -= on_claim_entry_failed_no_more_entries_listener;
		
		SweepstakesManager.on_claim_entry_complete -= on_claim_entry_complete_success_single_reward_listener;
		SweepstakesManager.on_claim_entry_failed -= on_claim_entry_failed_success_single_reward_listener;
		
		SweepstakesManager.on_claim_entry_complete -= on_claim_entry_complete_success_multiple_reward_listener;
		SweepstakesManager.on_claim_entry_failed -= on_claim_entry_failed_success_multiple_reward_listener;
		
		// After the test data is cleared, the entries and sweepstakes tables below go through the
		// same get calls setup uses, before the next test's setup runs.
		SweepstakesManager.Instance.clear_unit_test_data();
		
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_AVAILABLE_ENTRIES_NO_DATA_HASHTABLE;
        SweepstakesManager.Instance.get_available_entries();
		
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_ACTIVE_SWEEPSTAKES_NONE_AVAILABLE_HASHTABLE;
        SweepstakesManager.Instance.get_active_sweepstakes();
		
		m_test_completed = false;
	}

	[UnitTestMethod]
	[SweepstakesUnitTestMethod]
	public void test_get_available_entries_fail()
	{
		// The next test uses this same table but claims entry_GUID1000 and expects InvalidData.
		// Since the response is identical, the MissingData code here follows from the claimed
		// GUID.
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_CLAIM_ENTRY_INVALID_DATA_HASHTABLE;
		
		SweepstakesManager.on_claim_entry_complete += on_claim_entry_complete_fail_listener;
		SweepstakesManager.on_claim_entry_failed += on_claim_entry_failed_fail_listener;
		
		SweepstakesManager.Instance.claim_entry("entry_GUID1", false);
		
		Assert.isTrue(m_test_completed);
		
		// A failed claim must leave the entries loaded in setup in place.
		Assert.isEqual(2, SweepstakesManager.Instance.CurrentAvailableEntries.Count);
		Assert.isTrue(SweepstakesManager.Instance.CurrentAvailableEntries.ContainsKey("GUID1"));
		Assert.isTrue(SweepstakesManager.Instance.CurrentAvailableEntries["GUID1"].ToList().Exists(x => x.EntryGUID == "entry_GUID1"));
	}
	private void on_claim_entry_complete_fail_listener(List<ClaimResult> claim_results, Dictionary<string, List<EntryInfo>> available_entries)
	{
		// Reaching the complete event in a failure test marks it as not completed.
		m_test_completed = false;
	}
	private void on_claim_entry_failed_fail_listener(SweepstakesApiRelay.ErrorCode error_code)
	{
		Assert.isEqual(SweepstakesApiRelay.ErrorCode.MissingData, error_code);
		
		m_test_completed = true;
	}
	
	
	[UnitTestMethod]
	[SweepstakesUnitTestMethod]
	public void test_get_available_entries_invalid_claim()
	{
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_CLAIM_ENTRY_INVALID_DATA_HASHTABLE;
		
		SweepstakesManager.on_claim_entry_complete += on_claim_entry_complete_invalid_claim_listener;
		SweepstakesManager.on_claim_entry_failed += on_claim_entry_failed_invalid_claim_listener;
		
		// Same response table as the previous test; only the claimed GUID differs, and the
		// expected error becomes InvalidData.
		SweepstakesManager.Instance.claim_entry("entry_GUID1000", false);
		
		Assert.isTrue(m_test_completed);
		
		Assert.isEqual(2, SweepstakesManager.Instance.CurrentAvailableEntries.Count);
		Assert.isTrue(SweepstakesManager.Instance.CurrentAvailableEntries.ContainsKey("GUID1"));
		Assert.isTrue(SweepstakesManager.Instance.CurrentAvailableEntries["GUID1"].ToList().Exists(x => x.EntryGUID == "entry_GUID1"));
	}
	private void on_claim_entry_complete_invalid_claim_listener(List<ClaimResult> claim_results, Dictionary<string, List<EntryInfo>> available_entries)
	{
		m_test_completed = false;
	}
	private void on_claim_entry_failed_invalid_claim_listener(SweepstakesApiRelay.ErrorCode error_code)
	{
		Assert.isEqual(SweepstakesApiRelay.ErrorCode.InvalidData, error_code);
		
		m_test_completed = true;
	}


	[UnitTestMethod]
	[SweepstakesUnitTestMethod]
	public void test_get_available_entries_no_more_entries()
	{
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_CLAIM_ENTRY_NO_MORE_ENTRIES_HASHTABLE;
		
		SweepstakesManager.on_claim_entry_complete += on_claim_entry_complete_no_more_entries_listener;
		SweepstakesManager.on_claim_entry_failed += on_claim_entry_failed_no_more_entries_listener;
		
		SweepstakesManager.Instance.claim_entry("entry_GUID1", false);
		
		Assert.isTrue(m_test_completed);
		
		// With nothing left to claim, the manager's cache must drop to zero keys rather than keep
		// the two loaded in setup.
		Assert.isEqual(0, SweepstakesManager.Instance.CurrentAvailableEntries.Count);
	}
	private void on_claim_entry_complete_no_more_entries_listener(List<ClaimResult> claim_results, Dictionary<string, List<EntryInfo>> available_entries)
	{
		Assert.isTrue(available_entries.is_null_or_empty());
		// Even when no entries remain, one result for GUID1 with 10 entries awarded is still
		// reported.
		Assert.isEqual(1, claim_results.Count);
		Assert.isEqual("GUID1", claim_results[0].SweepstakeGUID);
		Assert.isEqual(10, claim_results[0].EntriesAwarded);
		
		m_test_completed = true;
	}
	private void on_claim_entry_failed_no_more_entries_listener(SweepstakesApiRelay.ErrorCode error_code)
	{
		m_test_completed = false;
	}
	
	
	[UnitTestMethod]
	[SweepstakesUnitTestMethod]
	public void test_get_available_entries_success_single_reward()
	{
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_CLAIM_ENTRY_SINGLE_HASHTABLE;
		
		SweepstakesManager.on_claim_entry_complete += on_claim_entry_complete_success_single_reward_listener;
		SweepstakesManager.on_claim_entry_failed += on_claim_entry_failed_success_single_reward_listener;
		
		// This test alone passes true as the second argument; the multiple-reward test claims the
		// same GUID with false.
		SweepstakesManager.Instance.claim_entry("entry_GUID1", true);
		
		Assert.isTrue(m_test_completed);
		
		Assert.isEqual(2, SweepstakesManager.Instance.CurrentAvailableEntries.Count);
		
		// First throws if GUID1 is not among the active sweepstakes, which ends the test with an
		// exception instead of a failed assertion. The 10 awarded entries show up both as the
		// sweepstake's entry count and as its first auto entry's progress.
		Sweepstake updated_sweepstakes = SweepstakesManager.Instance.CurrentActiveSweepstakes.First(x => x.SweepstakeGUID == "GUID1");
		Assert.isEqual(10, updated_sweepstakes.CurrentEntryCount);
		Assert.isEqual(10, updated_sweepstakes.AutoEntries[0].CurrentEntryProgress);
	}
	private void on_claim_entry_complete_success_single_reward_listener(List<ClaimResult> claim_results, Dictionary<string, List<EntryInfo>> available_entries)
	{
		Assert.isEqual(1, claim_results.Count);
		Assert.isEqual("GUID1", claim_results[0].SweepstakeGUID);
		Assert.isEqual(10, claim_results[0].EntriesAwarded);
		
		// After the claim, GUID1 lists only entry_GUID2 and no longer the claimed entry_GUID1,
		// while GUID2 lists entry_GUID3.
		Assert.isEqual(2, available_entries.Count);
		List<EntryInfo> entry_infos = available_entries["GUID1"];
		Assert.isEqual(1, entry_infos.Count);
		EntryInfo entry_info = entry_infos.First(x => x.EntryGUID == "entry_GUID2");
		Assert.isEqual("entry_GUID2", entry_info.EntryGUID);
		Assert.isEqual("general", entry_info.EntryType);
		Assert.isEqual(1f, entry_info.VideoMultiplyAmount);
		// Start date_one and end date_two: this entry's window is already open.
		Assert.isEqual(m_date_one.ToString(DATE_TIME_FORMAT), entry_info.StartDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(m_date_two.ToString(DATE_TIME_FORMAT), entry_info.EndDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(10, entry_info.NumEntriesAwarded);
		
		entry_infos = available_entries["GUID2"];
		Assert.isEqual(1, entry_infos.Count);
		entry_info = entry_infos.First(x => x.EntryGUID == "entry_GUID3");
		Assert.isEqual("entry_GUID3", entry_info.EntryGUID);
		Assert.isEqual("general", entry_info.EntryType);
		Assert.isEqual(1f, entry_info.VideoMultiplyAmount);
		// Start date_three and end date_four: this entry opens a day from now, and it awards 50
		// rather than 10.
		Assert.isEqual(m_date_three.ToString(DATE_TIME_FORMAT), entry_info.StartDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(m_date_four.ToString(DATE_TIME_FORMAT), entry_info.EndDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(50, entry_info.NumEntriesAwarded);
		
		m_test_completed = true;
	}
	private void on_claim_entry_failed_success_single_reward_listener(SweepstakesApiRelay.ErrorCode error_code)
	{
		// Any error event in a success test marks it as not completed.
		m_test_completed = false;
	}
	
	
	[UnitTestMethod]
	[SweepstakesUnitTestMethod]
	public void test_get_available_entries_success_multiple_reward()
	{
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_CLAIM_ENTRY_MULTIPLE_HASHTABLE;
		
		SweepstakesManager.on_claim_entry_complete += on_claim_entry_complete_success_multiple_reward_listener;
		SweepstakesManager.on_claim_entry_failed += on_claim_entry_failed_success_multiple_reward_listener;
		
		SweepstakesManager.Instance.claim_entry("entry_GUID1", false);
		
		Assert.isTrue(m_test_completed);
		
		Assert.isEqual(2, SweepstakesManager.Instance.CurrentAvailableEntries.Count);
		
		// One claim updates two sweepstakes: GUID1 to 10 and GUID2 to 25, matching the two claim
		// results. Only GUID1's auto entry progress is checked.
		Sweepstake updated_sweepstakes = SweepstakesManager.Instance.CurrentActiveSweepstakes.First(x => x.SweepstakeGUID == "GUID1");
		Assert.isEqual(10, updated_sweepstakes.CurrentEntryCount);
		Assert.isEqual(10, updated_sweepstakes.AutoEntries[0].CurrentEntryProgress);
		
		updated_sweepstakes = SweepstakesManager.Instance.CurrentActiveSweepstakes.First(x => x.SweepstakeGUID == "GUID2");
		Assert.isEqual(25, updated_sweepstakes.CurrentEntryCount);
	}
	private void on_claim_entry_complete_success_multiple_reward_listener(List<ClaimResult> claim_results, Dictionary<string, List<EntryInfo>> available_entries)
	{
		// First picks each result by GUID, so the order of claim_results does not matter.
		Assert.isEqual(2, claim_results.Count);
		ClaimResult temp_result = claim_results.First(x => x.SweepstakeGUID == "GUID1");
		Assert.isEqual("GUID1", temp_result.SweepstakeGUID);
		Assert.isEqual(10, temp_result.EntriesAwarded);
		temp_result = claim_results.First(x => x.SweepstakeGUID == "GUID2");
		Assert.isEqual("GUID2", temp_result.SweepstakeGUID);
		Assert.isEqual(25, temp_result.EntriesAwarded);
		
		// The available entries expected here match the single-reward case exactly; only the claim
		// results differ.
		Assert.isEqual(2, available_entries.Count);
		List<EntryInfo> entry_infos = available_entries["GUID1"];
		Assert.isEqual(1, entry_infos.Count);
		EntryInfo entry_info = entry_infos.First(x => x.EntryGUID == "entry_GUID2");
		Assert.isEqual("entry_GUID2", entry_info.EntryGUID);
		Assert.isEqual("general", entry_info.EntryType);
		Assert.isEqual(1f, entry_info.VideoMultiplyAmount);
		Assert.isEqual(m_date_one.ToString(DATE_TIME_FORMAT), entry_info.StartDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(m_date_two.ToString(DATE_TIME_FORMAT), entry_info.EndDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(10, entry_info.NumEntriesAwarded);
		
		entry_infos = available_entries["GUID2"];
		Assert.isEqual(1, entry_infos.Count);
		entry_info = entry_infos.First(x => x.EntryGUID == "entry_GUID3");
		Assert.isEqual("entry_GUID3", entry_info.EntryGUID);
		Assert.isEqual("general", entry_info.EntryType);
		Assert.isEqual(1f, entry_info.VideoMultiplyAmount);
		Assert.isEqual(m_date_three.ToString(DATE_TIME_FORMAT), entry_info.StartDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(m_date_four.ToString(DATE_TIME_FORMAT), entry_info.EndDate.ToString(DATE_TIME_FORMAT));
		Assert.isEqual(50, entry_info.NumEntriesAwarded);
		
		m_test_completed = true;
	}
	private void on_claim_entry_failed_success_multiple_reward_listener(SweepstakesApiRelay.ErrorCode error_code)
	{
		// An error event here means the claim was not processed as a success.
		m_test_completed = false;
	}
}
