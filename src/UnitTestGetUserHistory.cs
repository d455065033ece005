using UnityEngine;
using System.Collections.Generic;
using System;
using CyleBex.Sweepstakes;

public class UnitTestGetUserHistory : UnitTest.TestCase
{
    // set this string format the same way it's set in the server code
    // so that unit tests will pass
    private const string DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

    /// <summary>
    /// True when an async test is completed
    /// </summary>
    private bool m_test_completed;

    // dates that will be used as base dates in the following tests
    private DateTime m_date_one;
    private DateTime m_date_two;
    private DateTime m_date_three;
    private DateTime m_date_four;


    public UnitTestGetUserHistory()
    { }

    public override void class_setup()
    {
        // The account environment has to exist before the manager runs. This is undone in
        // class_shutdown.
        Singleton<AccountsManager>.Instance.set_up_unit_testing_environment("gc_id", "username", "displayname#123123");

        // in order for the sweepstakes manager to know that it's okay to call API requests, 
        // we override the current internet connectivity setting and set it to connected
        NetworkStateManager.isConnected = true;

        // attach the unit tests lookup tables, hashed value -> unhashed value
        SweepstakesManager manager = Singleton<SweepstakesManager>.Instance;

        // first params are hashed emails, mocking a server response of users who entered 
        // the sweepstakes, who won, with the hashed email, mocked in tests
        // 2nd are hashed full names of the users who participated in that drawing
        List<KeyValuePair<string, string>> hashed_emails = new List<KeyValuePair<string, string>>() {
            new KeyValuePair<string, string>("hash_1", "email1@provider.com"),
            new KeyValuePair<string, string>("hash_2", "email2@provider.com"),
            new KeyValuePair<string, string>("hash_3", "email3@provider.com"), };

        List<KeyValuePair<string, string>> hashed_names = new List<KeyValuePair<string, string>>() {
             new KeyValuePair<string, string>("name_1", "Bob Bobson"),
            new KeyValuePair<string, string>("name_2", "Bob Bobsonsson"),
            new KeyValuePair<string, string>("name_3", "Some Other Guy we don't Care About"), };

        // Each registered hash maps to one plain value. The parser resolves ClaimedEmailHash and
        // ClaimedFullNameHash through these pairs, so the hashes used in the test tables have to
        // appear here.
        manager.set_unit_test_data(hashed_emails, hashed_names);
    }

    public override void class_shutdown()
    {
        Singleton<AccountsManager>.Instance.shut_down_unit_testing_environment();

        // plus a little cleanup
        NetworkStateManager.isConnected = false;
        // Leaving UnitTestResponseData set would make later real API calls return this canned
        // table instead of reaching the server.
        SweepstakesApiRelay.UnitTestResponseData = null;
        Singleton<SweepstakesManager>.Instance.clear_unit_test_data();
    }

    public override void setup()
    {
        // dates that will be used in many tests
        m_date_one = DateTime.Now - TimeSpan.FromHours(3);
        // m_date_two and m_date_three both sit one day ahead. They are only equal if the two
        // DateTime.Now reads fall in the same second, because the format drops anything finer. The
        // multiple-values test still tells them apart by which field it checks.
        m_date_two = DateTime.Now + TimeSpan.FromDays(1);
        m_date_three = DateTime.Now + TimeSpan.FromDays(1);
        m_date_four = DateTime.Now + TimeSpan.FromDays(2);

        // convert to string and set the static fields that the sweepstakes test tables use as base dates for the test
        SweepstakesUnitTestTables.BaseDate_1 = m_date_one.ToString(DATE_TIME_FORMAT);
        SweepstakesUnitTestTables.BaseDate_2 = m_date_two.ToString(DATE_TIME_FORMAT);
        SweepstakesUnitTestTables.BaseDate_3 = m_date_three.ToString(DATE_TIME_FORMAT);
        SweepstakesUnitTestTables.BaseDate_4 = m_date_four.ToString(DATE_TIME_FORMAT);
    }

