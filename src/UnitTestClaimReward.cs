/*
 * Tests SweepstakesManager.claim_reward against canned relay responses, with two success cases and
 * six failure cases. setup registers email and full-name hash pairs and loads a user history from
 * a canned table, so the GUIDs the tests claim are present before each test runs. Each test
 * subscribes one listener to the static on_claim_reward_complete event, calls claim_reward, and
 * then asserts m_test_completed, so it passes only if the event is raised before claim_reward
 * returns. Listeners check the error code and, in most cases, the resulting ClaimState of the
 * claimed entry; shutdown detaches every listener and reloads an empty history.
 */
using System.Collections.Generic;
using CyleBex.Sweepstakes;

public class UnitTestClaimReward : UnitTest.TestCase
{
    /// <summary>
    /// Set to true by whichever listener runs. The test method reads it right after claim_reward,
    /// so false means the completion event never reached the listener. shutdown resets it so one
    /// test's pass cannot carry into the next.
    /// </summary>
    private bool m_test_completed;

    public UnitTestClaimReward()
    {
    }

    public override void class_setup()
    {
        // Applies once for the whole class: puts accounts into unit-testing mode and marks the
        // network as connected. class_shutdown undoes both.
        AccountsManager.Instance.set_up_unit_testing_environment("gc_id", "username", "displayname#123123");
        NetworkStateManager.isConnected = true;
    }

    public override void class_shutdown()
    {
        AccountsManager.Instance.shut_down_unit_testing_environment();
        NetworkStateManager.isConnected = false;
        // Clearing the canned response stops later fixtures from being answered with this class's
        // last table.
        SweepstakesApiRelay.UnitTestResponseData = null;
    }

    public override void setup()
    {
        var sweepstakes_manager = SweepstakesManager.Instance;

        var email_hashes = new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string, string>("hash_1", "email1@provider.com"),
            new KeyValuePair<string, string>("hash_2", "email2@provider.com"),
            new KeyValuePair<string, string>("hash_3", "email3@provider.com")
        };

