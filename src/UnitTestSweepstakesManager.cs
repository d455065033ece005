/*
 * Tests SweepstakesManager's handling of active sweepstakes, available entries and their expiry,
 * plus its static per-player value store. The dated tests write four dates relative to now into
 * the SweepstakesUnitTestTables.BaseDate_* strings before any table is loaded. Expiry is therefore
 * judged against the real clock and NetworkTime.ProjectedDate. Loading active sweepstakes produces
 * a chain of relay messages. Listeners on on_message_received_event swap UnitTestResponseData
 * between messages so each one gets the next table, and each listener unsubscribes itself.
 * shutdown empties the manager and nulls every player value so each test starts clean.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CyleBex.Sweepstakes;

public class UnitTestSweepstakesManager : UnitTest.TestCase
{
	/// <summary>
	/// Every BaseDate_* string is written in this 24-hour form, so an afternoon time such as 14:05
	/// appears as 14:05:00 after the date.
	/// </summary>
	const string DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

	/// <summary>
	/// The dates written to BaseDate_1 to BaseDate_4. They are kept as fields so the entry-expiry
	/// listener can move NetworkTime.ProjectedDate to just past one of them.
	/// </summary>
	DateTime m_date_one;
	DateTime m_date_two;
	DateTime m_date_three;
	DateTime m_date_four;
	/// <summary>
	/// Set only at the end of the entry-expiry listener and asserted after get_active_sweepstakes
	/// returns, so the test fails if that listener never ran during the call.
	/// </summary>
	bool m_test_completed;

	public UnitTestSweepstakesManager() {}

	public override void class_setup ()
	{
		AccountsManager am = Singleton<AccountsManager>.Instance;
		am.set_up_unit_testing_environment("gc_id","username","displayname#123123");
		NetworkStateManager.isConnected = true;
		// Starts projected network time at the real current time, which all the relative test
		// dates are built around.
		NetworkTime.ProjectedDate = DateTime.Now;
	}
	
	public override void class_shutdown()
	{
		AccountsManager am = Singleton<AccountsManager>.Instance;
		am.shut_down_unit_testing_environment();
		NetworkStateManager.isConnected = false;
		// A default DateTime resets projected time to DateTime.MinValue.
		NetworkTime.ProjectedDate = new DateTime();
		SweepstakesApiRelay.UnitTestResponseData = null;
	}
	
	public override void setup() 
	{	
		m_test_completed = false;
	}
	
	public override void shutdown() 
	{
		// Loading the no-data entries table and the none-available sweepstakes table afterwards
		// leaves the manager with no entries or active sweepstakes.
		Singleton<SweepstakesManager>.Instance.clear_unit_test_data();
		
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_AVAILABLE_ENTRIES_NO_DATA_HASHTABLE;
		Singleton<SweepstakesManager>.Instance.get_available_entries();
		
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_ACTIVE_SWEEPSTAKES_NONE_AVAILABLE_HASHTABLE;
		Singleton<SweepstakesManager>.Instance.get_active_sweepstakes();
	
		// Only PlayerLevel's required value is cleared here, while the loop below clears the
		// player value of every PlayerValueType member.
		SweepstakesManager.set_player_required_value(SweepstakesManager.PlayerValueType.PlayerLevel, null);
		SweepstakesManager.PlayerValueType[] values = (SweepstakesManager.PlayerValueType[])Enum.GetValues(typeof(SweepstakesManager.PlayerValueType));
		foreach(SweepstakesManager.PlayerValueType curr_value_type in values)
			SweepstakesManager.set_player_value(curr_value_type,null);	
	}
	
	[UnitTest.UnitTestMethod]
	[UnitTest.SweepstakesUnitTestMethod]
	public void test_delete_expired_sweepstakes()
	{
		// Dates one and two are in the past (3 hours and 1 day ago), and dates three and four are
		// in the future (1 and 2 days ahead).
		m_date_one = DateTime.Now - TimeSpan.FromHours(3);
		m_date_two = DateTime.Now - TimeSpan.FromDays(1);		
		m_date_three = DateTime.Now + TimeSpan.FromDays(1);
		m_date_four = DateTime.Now + TimeSpan.FromDays(2);
		SweepstakesUnitTestTables.BaseDate_1 = m_date_one.ToString(DATE_TIME_FORMAT);
		SweepstakesUnitTestTables.BaseDate_2 = m_date_two.ToString(DATE_TIME_FORMAT);
		SweepstakesUnitTestTables.BaseDate_3 = m_date_three.ToString(DATE_TIME_FORMAT);
		SweepstakesUnitTestTables.BaseDate_4 = m_date_four.ToString(DATE_TIME_FORMAT);
		
		// This listener is subscribed before the call so it can switch the response to promotion
		// info after the first relay message.
		SweepstakesApiRelay.on_message_received_event += on_message_received_first_expired_sweepstakes_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_ACTIVE_SWEEPSTAKES_HASHTABLE;
		Singleton<SweepstakesManager>.Instance.get_active_sweepstakes();
		
		// Exactly one sweepstake is active straight after loading. delete_expired_sweepstakes then
		// finds nothing more to remove, and the one left is GUID2.
		UnitTest.Assert.isEqual(1, Singleton<SweepstakesManager>.Instance.CurrentActiveSweepstakes.Count);
		
		List<Sweepstake> expired_sweepstakes = Singleton<SweepstakesManager>.Instance.delete_expired_sweepstakes();
		UnitTest.Assert.isEqual(0, expired_sweepstakes.Count);
		UnitTest.Assert.isEqual(1, Singleton<SweepstakesManager>.Instance.CurrentActiveSweepstakes.Count);
		UnitTest.Assert.isEqual("GUID2", Singleton<SweepstakesManager>.Instance.CurrentActiveSweepstakes[0].SweepstakeGUID);
	}
	
	private void on_message_received_first_expired_sweepstakes_listener(NetworkMessage message)
	{
		// Unsubscribing first means the switch to promotion info happens once, after the first
		// message only.
		SweepstakesApiRelay.on_message_received_event -= on_message_received_first_expired_sweepstakes_listener;
		
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_PROMOTION_INFO_HASHTABLE;
	}

	[UnitTest.UnitTestMethod]
	[UnitTest.SweepstakesUnitTestMethod]
	public void test_delete_expired_entries()
	{
		// Date one is 3 hours past; dates two, three and four are 10, 1 and 12 days ahead.
		m_date_one = DateTime.Now - TimeSpan.FromHours(3);
		m_date_two = DateTime.Now + TimeSpan.FromDays(10);		
		m_date_three = DateTime.Now + TimeSpan.FromDays(1);
		m_date_four = DateTime.Now + TimeSpan.FromDays(12);
		SweepstakesUnitTestTables.BaseDate_1 = m_date_one.ToString(DATE_TIME_FORMAT);
		SweepstakesUnitTestTables.BaseDate_2 = m_date_two.ToString(DATE_TIME_FORMAT);
		SweepstakesUnitTestTables.BaseDate_3 = m_date_three.ToString(DATE_TIME_FORMAT);
		SweepstakesUnitTestTables.BaseDate_4 = m_date_four.ToString(DATE_TIME_FORMAT);
		
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_ACTIVE_SWEEPSTAKES_HASHTABLE;
		// Both listeners are subscribed before the call because the message chain and the
		// completion assertions all run inside get_active_sweepstakes.
		SweepstakesManager.on_get_active_sweepstakes_complete += on_get_active_sweepstakes_complete_success_delete_expired_entries_listener;
		SweepstakesApiRelay.on_message_received_event += on_message_received_first_success_delete_expired_entries_listener;
		Singleton<SweepstakesManager>.Instance.get_active_sweepstakes();
		UnitTest.Assert.isTrue(m_test_completed);
	}
	
	/// <summary>
	/// First link of the chain: after the first message the next response becomes promotion info,
	/// and the second listener is armed.
	/// </summary>
	private void on_message_received_first_success_delete_expired_entries_listener(NetworkMessage message)
	{
		SweepstakesApiRelay.on_message_received_event -= on_message_received_first_success_delete_expired_entries_listener;
		
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_PROMOTION_INFO_HASHTABLE;
		SweepstakesApiRelay.on_message_received_event += on_message_received_second_success_delete_expired_entries_listener;
	}

	/// <summary>
	/// Second link: the next response becomes user info, and the third listener is armed.
	/// </summary>
	private void on_message_received_second_success_delete_expired_entries_listener(NetworkMessage message)
	{
		SweepstakesApiRelay.on_message_received_event -= on_message_received_second_success_delete_expired_entries_listener;
		
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_INFO_HASHTABLE;
		SweepstakesApiRelay.on_message_received_event += on_message_received_third_success_delete_expired_entries_listener;
	}
	
	private void on_message_received_third_success_delete_expired_entries_listener(NetworkMessage message)
	{
		// The dates are rewritten before the available-entries table is used, so those entries see
		// the new values. Date two becomes 3 days ahead, date three stays 1 day ahead, and date
		// four becomes 2 days ahead.
		m_date_one = DateTime.Now - TimeSpan.FromHours(3);
		m_date_two = DateTime.Now + TimeSpan.FromDays(3);		
		m_date_three = DateTime.Now + TimeSpan.FromDays(1);
		m_date_four = DateTime.Now + TimeSpan.FromDays(2);
		SweepstakesUnitTestTables.BaseDate_1 = m_date_one.ToString(DATE_TIME_FORMAT);
		SweepstakesUnitTestTables.BaseDate_2 = m_date_two.ToString(DATE_TIME_FORMAT);
		SweepstakesUnitTestTables.BaseDate_3 = m_date_three.ToString(DATE_TIME_FORMAT);
		SweepstakesUnitTestTables.BaseDate_4 = m_date_four.ToString(DATE_TIME_FORMAT);

		SweepstakesApiRelay.on_message_received_event -= on_message_received_third_success_delete_expired_entries_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_AVAILABLE_ENTRIES_HASHTABLE;
	}
	
	/// <summary>
	/// Runs once loading completes. It checks entry counts and then advances projected time in two
	/// steps to watch entries expire.
	/// </summary>
	private void on_get_active_sweepstakes_complete_success_delete_expired_entries_listener(List<Sweepstake> sweepstakes, SweepstakesApiRelay.ErrorCode error_code)
	{
		SweepstakesManager.on_get_active_sweepstakes_complete -= on_get_active_sweepstakes_complete_success_delete_expired_entries_listener;
		
		// After loading there are two keys: GUID1 holds 2 entries and GUID2 holds 1. The matching
		// sweepstake objects report the same AvailableEntries counts.
		UnitTest.Assert.isEqual(2, Singleton<SweepstakesManager>.Instance.CurrentAvailableEntries.Count);
		UnitTest.Assert.isEqual(2, Singleton<SweepstakesManager>.Instance.CurrentAvailableEntries["GUID1"].Count);
		UnitTest.Assert.isEqual(2, Singleton<SweepstakesManager>.Instance.CurrentActiveSweepstakes.FirstOrDefault(x=>x.SweepstakeGUID == "GUID1").AvailableEntries.Count);
		UnitTest.Assert.isEqual(1, Singleton<SweepstakesManager>.Instance.CurrentAvailableEntries["GUID2"].Count);
		UnitTest.Assert.isEqual(1, Singleton<SweepstakesManager>.Instance.CurrentActiveSweepstakes.FirstOrDefault(x=>x.SweepstakeGUID == "GUID2").AvailableEntries.Count);
				
		// One minute past date four (2 days ahead), one GUID1 entry and the GUID2 entry drop out
		// without any delete call, so the counts read from the manager follow projected time. Both
		// keys remain.
		NetworkTime.ProjectedDate = m_date_four + TimeSpan.FromMinutes(1);
				
		UnitTest.Assert.isEqual(2, Singleton<SweepstakesManager>.Instance.CurrentAvailableEntries.Count);
		UnitTest.Assert.isEqual(1, Singleton<SweepstakesManager>.Instance.CurrentAvailableEntries["GUID1"].Count);
		UnitTest.Assert.isEqual(1, Singleton<SweepstakesManager>.Instance.CurrentActiveSweepstakes.FirstOrDefault(x=>x.SweepstakeGUID == "GUID1").AvailableEntries.Count);
		UnitTest.Assert.isEqual(0, Singleton<SweepstakesManager>.Instance.CurrentAvailableEntries["GUID2"].Count);
		UnitTest.Assert.isEqual(0, Singleton<SweepstakesManager>.Instance.CurrentActiveSweepstakes.FirstOrDefault(x=>x.SweepstakeGUID == "GUID2").AvailableEntries.Count);
		
		// One minute past date two (3 days ahead), the remaining GUID1 entry expires too.
		// delete_expired_entries leaves both keys with empty lists, so the dictionary Count is
		// still 2.
		NetworkTime.ProjectedDate = m_date_two + TimeSpan.FromMinutes(1);
		Singleton<SweepstakesManager>.Instance.delete_expired_entries();
		
		UnitTest.Assert.isEqual(2, Singleton<SweepstakesManager>.Instance.CurrentAvailableEntries.Count);
		UnitTest.Assert.isEqual(0, Singleton<SweepstakesManager>.Instance.CurrentAvailableEntries["GUID1"].Count);
		UnitTest.Assert.isEqual(0, Singleton<SweepstakesManager>.Instance.CurrentActiveSweepstakes.FirstOrDefault(x=>x.SweepstakeGUID == "GUID1").AvailableEntries.Count);
		UnitTest.Assert.isEqual(0, Singleton<SweepstakesManager>.Instance.CurrentAvailableEntries["GUID2"].Count);
		UnitTest.Assert.isEqual(0, Singleton<SweepstakesManager>.Instance.CurrentActiveSweepstakes.FirstOrDefault(x=>x.SweepstakeGUID == "GUID2").AvailableEntries.Count);
		
		m_test_completed = true;
	}

	[UnitTest.UnitTestMethod]
	[UnitTest.SweepstakesUnitTestMethod]
	public void test_player_value_set_get()
	{
		// Every type must start unset, which depends on shutdown having nulled all player values
		// after earlier tests.
		SweepstakesManager.PlayerValueType[] values = (SweepstakesManager.PlayerValueType[])Enum.GetValues(typeof(SweepstakesManager.PlayerValueType));
		foreach(SweepstakesManager.PlayerValueType curr_value_type in values)
		{
			UnitTest.Assert.isNull(SweepstakesManager.get_player_value(curr_value_type));
			// Setting 5 and casting the result back to int checks that the value comes back as a
			// boxed int.
			SweepstakesManager.set_player_value(curr_value_type,5);
			UnitTest.Assert.isEqual(5,(int)SweepstakesManager.get_player_value(curr_value_type));
		}
	}

	[UnitTest.UnitTestMethod]
	[UnitTest.SweepstakesUnitTestMethod]
	public void test_player_required_value_set_get()
	{
		SweepstakesManager.PlayerValueType[] values = (SweepstakesManager.PlayerValueType[])Enum.GetValues(typeof(SweepstakesManager.PlayerValueType));
		foreach(SweepstakesManager.PlayerValueType curr_value_type in values)
		{
			// The same null-then-5 round trip as above, but through the required-value store.
			UnitTest.Assert.isNull(SweepstakesManager.get_player_required_value(curr_value_type));
			SweepstakesManager.set_player_required_value(curr_value_type,5);
			UnitTest.Assert.isEqual(5,(int)SweepstakesManager.get_player_required_value(curr_value_type));
		}
	}
	
	
	[UnitTest.UnitTestMethod]
	[UnitTest.SweepstakesUnitTestMethod]
	public void test_add_game_data_fields()
	{
		Dictionary<string, System.Object> test_dictionary = new Dictionary<string, System.Object>();
		
		// Each type gets its enum position as its value (0, 1, 2, ...), so the second loop can
		// recompute each expected value with the same counter.
		int i = 0;
		
		SweepstakesManager.PlayerValueType[] values = (SweepstakesManager.PlayerValueType[])Enum.GetValues(typeof(SweepstakesManager.PlayerValueType));
		foreach(SweepstakesManager.PlayerValueType curr_value_type in values)
			SweepstakesManager.set_player_value(curr_value_type,(i++));
		
		// Expected to write each player value into the dictionary under that type's key from
		// KEYS_PLAYER_VALUE_TYPES.
		SweepstakesManager.add_game_data_fields(test_dictionary);
		
		i = 0;
		foreach(SweepstakesManager.PlayerValueType curr_value_type in values)
		{
			// Every PlayerValueType member needs a key mapping, and that key must be present in
			// the filled dictionary holding the same counter value.
			UnitTest.Assert.isTrue(SweepstakesManager.KEYS_PLAYER_VALUE_TYPES.ContainsKey(curr_value_type));
			UnitTest.Assert.isTrue(test_dictionary.ContainsKey(SweepstakesManager.KEYS_PLAYER_VALUE_TYPES[curr_value_type]));
			UnitTest.Assert.isEqual(i++,test_dictionary[SweepstakesManager.KEYS_PLAYER_VALUE_TYPES[curr_value_type]]);
		}
	}
}
