/*
 * Tests how the sweepstakes manager handles a user-info request, using canned response tables fed
 * through the API relay instead of a live server. Each test picks a response table, subscribes one
 * listener to the complete event and one to the failed event, calls get_user_info, and then checks
 * a shared completion flag and the manager's active sweepstakes list. The expected listener sets
 * the flag to true and the other sets it to false, so a test passes only if the right event fires
 * before get_user_info returns. Two tests load active sweepstakes first, to check that user info
 * is merged into sweepstakes already known. The per-test shutdown detaches every listener and
 * reloads empty data so state does not leak into the next test.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using CyleBex.Sweepstakes;

public class UnitTestGetUserInfo : UnitTest.TestCase
{
  ///////////
  //  DATA //
  ///////////
  private const string DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
  /// <summary>
  /// Shared between each test and its listeners; the test body reads it right after get_user_info
  /// returns, so the listener must run during that call.
  /// </summary>
  private bool m_test_completed;
  /// <summary>
  /// Expected start and end dates for the two canned sweepstakes, rebuilt before every test so they
  /// stay relative to the current time.
  /// </summary>
  private DateTime m_date_one;
  private DateTime m_date_two;
  private DateTime m_date_three;
  private DateTime m_date_four;
  ///////////////////
  /// END DATA /////
  /////////////////
  

  ////////////////////////
  //  OVERRIDE METHODS  //
  ////////////////////////
  public override void class_setup()
  {
    // Runs once for the class; the network is marked connected, which the relay calls below rely
    // on in this environment.
    Singleton<AccountsManager>.Instance.set_up_unit_testing_environment("gc_id", "username", "displayname#123123");
    NetworkStateManager.isConnected = true;
  }

  public override void class_shutdown()
  {
    Singleton<AccountsManager>.Instance.shut_down_unit_testing_environment();
    NetworkStateManager.isConnected = false;
    // Clearing the canned response here keeps later test classes from receiving this class's data.
    SweepstakesApiRelay.UnitTestResponseData = null;
  }

  public override void setup()
  {
    // Setup
    m_date_one = (DateTime.Now - (new TimeSpan(3, 0, 0)));
    // The second and third dates are both 24 hours ahead, so the first sweepstake ends at the
    // moment the second starts.
    m_date_two = (DateTime.Now + (new TimeSpan(24, 0, 0)));
    m_date_three = (DateTime.Now + (new TimeSpan(24, 0, 0)));
    m_date_four = (DateTime.Now + (new TimeSpan(48, 0, 0)));
    // The tables are given the same seconds-precision strings that the active-sweepstakes test
    // later compares against, so the comparison ignores milliseconds.
    SweepstakesUnitTestTables.BaseDate_1 = m_date_one.ToString(DATE_TIME_FORMAT);
    SweepstakesUnitTestTables.BaseDate_2 = m_date_two.ToString(DATE_TIME_FORMAT);
    SweepstakesUnitTestTables.BaseDate_3 = m_date_three.ToString(DATE_TIME_FORMAT);
    SweepstakesUnitTestTables.BaseDate_4 = m_date_four.ToString(DATE_TIME_FORMAT);
  }

  public override void shutdown()
  {
    // Remove listener
    SweepstakesManager.on_get_user_info_complete -= on_get_user_info_complete_fail_listener;
    // Every listener any test might add is removed here; removing a handler that was never added
    // leaves the event unchanged, so this list can cover all tests at once.
    SweepstakesManager.on_get_user_info_failed -= on_get_user_info_failed_fail_listener;
    SweepstakesManager.on_get_user_info_complete -= on_get_user_info_complete_no_data_listener;
    SweepstakesManager.on_get_user_info_failed -= on_get_user_info_failed_no_data_listener;
    SweepstakesManager.on_get_user_info_complete -= on_get_user_info_complete_success_listener;
    SweepstakesManager.on_get_user_info_failed -= on_get_user_info_failed_success_listener;
    SweepstakesManager.on_get_user_info_complete -= on_get_user_info_complete_success_to_no_data_listener;
    SweepstakesManager.on_get_user_info_failed -= on_get_user_info_failed_success_to_no_data_listener;
    SweepstakesManager.on_get_user_info_complete -= on_get_user_info_complete_success_active_sweepstakes_listener;
    SweepstakesManager.on_get_user_info_failed -= on_get_user_info_failed_success_active_sweepstakes_listener;

    // Clear Unit Test Data
    Singleton<SweepstakesManager>.Instance.clear_unit_test_data();
    // Empty data is pushed through the normal request paths so that available entries and active
    // sweepstakes are reset the same way a real empty response would reset them.
    SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_AVAILABLE_ENTRIES_NO_DATA_HASHTABLE;
    Singleton<SweepstakesManager>.Instance.get_available_entries();
    SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_ACTIVE_SWEEPSTAKES_NONE_AVAILABLE_HASHTABLE;
    Singleton<SweepstakesManager>.Instance.get_active_sweepstakes();
    // The player level requirement is cleared because the active-sweepstakes test reads it back as
    // 5.
    SweepstakesManager.set_player_required_value(SweepstakesManager.PlayerValueType.PlayerLevel, null);
    Singleton<SweepstakesManager>.Instance.CurrentAvailableEntries.Clear();

    // Reset test bool
    m_test_completed = false;
  }
  //////////////////////////
  /// END OVERRIDE METHODS /
  //////////////////////////
  


  ///////////////
  //  TESTING  //
  ///////////////

  [UnitTest.UnitTestMethod]
  [UnitTest.SweepstakesUnitTestMethod]
  public void test_get_user_info_fail()
  {
    // Setup
    SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_INFO_INVALID_DATA_HASHTABLE;

    // Add listener
    SweepstakesManager.on_get_user_info_complete += on_get_user_info_complete_fail_listener;
    // Both listeners are attached so that a wrong outcome sets the flag to false rather than
    // leaving it untouched.
    SweepstakesManager.on_get_user_info_failed += on_get_user_info_failed_fail_listener;

    // Test
    Singleton<SweepstakesManager>.Instance.get_user_info();

    // Complete
    UnitTest.Assert.isTrue(m_test_completed);
    // An invalid response must not leave any sweepstakes behind in the manager.
    UnitTest.Assert.isTrue(Singleton<SweepstakesManager>.Instance.CurrentActiveSweepstakes.is_null_or_empty());
  }

  /// <summary>
  /// Reaching this handler means invalid data was reported as a success, so the flag is set to
  /// false to fail the test.
  /// </summary>
  private void on_get_user_info_complete_fail_listener(List<Sweepstake> sweepstakes)
  {
    // Signal completion
    m_test_completed = false;
  }

  /// <summary>
  /// Invalid data has to be reported as the MissingData error code and no other.
  /// </summary>
  private void on_get_user_info_failed_fail_listener(SweepstakesApiRelay.ErrorCode error_code)
  {
    // Assert
    UnitTest.Assert.isEqual(SweepstakesApiRelay.ErrorCode.MissingData, error_code);

    // Signal completion
    m_test_completed = true;
  }

  [UnitTest.UnitTestMethod]
  [UnitTest.SweepstakesUnitTestMethod]
  public void test_get_user_info_no_data()
  {
      // Setup
      SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_INFO_NO_DATA_HASHTABLE;

      // Add listener
      SweepstakesManager.on_get_user_info_complete += on_get_user_info_complete_no_data_listener;
      // Both listeners are attached so that a failure signal cannot pass this test.
      SweepstakesManager.on_get_user_info_failed += on_get_user_info_failed_no_data_listener;

      // Test
      Singleton<SweepstakesManager>.Instance.get_user_info();

      // Complete
      UnitTest.Assert.isTrue(m_test_completed);
      // With no active sweepstakes loaded beforehand, an empty user-info response leaves the list
      // empty.
      UnitTest.Assert.isTrue(Singleton<SweepstakesManager>.Instance.CurrentActiveSweepstakes.is_null_or_empty());
  }

  /// <summary>
  /// An empty response is a success carrying an empty or null list, not a failure.
  /// </summary>
  private void on_get_user_info_complete_no_data_listener(List<Sweepstake> sweepstakes)
  {
    // Assert
    UnitTest.Assert.isTrue(sweepstakes.is_null_or_empty());

    // Signal completion
    m_test_completed = true;
  }

  /// <summary>
  /// Reaching this handler means an empty response was treated as an error, so the flag is set to
  /// false.
  /// </summary>
  private void on_get_user_info_failed_no_data_listener(SweepstakesApiRelay.ErrorCode error_code)
  {
    // Signal completion
    m_test_completed = false;
  }

  [UnitTest.UnitTestMethod]
  [UnitTest.SweepstakesUnitTestMethod]
  public void test_get_user_info_success()
  {
    // Setup
    SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_INFO_HASHTABLE;

    // Add listener
    SweepstakesManager.on_get_user_info_complete += on_get_user_info_complete_success_listener;
    // Both listeners are attached so that a failure signal cannot pass this test.
    SweepstakesManager.on_get_user_info_failed += on_get_user_info_failed_success_listener;

    // Test
    Singleton<SweepstakesManager>.Instance.get_user_info();

    // Complete
    UnitTest.Assert.isTrue(m_test_completed);
    // User info alone is enough to fill the manager with the two sweepstakes in the canned table.
    UnitTest.Assert.isEqual(2, Singleton<SweepstakesManager>.Instance.CurrentActiveSweepstakes.Count);
  }

  private void on_get_user_info_complete_success_listener(List<Sweepstake> sweepstakes)
  {
    // Assert
    UnitTest.Assert.isTrue(!sweepstakes.is_null_or_empty());

    // Without a prior active-sweepstakes load, only the per-user fields are filled: entry counts
    // and auto entries are set, but reward tiers stay empty.
    Sweepstake sweepstake = sweepstakes.First(x => x.SweepstakeGUID == "GUID1");
    UnitTest.Assert.isEqual("GUID1", sweepstake.SweepstakeGUID);
    UnitTest.Assert.isEqual(10, sweepstake.CurrentEntryCount);

    UnitTest.Assert.isTrue(sweepstake.RewardTiers.is_null_or_empty());
    UnitTest.Assert.isTrue(!sweepstake.AutoEntries.is_null_or_empty());
    // GUID1's auto entry points at GUID2, with progress 25 toward a requirement of 50.
    AutoEntryInfo entry_info = sweepstake.AutoEntries.Find(x => x.SweepstakeGUID == "GUID2");
    UnitTest.Assert.isEqual("GUID2", entry_info.SweepstakeGUID);
    UnitTest.Assert.isEqual(25, entry_info.CurrentEntryProgress);
    UnitTest.Assert.isEqual(50, entry_info.RequiredEntryCount);

    sweepstake = sweepstakes.First(x => x.SweepstakeGUID == "GUID2");
    UnitTest.Assert.isEqual("GUID2", sweepstake.SweepstakeGUID);
    UnitTest.Assert.isEqual(50, sweepstake.CurrentEntryCount);

    UnitTest.Assert.isTrue(sweepstake.RewardTiers.is_null_or_empty());
    // GUID2 has no auto entries in this data, so an empty list is expected rather than a copy of
    // GUID1's.
    UnitTest.Assert.isTrue(sweepstake.AutoEntries.is_null_or_empty());

    // Signal completion
    m_test_completed = true;
  }

  /// <summary>
  /// Reaching this handler means valid data was reported as a failure, so the flag is set to false.
  /// </summary>
  private void on_get_user_info_failed_success_listener(SweepstakesApiRelay.ErrorCode error_code)
  {
    // Signal completion
    m_test_completed = false;
  }

  [UnitTest.UnitTestMethod]
  [UnitTest.SweepstakesUnitTestMethod]
  public void test_get_user_info_success_to_no_data()
  {
    // Initial get active sweepstakes
    SweepstakesApiRelay.on_message_received_event += on_message_received_first_success_to_no_data_listener;
    // The active sweepstakes are loaded first, so the next step checks that an empty user-info
    // reply keeps them instead of wiping them.
    SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_ACTIVE_SWEEPSTAKES_HASHTABLE;
    Singleton<SweepstakesManager>.Instance.get_active_sweepstakes();
    // Checked here so that a later count of 2 shows the sweepstakes survived, not that they were
    // reloaded.
    UnitTest.Assert.isEqual(2, Singleton<SweepstakesManager>.Instance.CurrentActiveSweepstakes.Count);

    // Setup
    SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_INFO_NO_DATA_HASHTABLE;

    // Add listener
    SweepstakesManager.on_get_user_info_complete += on_get_user_info_complete_success_to_no_data_listener;
    SweepstakesManager.on_get_user_info_failed += on_get_user_info_failed_success_to_no_data_listener;

    // Test
    Singleton<SweepstakesManager>.Instance.get_user_info();

    // Complete
    UnitTest.Assert.isTrue(m_test_completed);
    // The count is unchanged after an empty user-info reply, unlike the no-data test where nothing
    // had been loaded.
    UnitTest.Assert.isEqual(2, Singleton<SweepstakesManager>.Instance.CurrentActiveSweepstakes.Count);
  }

  private void on_message_received_first_success_to_no_data_listener(NetworkMessage message)
  {
    // The handler detaches itself before doing anything else, so only the first message swaps the
    // response data.
    SweepstakesApiRelay.on_message_received_event -= on_message_received_first_success_to_no_data_listener;
    // Any request made after that first message receives the promotion-info table instead of the
    // active-sweepstakes table.
    SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_PROMOTION_INFO_HASHTABLE;
  }

  /// <summary>
  /// The two previously loaded sweepstakes are handed back to listeners even though the response
  /// held no user data.
  /// </summary>
  private void on_get_user_info_complete_success_to_no_data_listener(List<Sweepstake> sweepstakes)
  {
    // Assert
    UnitTest.Assert.isEqual(2, sweepstakes.Count);

    // Signal completion
    m_test_completed = true;
  }

  /// <summary>
  /// Reaching this handler means an empty response after a load was treated as an error, so the
  /// flag is set to false.
  /// </summary>
  private void on_get_user_info_failed_success_to_no_data_listener(SweepstakesApiRelay.ErrorCode error_code)
  {
    // Signal completion
    m_test_completed = false;
  }

  [UnitTest.UnitTestMethod]
  [UnitTest.SweepstakesUnitTestMethod]
  public void test_get_user_info_success_active_sweepstakes()
  {
    // Initial get active sweepstakes
    SweepstakesApiRelay.on_message_received_event += on_message_received_first_success_active_sweepstakes_listener;
    // Same pre-load as the test above, but here it is followed by full user data, so merged fields
    // can be checked.
    SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_ACTIVE_SWEEPSTAKES_HASHTABLE;
    Singleton<SweepstakesManager>.Instance.get_active_sweepstakes();
    UnitTest.Assert.isEqual(2, Singleton<SweepstakesManager>.Instance.CurrentActiveSweepstakes.Count);

    // Setup
    SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_INFO_HASHTABLE;

    // Add listener
    SweepstakesManager.on_get_user_info_complete += on_get_user_info_complete_success_active_sweepstakes_listener;
    SweepstakesManager.on_get_user_info_failed += on_get_user_info_failed_success_active_sweepstakes_listener;

    // Test
    Singleton<SweepstakesManager>.Instance.get_user_info();

    // Complete
    UnitTest.Assert.isTrue(m_test_completed);
    // Merging user data into the loaded sweepstakes must not add or drop any entries.
    UnitTest.Assert.isEqual(2, Singleton<SweepstakesManager>.Instance.CurrentActiveSweepstakes.Count);
  }

  private void on_message_received_first_success_active_sweepstakes_listener(NetworkMessage message)
  {
    SweepstakesApiRelay.on_message_received_event -= on_message_received_first_success_active_sweepstakes_listener;
    SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_PROMOTION_INFO_HASHTABLE;
  }

  private void on_get_user_info_complete_success_active_sweepstakes_listener(List<Sweepstake> sweepstakes)
  {
    // Assert
    UnitTest.Assert.isTrue(!sweepstakes.is_null_or_empty());
    // After the pre-load and user-info calls, the player level requirement reads back as 5; the
    // shutdown resets it to null.
    UnitTest.Assert.isEqual(5, (int)SweepstakesManager.get_player_required_value(SweepstakesManager.PlayerValueType.PlayerLevel));

    Sweepstake sweepstake = sweepstakes.First(x => x.SweepstakeGUID == "GUID1");
    UnitTest.Assert.isEqual("GUID1", sweepstake.SweepstakeGUID);
    // Type, dates, max entries and reward tiers come from the pre-load, while the entry count of
    // 10 matches the user-info-only test, so both sources are merged into one object.
    UnitTest.Assert.isEqual("daily", sweepstake.Type);
    // Both sides use the seconds-only format, so sub-second differences from parsing do not affect
    // the result.
    UnitTest.Assert.isEqual(m_date_one.ToString(DATE_TIME_FORMAT), sweepstake.StartDate.ToString(DATE_TIME_FORMAT));
    UnitTest.Assert.isEqual(m_date_two.ToString(DATE_TIME_FORMAT), sweepstake.EndDate.ToString(DATE_TIME_FORMAT));
    UnitTest.Assert.isEqual(50, sweepstake.MaxEntries);
    UnitTest.Assert.isEqual(10, sweepstake.CurrentEntryCount);

    UnitTest.Assert.isTrue(!sweepstake.RewardTiers.is_null_or_empty());
    // Tiers are looked up by number, not by position, so the order of tiers in the data does not
    // matter.
    RewardTierInfo reward_data = sweepstake.RewardTiers.Find(x => x.Tier == 1);
    UnitTest.Assert.isEqual(1, reward_data.Tier);
    UnitTest.Assert.isEqual("runner_up", reward_data.TierIdentifier);
    UnitTest.Assert.isEqual(10, reward_data.NumWinners);
    // Each tier carries several rewards; each pair of type and amount is checked for existence,
    // not by its index in the list.
    UnitTest.Assert.isTrue(reward_data.Rewards.Exists(x => x.RewardType == "reward_type_1" && x.RewardAmount == 10));
    UnitTest.Assert.isTrue(reward_data.Rewards.Exists(x => x.RewardType == "reward_type_2" && x.RewardAmount == 50));
    reward_data = sweepstake.RewardTiers.Find(x => x.Tier == 0);
    UnitTest.Assert.isEqual(0, reward_data.Tier);
    UnitTest.Assert.isEqual("grand_prize", reward_data.TierIdentifier);
    UnitTest.Assert.isEqual(1, reward_data.NumWinners);
    UnitTest.Assert.isTrue(reward_data.Rewards.Exists(x => x.RewardType == "reward_type_1" && x.RewardAmount == 100));
    UnitTest.Assert.isTrue(reward_data.Rewards.Exists(x => x.RewardType == "reward_type_2" && x.RewardAmount == 500));

    UnitTest.Assert.isTrue(!sweepstake.AutoEntries.is_null_or_empty());
    AutoEntryInfo entry_info = sweepstake.AutoEntries.Find(x => x.SweepstakeGUID == "GUID2");
    UnitTest.Assert.isEqual("GUID2", entry_info.SweepstakeGUID);
    UnitTest.Assert.isEqual(50, entry_info.RequiredEntryCount);
    // The number of entries awarded is checked only here, with the pre-load in place.
    UnitTest.Assert.isEqual(20, entry_info.NumEntriesAwarded);
    UnitTest.Assert.isEqual(25, entry_info.CurrentEntryProgress);

    sweepstake = sweepstakes.First(x => x.SweepstakeGUID == "GUID2");
    UnitTest.Assert.isEqual("GUID2", sweepstake.SweepstakeGUID);
    UnitTest.Assert.isEqual("weekly", sweepstake.Type);
    UnitTest.Assert.isEqual(m_date_three.ToString(DATE_TIME_FORMAT), sweepstake.StartDate.ToString(DATE_TIME_FORMAT));
    UnitTest.Assert.isEqual(m_date_four.ToString(DATE_TIME_FORMAT), sweepstake.EndDate.ToString(DATE_TIME_FORMAT));
    UnitTest.Assert.isEqual(100, sweepstake.MaxEntries);
    UnitTest.Assert.isEqual(50, sweepstake.CurrentEntryCount);

    UnitTest.Assert.isTrue(!sweepstake.RewardTiers.is_null_or_empty());
    // GUID2 has three tiers, numbered 2 down to 0, and tier 0 carries a third reward type.
    reward_data = sweepstake.RewardTiers.Find(x => x.Tier == 2);
    UnitTest.Assert.isEqual(2, reward_data.Tier);
    UnitTest.Assert.isEqual("runner_up", reward_data.TierIdentifier);
    UnitTest.Assert.isEqual(1000, reward_data.NumWinners);
    UnitTest.Assert.isTrue(reward_data.Rewards.Exists(x => x.RewardType == "reward_type_1" && x.RewardAmount == 1));
    UnitTest.Assert.isTrue(reward_data.Rewards.Exists(x => x.RewardType == "reward_type_2" && x.RewardAmount == 5));
    reward_data = sweepstake.RewardTiers.Find(x => x.Tier == 1);
    UnitTest.Assert.isEqual(1, reward_data.Tier);
    UnitTest.Assert.isEqual("first_prize", reward_data.TierIdentifier);
    UnitTest.Assert.isEqual(10, reward_data.NumWinners);
    UnitTest.Assert.isTrue(reward_data.Rewards.Exists(x => x.RewardType == "reward_type_1" && x.RewardAmount == 100));
    UnitTest.Assert.isTrue(reward_data.Rewards.Exists(x => x.RewardType == "reward_type_2" && x.RewardAmount == 500));
    reward_data = sweepstake.RewardTiers.Find(x => x.Tier == 0);
    UnitTest.Assert.isEqual(0, reward_data.Tier);
    UnitTest.Assert.isEqual("grand_prize", reward_data.TierIdentifier);
    UnitTest.Assert.isEqual(1, reward_data.NumWinners);
    UnitTest.Assert.isTrue(reward_data.Rewards.Exists(x => x.RewardType == "reward_type_1" && x.RewardAmount == 1000));
    UnitTest.Assert.isTrue(reward_data.Rewards.Exists(x => x.RewardType == "reward_type_2" && x.RewardAmount == 5000));
    UnitTest.Assert.isTrue(reward_data.Rewards.Exists(x => x.RewardType == "reward_type_3" && x.RewardAmount == 5));

    // As in the user-info-only test, GUID2 has no auto entries.
    UnitTest.Assert.isTrue(sweepstake.AutoEntries.is_null_or_empty());

    // Signal completion
    m_test_completed = true;
  }

  /// <summary>
  /// Reaching this handler means merged data was reported as a failure, so the flag is set to
  /// false.
  /// </summary>
  private void on_get_user_info_failed_success_active_sweepstakes_listener(SweepstakesApiRelay.ErrorCode error_code)
  {
    // Signal completion
    m_test_completed = false;
  }
  ///////////////////
  /// END TESTING ///
  /////////////////
}