        // The tests claim with "Bob Bobson". "Not Bob" is not listed here, and that test expects
        // MissingData.
        var full_name_hashes = new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string, string>("name_1", "Bob Bobson"),
            new KeyValuePair<string, string>("name_2", "Bobson Bobbobsson"),
            new KeyValuePair<string, string>("name_3", "Name Three I Guess")
        };

        sweepstakes_manager.set_unit_test_data(email_hashes, full_name_hashes);

        // Set before get_user_history so that call is fed this table. The listeners then look up
        // GUID1, GUID100 and GUID101 in the resulting UserHistory.
        SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_HISTORY_SUCCESS_MULTIPLE_VALUES_HASHTABLE;
        SweepstakesManager.Instance.get_user_history();
    }

    public override void shutdown()
    {
        // Detaches every listener in case one never ran and so never removed itself. Removing a
        // handler that is not attached does nothing, so these lines are harmless after a normal
        // run.
        SweepstakesManager.on_claim_reward_complete -= on_claim_reward_success_claim_pending_listener;
        SweepstakesManager.on_claim_reward_complete -= on_claim_reward_success_claimed_listener;
        SweepstakesManager.on_claim_reward_complete -= on_claim_reward_fail_unexpected_starting_claim_state_listener;
        SweepstakesManager.on_claim_reward_complete -= on_claim_reward_fail_different_previous_email_listener;
        SweepstakesManager.on_claim_reward_complete -= on_claim_reward_fail_no_stored_email_listener;
        SweepstakesManager.on_claim_reward_complete -= on_claim_reward_fail_no_stored_full_name_listener;
        SweepstakesManager.on_claim_reward_complete -= on_claim_reward_fail_unexpected_claim_state_returned_listener;
        SweepstakesManager.on_claim_reward_complete -= on_claim_reward_fail_invalid_data_listener;

        // Reloads the history from the no-data table, then clears the canned response and hash
        // data. The next setup then starts from those rather than from a history this test
        // changed.
        SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_HISTORY_NO_DATA_HASHTABLE;
        SweepstakesManager.Instance.get_user_history();
        SweepstakesApiRelay.UnitTestResponseData = null;
        SweepstakesManager.Instance.clear_unit_test_data();
        // Reset last so the next test's final assertion sees only its own listener's result.
        m_test_completed = false;
    }

    [UnitTest.UnitTestMethod]
    [UnitTest.SweepstakesUnitTestMethod]
    public void test_claim_reward_success_claim_pending()
    {
        // The failure tests below expect GUID100 to remain ClaimPending when a claim is rejected.
        // Here, with listed email and name and the success table, the claim must move it to
        // Claimed.
        SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_CLAIM_REWARD_SUCCESS_HASHTABLE;
        SweepstakesManager.on_claim_reward_complete += on_claim_reward_success_claim_pending_listener;
        SweepstakesManager.Instance.claim_reward("GUID100", "email2@provider.com", "Bob Bobson");
        // Passes only if the listener has already run, that is, if on_claim_reward_complete was
        // raised synchronously inside claim_reward.
        UnitTest.Assert.isTrue(m_test_completed);
    }
    private void on_claim_reward_success_claim_pending_listener(SweepstakesApiRelay.ErrorCode error_code)
    {
        // Unsubscribes first so this handler runs at most once, then sets the flag before the
        // asserts.
        SweepstakesManager.on_claim_reward_complete -= on_claim_reward_success_claim_pending_listener;
        m_test_completed = true;
        UnitTest.Assert.isEqual(SweepstakesApiRelay.ErrorCode.None, error_code);
        // List.Find returns null when no entry has GUID100, in which case the CurrentState read
        // below would throw.
        DrawnSweepstakeInfo sweepstake = SweepstakesManager.Instance.UserHistory.Sweepstakes.Find((DrawnSweepstakeInfo x) => { return (x.SweepstakeGUID == "GUID100"); });
        UnitTest.Assert.isEqual(ClaimState.Claimed, sweepstake.CurrentState);
    }

    [UnitTest.UnitTestMethod]    
    [UnitTest.SweepstakesUnitTestMethod]
    public void test_claim_reward_success_claimed()
    {
        // GUID101 with email3 is expected to succeed and end Claimed.
        // test_claim_reward_fail_different_previous_email claims the same GUID with email2 and
        // expects InvalidData.
        SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_CLAIM_REWARD_SUCCESS_HASHTABLE;
        SweepstakesManager.on_claim_reward_complete += on_claim_reward_success_claimed_listener;
        SweepstakesManager.Instance.claim_reward("GUID101", "email3@provider.com", "Bob Bobson");
        UnitTest.Assert.isTrue(m_test_completed);
    }
    private void on_claim_reward_success_claimed_listener(SweepstakesApiRelay.ErrorCode error_code)
    {
        SweepstakesManager.on_claim_reward_complete -= on_claim_reward_success_claimed_listener;
        m_test_completed = true;
        UnitTest.Assert.isEqual(SweepstakesApiRelay.ErrorCode.None, error_code);
        DrawnSweepstakeInfo sweepstake = SweepstakesManager.Instance.UserHistory.Sweepstakes.Find((DrawnSweepstakeInfo x) => { return (x.SweepstakeGUID == "GUID101"); });
        UnitTest.Assert.isEqual(ClaimState.Claimed, sweepstake.CurrentState);
    }



    #region failure cases

    [UnitTest.UnitTestMethod]    
    [UnitTest.SweepstakesUnitTestMethod]
    public void test_claim_reward_fail_unexpected_starting_claim_state()
    {
        // No claim table is set, so the relay still holds the user history table loaded in setup.
        // The listener expects InvalidOperation and GUID1 left in NotifyPending.
        SweepstakesManager.on_claim_reward_complete += on_claim_reward_fail_unexpected_starting_claim_state_listener;
        SweepstakesManager.Instance.claim_reward("GUID1", "email3@provider.com", "Bob Bobson");
        UnitTest.Assert.isTrue(m_test_completed);
    }
    private void on_claim_reward_fail_unexpected_starting_claim_state_listener(SweepstakesApiRelay.ErrorCode error_code)
    {
        SweepstakesManager.on_claim_reward_complete -= on_claim_reward_fail_unexpected_starting_claim_state_listener;
        m_test_completed = true;
        UnitTest.Assert.isEqual(SweepstakesApiRelay.ErrorCode.InvalidOperation, error_code);
        DrawnSweepstakeInfo sweepstake = SweepstakesManager.Instance.UserHistory.Sweepstakes.Find((DrawnSweepstakeInfo x) => { return (x.SweepstakeGUID == "GUID1"); });
        UnitTest.Assert.isEqual(ClaimState.NotifyPending, sweepstake.CurrentState);
    }

    [UnitTest.UnitTestMethod]    
    [UnitTest.SweepstakesUnitTestMethod]
    public void test_claim_reward_fail_different_previous_email()
    {
        // Same GUID as the success case but with email2 instead of email3. No claim table is set,
        // so the relay still holds the setup history table.
        SweepstakesManager.on_claim_reward_complete += on_claim_reward_fail_different_previous_email_listener;
        SweepstakesManager.Instance.claim_reward("GUID101", "email2@provider.com", "Bob Bobson");
        UnitTest.Assert.isTrue(m_test_completed);
    }
    private void on_claim_reward_fail_different_previous_email_listener(SweepstakesApiRelay.ErrorCode error_code)
    {
        SweepstakesManager.on_claim_reward_complete -= on_claim_reward_fail_different_previous_email_listener;
        m_test_completed = true;
        // The entry must still read Claimed, so a rejected claim must not change its state.
        UnitTest.Assert.isEqual(SweepstakesApiRelay.ErrorCode.InvalidData, error_code);
        DrawnSweepstakeInfo sweepstake = SweepstakesManager.Instance.UserHistory.Sweepstakes.Find((DrawnSweepstakeInfo x) => { return (x.SweepstakeGUID == "GUID101"); });
        UnitTest.Assert.isEqual(ClaimState.Claimed, sweepstake.CurrentState);
    }



    [UnitTest.UnitTestMethod]    
    [UnitTest.SweepstakesUnitTestMethod]
    public void test_claim_reward_fail_no_stored_email()
    {
        // The email is absent from the hashes registered in setup, so the expected result is
        // MissingData with GUID100 unchanged.
        SweepstakesManager.on_claim_reward_complete += on_claim_reward_fail_no_stored_email_listener;
        SweepstakesManager.Instance.claim_reward("GUID100", "doesntexist@email.com", "Bob Bobson");
        UnitTest.Assert.isTrue(m_test_completed);
    }
    private void on_claim_reward_fail_no_stored_email_listener(SweepstakesApiRelay.ErrorCode error_code)
    {
        SweepstakesManager.on_claim_reward_complete -= on_claim_reward_fail_no_stored_email_listener;
        m_test_completed = true;
        UnitTest.Assert.isEqual(SweepstakesApiRelay.ErrorCode.MissingData, error_code);
        DrawnSweepstakeInfo sweepstake = SweepstakesManager.Instance.UserHistory.Sweepstakes.Find((DrawnSweepstakeInfo x) => { return (x.SweepstakeGUID == "GUID100"); });
        UnitTest.Assert.isEqual(ClaimState.ClaimPending, sweepstake.CurrentState);
    }



    [UnitTest.UnitTestMethod]    
    [UnitTest.SweepstakesUnitTestMethod]
    public void test_claim_reward_fail_no_stored_full_name()
    {
        // The email is listed but "Not Bob" is not among the registered full names. The listener
        // expects the same MissingData result as the missing-email case.
        SweepstakesManager.on_claim_reward_complete += on_claim_reward_fail_no_stored_full_name_listener;
        SweepstakesManager.Instance.claim_reward("GUID100", "email1@provider.com", "Not Bob");
        UnitTest.Assert.isTrue(m_test_completed);
    }
    private void on_claim_reward_fail_no_stored_full_name_listener(SweepstakesApiRelay.ErrorCode error_code)
    {
        SweepstakesManager.on_claim_reward_complete -= on_claim_reward_fail_no_stored_full_name_listener;
        m_test_completed = true;
        UnitTest.Assert.isEqual(SweepstakesApiRelay.ErrorCode.MissingData, error_code);
        DrawnSweepstakeInfo sweepstake = SweepstakesManager.Instance.UserHistory.Sweepstakes.Find((DrawnSweepstakeInfo x) => { return (x.SweepstakeGUID == "GUID100"); });
        UnitTest.Assert.isEqual(ClaimState.ClaimPending, sweepstake.CurrentState);
    }



    [UnitTest.UnitTestMethod]    
    [UnitTest.SweepstakesUnitTestMethod]
    public void test_claim_reward_fail_unexpected_claim_state_returned()
    {
        // The response table here carries an unexpected claim state. The listener expects
        // UnknownError and GUID100 still ClaimPending, so the returned state must not be applied.
        SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_CLAIM_REWARD_UNEXPECTED_CLAIM_STATE_RETURNED_HASHTABLE;
        SweepstakesManager.on_claim_reward_complete += on_claim_reward_fail_unexpected_claim_state_returned_listener;
        SweepstakesManager.Instance.claim_reward("GUID100", "email1@provider.com", "Bob Bobson");
        UnitTest.Assert.isTrue(m_test_completed);
    }
    private void on_claim_reward_fail_unexpected_claim_state_returned_listener(SweepstakesApiRelay.ErrorCode error_code)
    {
        SweepstakesManager.on_claim_reward_complete -= on_claim_reward_fail_unexpected_claim_state_returned_listener;
        m_test_completed = true;
        UnitTest.Assert.isEqual(SweepstakesApiRelay.ErrorCode.UnknownError, error_code);
        DrawnSweepstakeInfo sweepstake = SweepstakesManager.Instance.UserHistory.Sweepstakes.Find((DrawnSweepstakeInfo x) => { return (x.SweepstakeGUID == "GUID100"); });
        UnitTest.Assert.isEqual(ClaimState.ClaimPending, sweepstake.CurrentState);
    }



    [UnitTest.UnitTestMethod]    
    [UnitTest.SweepstakesUnitTestMethod]
    public void test_claim_reward_fail_invalid_data()
    {
        // Unlike the other listeners, this one checks only the error code and never reads the
        // stored ClaimState.
        SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_CLAIM_REWARD_INVALID_DATA_HASHTABLE;
        SweepstakesManager.on_claim_reward_complete += on_claim_reward_fail_invalid_data_listener;
        SweepstakesManager.Instance.claim_reward("GUID100", "email1@provider.com", "Bob Bobson");
        UnitTest.Assert.isTrue(m_test_completed);
    }
    private void on_claim_reward_fail_invalid_data_listener(SweepstakesApiRelay.ErrorCode error_code)
    {
        SweepstakesManager.on_claim_reward_complete -= on_claim_reward_fail_invalid_data_listener;
        m_test_completed = true;
        UnitTest.Assert.isEqual(SweepstakesApiRelay.ErrorCode.InvalidData, error_code);
    }



    #endregion
}