    public override void shutdown()
    {
        // clean up possible left over listeners from tests that may fail
        SweepstakesManager.on_get_user_history_complete -= on_get_user_history_complete_fail_listener;
        SweepstakesManager.on_get_user_history_complete -= on_get_user_history_complete_no_data_listener;
        SweepstakesManager.on_get_user_history_complete -= on_get_user_history_complete_success_claim_state_listener;
        SweepstakesManager.on_get_user_history_complete -= on_get_user_history_complete_success_multiple_values_listener;

        // do an empty Sweepstakes request to clean leftovers from the last used test
        SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_HISTORY_NO_DATA_HASHTABLE;
        // This runs the no-data response through the real request path. It replaces whatever
        // UserHistory the previous test left on the singleton with an invalid, empty one. It has
        // to happen after the listeners are removed, or a still-attached listener would assert
        // against this cleanup reply.
        Singleton<SweepstakesManager>.Instance.get_user_history();

        // more clean up
        SweepstakesApiRelay.UnitTestResponseData = null;
        m_test_completed = false;
    }

    /// <summary>
    /// Tests that a hashtable that's empty or missing critical data responds with a MissingData error code
    /// and that the resulting internal Sweepstakes State object is not valid.
    /// Also tests, and inherently indicates, that the SweepstakesManager.on_get_user_history_complete
    /// event is fired.
    /// </summary>
    [UnitTest.UnitTestMethod]
    [UnitTest.SweepstakesUnitTestMethod]
    public void test_get_user_history_fail()
    {
        // set unit test data
        SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_HISTORY_INVALID_DATA_HASHTABLE;

        // add listener
        SweepstakesManager.on_get_user_history_complete += on_get_user_history_complete_fail_listener;

        // execute the request and make sure the default handling functions were executed and set the state correctly
        Singleton<SweepstakesManager>.Instance.get_user_history();

        // make sure that the user history request ran synchronously as well as the completion listener
        // (the listener asserts too)
        UnitTest.Assert.isTrue(m_test_completed);

        // assert that there was no valid UserHistory object set
        UnitTest.Assert.isFalse(Singleton<SweepstakesManager>.Instance.UserHistory.IsValidObject);
    }

    /// <summary>
    /// Checks that an invalid response reports MissingData and hands over an object that is not
    /// valid.
    /// </summary>
    private void on_get_user_history_complete_fail_listener(UserHistoryInfo user_history, SweepstakesApiRelay.ErrorCode error_code)
    {
        // remove this listener so it doesn't run for the next test
        // leaving listeners attached will cause failures because the listener asserts actions
        // for the next test as well
        SweepstakesManager.on_get_user_history_complete -= on_get_user_history_complete_fail_listener;

        // The first statement already detached this listener. A failing assert therefore cannot
        // leave it subscribed for later tests.
        UnitTest.Assert.isEqual(SweepstakesApiRelay.ErrorCode.MissingData, error_code);
        UnitTest.Assert.isFalse(user_history.IsValidObject);

        // set this flag so the synchronous test routine knows the listener also asserted correctly
        m_test_completed = true;
    }

    /// <summary>
    /// Tests that a response with no history data responds with no error code
    /// and that the resulting internal User History object is not valid.
    /// Also tests, and inherently indicates, that the SweepstakesManager.on_get_user_history_complete
    /// event is fired.
    /// </summary>
    [UnitTest.UnitTestMethod]
    [UnitTest.SweepstakesUnitTestMethod]
    public void test_get_user_history_no_data()
    {
        // set unit test data
        SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_HISTORY_NO_DATA_HASHTABLE;

        // add listener
        SweepstakesManager.on_get_user_history_complete += on_get_user_history_complete_no_data_listener;

        // execute the request and make sure the default handling functions were executed and set the state correctly
        Singleton<SweepstakesManager>.Instance.get_user_history();

        // make sure that the user history request ran synchronously as well as the completion listener
        // (the listener asserts too)
        UnitTest.Assert.isTrue(m_test_completed);

        // assert that there was no valid UserHistory object set
        UnitTest.Assert.isFalse(Singleton<SweepstakesManager>.Instance.UserHistory.IsValidObject);
    }

    /// <summary>
    /// Checks that an empty history is not an error (ErrorCode.None) but still produces an object
    /// that is not valid. This is how it differs from the invalid-data case.
    /// </summary>
    private void on_get_user_history_complete_no_data_listener(UserHistoryInfo user_history, SweepstakesApiRelay.ErrorCode error_code)
    {
        // remove this listener so it doesn't run for the next test
        // leaving listeners attached will cause failures because the listener asserts actions
        // for the next test as well
        SweepstakesManager.on_get_user_history_complete -= on_get_user_history_complete_no_data_listener;

        UnitTest.Assert.isEqual(SweepstakesApiRelay.ErrorCode.None, error_code);
        UnitTest.Assert.isFalse(user_history.IsValidObject);

        // set this flag so the synchronous test routine knows the listener also asserted correctly
        m_test_completed = true;
    }

    /// <summary>
    /// Tests a valid server response with proper/expected data
    /// for sweepstakes in their different claim states
    /// </summary>
    [UnitTest.UnitTestMethod]
    [UnitTest.SweepstakesUnitTestMethod]
    public void test_get_user_history_success_claim_state()
    {
        // set unit test data
        SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_HISTORY_SUCCESS_CLAIM_STATES_HASHTABLE;

        // add listener
        SweepstakesManager.on_get_user_history_complete += on_get_user_history_complete_success_claim_state_listener;

        // execute the request and make sure the default handling functions were executed and set the state correctly
        Singleton<SweepstakesManager>.Instance.get_user_history();

        // make sure that the user history request ran synchronously as well as the completion listener
        // (the listener asserts too)
        UnitTest.Assert.isTrue(m_test_completed);

        // assert that the request did set the user history correctly
        UnitTest.Assert.isTrue(Singleton<SweepstakesManager>.Instance.UserHistory.IsValidObject);

        // This loop re-checks on the manager's stored UserHistory what the listener checked on the
        // event argument. It shows the manager kept the same parsed data it broadcast. If
        // Sweepstakes were empty, the loop would pass without checking any entry.
        for (int i = 0; i < Singleton<SweepstakesManager>.Instance.UserHistory.Sweepstakes.Count; i++)
        {
            UnitTest.Assert.isEqual("GUID" + i, Singleton<SweepstakesManager>.Instance.UserHistory.Sweepstakes[i].SweepstakeGUID);
            // The state enum's integer value has to equal the entry index. So entry 0 is state 0,
            // entry 1 is state 1, and so on, which means the test table has to list its entries in
            // enum order starting at zero.
            UnitTest.Assert.isEqual(i, (int)Singleton<SweepstakesManager>.Instance.UserHistory.Sweepstakes[i].CurrentState);

            // Dates are compared as strings in DATE_TIME_FORMAT rather than as DateTime values.
            // The format has no fractional seconds, so the sub-second part of DateTime.Now lost in
            // the server-format round trip does not cause a mismatch.
            UnitTest.Assert.isEqual(m_date_one.ToString(DATE_TIME_FORMAT), Singleton<SweepstakesManager>.Instance.UserHistory.Sweepstakes[i].DrawingDate.ToString(DATE_TIME_FORMAT));
            UnitTest.Assert.isEqual(m_date_two.ToString(DATE_TIME_FORMAT), Singleton<SweepstakesManager>.Instance.UserHistory.Sweepstakes[i].ExpireDate.ToString(DATE_TIME_FORMAT));

            UnitTest.Assert.isFalse(Singleton<SweepstakesManager>.Instance.UserHistory.Sweepstakes[i].Awards.is_null_or_empty());
            // Each entry in the claim-state table carries exactly one award. The award is
            // "RealMoney" worth 55, so a parser that merges or drops awards shows up here as a
            // wrong count.
            UnitTest.Assert.isEqual(1, Singleton<SweepstakesManager>.Instance.UserHistory.Sweepstakes[i].Awards.Count);
            UnitTest.Assert.isEqual("RealMoney", Singleton<SweepstakesManager>.Instance.UserHistory.Sweepstakes[i].Awards[0].RewardType);
            UnitTest.Assert.isEqual(55, Singleton<SweepstakesManager>.Instance.UserHistory.Sweepstakes[i].Awards[0].RewardAmount);

            UnitTest.Assert.isEqual("hash_1", Singleton<SweepstakesManager>.Instance.UserHistory.Sweepstakes[i].ClaimedEmailHash);
            // The plain email only matches if the "hash_1" lookup registered in class_setup is
            // still attached. Clearing the unit test data before this test would leave the hash
            // with no readable value.
            UnitTest.Assert.isEqual("email1@provider.com", Singleton<SweepstakesManager>.Instance.UserHistory.Sweepstakes[i].ClaimedEmail);
            UnitTest.Assert.isEqual("name_1", Singleton<SweepstakesManager>.Instance.UserHistory.Sweepstakes[i].ClaimedFullNameHash);
            UnitTest.Assert.isEqual("Bob Bobson", Singleton<SweepstakesManager>.Instance.UserHistory.Sweepstakes[i].ClaimedFullName);
        }

        // These year and winnings values come straight from the fixed test table and are not
        // derived from the base dates. That is why they stay constant while the dates shift with
        // the clock.
        UnitTest.Assert.isEqual(1970, Singleton<SweepstakesManager>.Instance.UserHistory.CurrentYearWinnings.Year);
        UnitTest.Assert.isEqual(1500.5f, Singleton<SweepstakesManager>.Instance.UserHistory.CurrentYearWinnings.CurrentWinnings);
        UnitTest.Assert.isEqual("#USD", Singleton<SweepstakesManager>.Instance.UserHistory.CurrentYearWinnings.CurrencyType);
    }

    /// <summary>
    /// Runs the same per-entry checks as the synchronous test, but on the object passed through the
    /// event.
    /// </summary>
    private void on_get_user_history_complete_success_claim_state_listener(UserHistoryInfo user_history, SweepstakesApiRelay.ErrorCode error_code)
    {
        // remove this listener so it doesn't run for the next test
        // leaving listeners attached will cause failures because the listener asserts actions
        // for the next test as well
        SweepstakesManager.on_get_user_history_complete -= on_get_user_history_complete_success_claim_state_listener;

        UnitTest.Assert.isEqual(SweepstakesApiRelay.ErrorCode.None, error_code);
        UnitTest.Assert.isTrue(user_history.IsValidObject);

        for (int i = 0; i < user_history.Sweepstakes.Count; i++)
        {
            UnitTest.Assert.isEqual("GUID" + i, user_history.Sweepstakes[i].SweepstakeGUID);
            UnitTest.Assert.isEqual(i, (int)user_history.Sweepstakes[i].CurrentState);

            UnitTest.Assert.isEqual(m_date_one.ToString(DATE_TIME_FORMAT), user_history.Sweepstakes[i].DrawingDate.ToString(DATE_TIME_FORMAT));
            UnitTest.Assert.isEqual(m_date_two.ToString(DATE_TIME_FORMAT), user_history.Sweepstakes[i].ExpireDate.ToString(DATE_TIME_FORMAT));

            UnitTest.Assert.isFalse(user_history.Sweepstakes[i].Awards.is_null_or_empty());
            UnitTest.Assert.isEqual(1, user_history.Sweepstakes[i].Awards.Count);
            UnitTest.Assert.isEqual("RealMoney", user_history.Sweepstakes[i].Awards[0].RewardType);
            UnitTest.Assert.isEqual(55, user_history.Sweepstakes[i].Awards[0].RewardAmount);

            UnitTest.Assert.isEqual("hash_1", user_history.Sweepstakes[i].ClaimedEmailHash);
            UnitTest.Assert.isEqual("email1@provider.com", user_history.Sweepstakes[i].ClaimedEmail);
            UnitTest.Assert.isEqual("name_1", user_history.Sweepstakes[i].ClaimedFullNameHash);
            UnitTest.Assert.isEqual("Bob Bobson", user_history.Sweepstakes[i].ClaimedFullName);
        }

        UnitTest.Assert.isEqual(1970, user_history.CurrentYearWinnings.Year);
        UnitTest.Assert.isEqual(1500.5f, user_history.CurrentYearWinnings.CurrentWinnings);
        UnitTest.Assert.isEqual("#USD", user_history.CurrentYearWinnings.CurrencyType);

        // set this flag so the synchronous test routine knows the listener also asserted correctly
        m_test_completed = true;
    }

    /// <summary>
    /// Tests a valid server response with proper/expected data with multiple values
    /// (laid out in the HashTable to test different data orders)
    /// </summary>
    [UnitTest.UnitTestMethod]
    [UnitTest.SweepstakesUnitTestMethod]
    public void test_get_user_history_success_multiple_values()
    {
        // set unit test data
        SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_HISTORY_SUCCESS_MULTIPLE_VALUES_HASHTABLE;

        // add listener
        SweepstakesManager.on_get_user_history_complete += on_get_user_history_complete_success_multiple_values_listener;

        // execute the request to check that the request was not interrupted before fetching data
        Singleton<SweepstakesManager>.Instance.get_user_history();
        // This relies on get_user_history finishing and firing the event before it returns. If
        // delivery became asynchronous, the flag would still be false here and the test would
        // fail.
        UnitTest.Assert.isTrue(m_test_completed);

        // access the object set by the SweepstakesManager and check it for all data
        test_multiple_values_history(Singleton<SweepstakesManager>.Instance.UserHistory, "from Manager provided data");
    }

    private void on_get_user_history_complete_success_multiple_values_listener(UserHistoryInfo user_history, SweepstakesApiRelay.ErrorCode error_code)
    {
        // remove this listener so it doesn't run for the next test
        // leaving listeners attached will cause failures because the listener asserts actions
        // for the next test as well
        SweepstakesManager.on_get_user_history_complete -= on_get_user_history_complete_success_multiple_values_listener;

        UnitTest.Assert.isEqual(SweepstakesApiRelay.ErrorCode.None, error_code);

        // access the object provided by the even in the event data and check it for all data
        test_multiple_values_history(user_history, "from event provided data");

        // set this flag so the synchronous test routine knows the listener also asserted correctly
        m_test_completed = true;
    }

    /// <summary>
    /// Both the event argument and the manager's stored history go through this one check.
    /// data_origin is added to the assert messages so a failure shows which source broke. Several
    /// name-hash asserts do not pass it.
    /// </summary>
    private void test_multiple_values_history(UserHistoryInfo user_history, string data_origin)
    {
        UnitTest.Assert.isTrue(user_history.IsValidObject, data_origin);
        // The table is laid out in a different order, but the parsed list has to come back in this
        // fixed sequence of five: GUID1, GUID5, GUID10, GUID100, GUID101.
        UnitTest.Assert.isEqual(5, user_history.Sweepstakes.Count, data_origin);

        UnitTest.Assert.isEqual("GUID1", user_history.Sweepstakes[0].SweepstakeGUID, data_origin);
        UnitTest.Assert.isEqual(1, (int)user_history.Sweepstakes[0].CurrentState, data_origin);

        UnitTest.Assert.isEqual(m_date_one.ToString(DATE_TIME_FORMAT), user_history.Sweepstakes[0].DrawingDate.ToString(DATE_TIME_FORMAT));
        UnitTest.Assert.isEqual(m_date_two.ToString(DATE_TIME_FORMAT), user_history.Sweepstakes[0].ExpireDate.ToString(DATE_TIME_FORMAT));

        UnitTest.Assert.isFalse(user_history.Sweepstakes[0].Awards.is_null_or_empty(), data_origin);
        UnitTest.Assert.isEqual(1, user_history.Sweepstakes[0].Awards.Count, data_origin);
        UnitTest.Assert.isEqual("RealMoney", user_history.Sweepstakes[0].Awards[0].RewardType, data_origin);
        UnitTest.Assert.isEqual(55, user_history.Sweepstakes[0].Awards[0].RewardAmount, data_origin);

        UnitTest.Assert.isEqual("hash_1", user_history.Sweepstakes[0].ClaimedEmailHash, data_origin);
        UnitTest.Assert.isEqual("email1@provider.com", user_history.Sweepstakes[0].ClaimedEmail, data_origin);
        UnitTest.Assert.isEqual("name_1", user_history.Sweepstakes[0].ClaimedFullNameHash);
        UnitTest.Assert.isEqual("Bob Bobson", user_history.Sweepstakes[0].ClaimedFullName);


        // Entries 1 and 2 share one email hash and one name hash with other entries but use
        // different GUIDs. This shows each entry looks up its own claimant instead of reusing the
        // previous one.
        UnitTest.Assert.isEqual("GUID5", user_history.Sweepstakes[1].SweepstakeGUID, data_origin);
        UnitTest.Assert.isEqual(5, (int)user_history.Sweepstakes[1].CurrentState, data_origin);

        UnitTest.Assert.isEqual(m_date_two.ToString(DATE_TIME_FORMAT), user_history.Sweepstakes[1].DrawingDate.ToString(DATE_TIME_FORMAT));
        UnitTest.Assert.isEqual(m_date_three.ToString(DATE_TIME_FORMAT), user_history.Sweepstakes[1].ExpireDate.ToString(DATE_TIME_FORMAT));

        UnitTest.Assert.isFalse(user_history.Sweepstakes[1].Awards.is_null_or_empty(), data_origin);
        UnitTest.Assert.isEqual(1, user_history.Sweepstakes[1].Awards.Count, data_origin);
        UnitTest.Assert.isEqual("RealMoney", user_history.Sweepstakes[1].Awards[0].RewardType, data_origin);
        UnitTest.Assert.isEqual(10, user_history.Sweepstakes[1].Awards[0].RewardAmount, data_origin);

        UnitTest.Assert.isEqual("hash_2", user_history.Sweepstakes[1].ClaimedEmailHash, data_origin);
        UnitTest.Assert.isEqual("email2@provider.com", user_history.Sweepstakes[1].ClaimedEmail, data_origin);
        // This entry claims with "hash_2", but its name hash is still "name_1". Email and name are
        // resolved separately, not paired by index.
        UnitTest.Assert.isEqual("name_1", user_history.Sweepstakes[1].ClaimedFullNameHash);
        UnitTest.Assert.isEqual("Bob Bobson", user_history.Sweepstakes[1].ClaimedFullName);


        UnitTest.Assert.isEqual("GUID10", user_history.Sweepstakes[2].SweepstakeGUID, data_origin);
        UnitTest.Assert.isEqual(5, (int)user_history.Sweepstakes[2].CurrentState, data_origin);

        UnitTest.Assert.isEqual(m_date_two.ToString(DATE_TIME_FORMAT), user_history.Sweepstakes[2].DrawingDate.ToString(DATE_TIME_FORMAT));
        UnitTest.Assert.isEqual(m_date_three.ToString(DATE_TIME_FORMAT), user_history.Sweepstakes[2].ExpireDate.ToString(DATE_TIME_FORMAT));

        UnitTest.Assert.isFalse(user_history.Sweepstakes[2].Awards.is_null_or_empty(), data_origin);
        UnitTest.Assert.isEqual(1, user_history.Sweepstakes[2].Awards.Count, data_origin);
        // The only non-"RealMoney" award in the set, at 500. It checks that RewardType is read per
        // entry.
        UnitTest.Assert.isEqual("RealMoneyWeekly", user_history.Sweepstakes[2].Awards[0].RewardType, data_origin);
        UnitTest.Assert.isEqual(500, user_history.Sweepstakes[2].Awards[0].RewardAmount, data_origin);

        UnitTest.Assert.isEqual("hash_1", user_history.Sweepstakes[2].ClaimedEmailHash, data_origin);
        UnitTest.Assert.isEqual("email1@provider.com", user_history.Sweepstakes[2].ClaimedEmail, data_origin);
        UnitTest.Assert.isEqual("name_3", user_history.Sweepstakes[2].ClaimedFullNameHash);
        UnitTest.Assert.isEqual("Some Other Guy we don't Care About", user_history.Sweepstakes[2].ClaimedFullName);


        UnitTest.Assert.isEqual("GUID100", user_history.Sweepstakes[3].SweepstakeGUID, data_origin);
        UnitTest.Assert.isEqual(7, (int)user_history.Sweepstakes[3].CurrentState, data_origin);

        // Drawing date goes back to base date one while the expiry moves to base date four, so the
        // two date fields are taken from separate base dates.
        UnitTest.Assert.isEqual(m_date_one.ToString(DATE_TIME_FORMAT), user_history.Sweepstakes[3].DrawingDate.ToString(DATE_TIME_FORMAT));
        UnitTest.Assert.isEqual(m_date_four.ToString(DATE_TIME_FORMAT), user_history.Sweepstakes[3].ExpireDate.ToString(DATE_TIME_FORMAT));

        UnitTest.Assert.isFalse(user_history.Sweepstakes[3].Awards.is_null_or_empty(), data_origin);
        UnitTest.Assert.isEqual(1, user_history.Sweepstakes[3].Awards.Count, data_origin);
        UnitTest.Assert.isEqual("RealMoney", user_history.Sweepstakes[3].Awards[0].RewardType, data_origin);
        UnitTest.Assert.isEqual(55, user_history.Sweepstakes[3].Awards[0].RewardAmount, data_origin);

        UnitTest.Assert.isEqual("hash_3", user_history.Sweepstakes[3].ClaimedEmailHash, data_origin);
        UnitTest.Assert.isEqual("email3@provider.com", user_history.Sweepstakes[3].ClaimedEmail, data_origin);
        UnitTest.Assert.isEqual("name_2", user_history.Sweepstakes[3].ClaimedFullNameHash);
        UnitTest.Assert.isEqual("Bob Bobsonsson", user_history.Sweepstakes[3].ClaimedFullName);


        UnitTest.Assert.isEqual("GUID101", user_history.Sweepstakes[4].SweepstakeGUID, data_origin);
        UnitTest.Assert.isEqual(8, (int)user_history.Sweepstakes[4].CurrentState, data_origin);

        UnitTest.Assert.isEqual(m_date_one.ToString(DATE_TIME_FORMAT), user_history.Sweepstakes[4].DrawingDate.ToString(DATE_TIME_FORMAT));
        UnitTest.Assert.isEqual(m_date_four.ToString(DATE_TIME_FORMAT), user_history.Sweepstakes[4].ExpireDate.ToString(DATE_TIME_FORMAT));

        UnitTest.Assert.isFalse(user_history.Sweepstakes[4].Awards.is_null_or_empty(), data_origin);
        UnitTest.Assert.isEqual(1, user_history.Sweepstakes[4].Awards.Count, data_origin);
        UnitTest.Assert.isEqual("RealMoney", user_history.Sweepstakes[4].Awards[0].RewardType, data_origin);
        UnitTest.Assert.isEqual(55, user_history.Sweepstakes[4].Awards[0].RewardAmount, data_origin);

        UnitTest.Assert.isEqual("hash_3", user_history.Sweepstakes[4].ClaimedEmailHash, data_origin);
        UnitTest.Assert.isEqual("email3@provider.com", user_history.Sweepstakes[4].ClaimedEmail, data_origin);
        UnitTest.Assert.isEqual("name_3", user_history.Sweepstakes[4].ClaimedFullNameHash);
        UnitTest.Assert.isEqual("Some Other Guy we don't Care About", user_history.Sweepstakes[4].ClaimedFullName);


        // Year 5 and winnings of 1500 are the literal table values. This shows the parser copies
        // the year rather than checking that it is a real calendar year.
        UnitTest.Assert.isEqual(5, user_history.CurrentYearWinnings.Year, data_origin);
        UnitTest.Assert.isEqual(1500f, user_history.CurrentYearWinnings.CurrentWinnings, data_origin);
        UnitTest.Assert.isEqual("SomeCurrencyType", user_history.CurrentYearWinnings.CurrencyType, data_origin);
    }
}
