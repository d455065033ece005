/*
 * Tests SweepstakesManager.verify_stored_personal_info against canned server responses and against
 * the hash-to-value lookups it keeps. Most tests assign a response table to
 * SweepstakesApiRelay.UnitTestResponseData, subscribe their own listener to the static completion
 * event, call the verify method and then assert that the listener ran, which holds only if the
 * event fires before the call returns. The listeners check the error code, the four result flags
 * and whether the stored email and name for the first seeded hashes survived. shutdown undoes
 * every subscription and all test data, so one test's listener or table cannot affect the next.
 */
using CyleBex.Sweepstakes;
using static CyleBex.Sweepstakes.VerifyPersonalInfo;
using System.Collections.Generic;
using UnityEngine;
using UnitTest;

public class UnitTestVerifyPersonalInfo : TestCase
{
    public UnitTestVerifyPersonalInfo()
    {
    }

    public override void class_setup()
    {
        // The account test environment and a connected network stay in place for the whole class
        // and are undone in class_shutdown.
        AccountsManager instance = Singleton<AccountsManager>.Instance;
        instance.set_up_unit_testing_environment("gc_id", "username", "displayname#123123");
        NetworkStateManager.isConnected = true;
    }

    public override void class_shutdown()
    {
        Singleton<AccountsManager>.Instance.shut_down_unit_testing_environment();
        NetworkStateManager.isConnected = false;
        // Cleared again at class level so no response table outlives the class.
        SweepstakesApiRelay.UnitTestResponseData = null;
    }

    public override void setup()
    {
        var sweepstakes_manager = Singleton<SweepstakesManager>.Instance;

        // Three hash-to-email and three hash-to-name pairs; the listeners look up hash_1 and
        // name_1, the first pair of each list.
        var test_hashed_emails = new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string, string>("hash_1", "email1@provider.com"),
            new KeyValuePair<string, string>("hash_2", "email2@provider.com"),
            new KeyValuePair<string, string>("hash_3", "email3@provider.com")
        };

        var test_hashed_names = new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string, string>("name_1", "Bob Bobson"),
            new KeyValuePair<string, string>("name_2", "Bobson Bobbobsson"),
            new KeyValuePair<string, string>("name_3", "Name Three I Guess")
        };

        // Seeded before each test because some tests expect verification to blank a stored value,
        // which would otherwise carry into the next test.
        sweepstakes_manager.set_unit_test_data(test_hashed_emails, test_hashed_names);
    }

    public override void shutdown()
    {
        // Removing a handler that was never added leaves a delegate unchanged, so all nine
        // listeners can be removed whichever test ran.
        SweepstakesManager.on_verify_personal_info_results_complete -= on_verify_personal_info_complete_fail_no_stored_email_listener;
        SweepstakesManager.on_verify_personal_info_results_complete -= on_verify_personal_info_complete_fail_no_stored_full_name_listener;
        SweepstakesManager.on_verify_personal_info_results_complete -= on_verify_personal_info_complete_not_verified_email_listener;
        SweepstakesManager.on_verify_personal_info_results_complete -= on_verify_personal_info_complete_not_verified_full_name_listener;
        SweepstakesManager.on_verify_personal_info_results_complete -= on_verify_personal_info_complete_verified_under_limit_listener;
        SweepstakesManager.on_verify_personal_info_results_complete -= on_verify_personal_info_complete_verified_has_tax_info_listener;
        SweepstakesManager.on_verify_personal_info_results_complete -= on_verify_personal_info_complete_verified_needs_tax_info_listener;
        SweepstakesManager.on_verify_personal_info_results_complete -= on_verify_personal_info_complete_fail_no_data_listener;
        SweepstakesManager.on_verify_personal_info_results_complete -= on_verify_personal_info_complete_fail_invalid_data_listener;

        SweepstakesApiRelay.UnitTestResponseData = null;
        // Resets the player-level requirement to null before the next test.
        SweepstakesManager.set_player_required_value(SweepstakesManager.PlayerValueType.PlayerLevel, null);
        Singleton<SweepstakesManager>.Instance.clear_unit_test_data();
        // Without this reset, a later test could pass on the flag that an earlier listener set.
        m_test_completed = false;
    }

    private bool m_test_completed;
    private string m_email_hash;
    private string m_full_name_hash;

    [UnitTestMethod]
    [SweepstakesUnitTestMethod]
    public void test_verify_personal_info_fail_no_stored_email()
    {
        SweepstakesManager.on_verify_personal_info_results_complete += on_verify_personal_info_complete_fail_no_stored_email_listener;

        Singleton<SweepstakesManager>.Instance.verify_stored_personal_info("sweepstakes_guid", "doesntexist@email.com", "Bob Bobson");

        // True only if the listener already ran inside verify_stored_personal_info; a callback
        // fired later would leave the flag false and fail the test.
        Assert.isTrue(m_test_completed);
    }

    private void on_verify_personal_info_complete_fail_no_stored_email_listener(VerifyResults verify_result, SweepstakesApiRelay.ErrorCode error_code)
    {
        // Marked first, so the completion check in the test method reflects that the callback
        // arrived, apart from the checks below.
        m_test_completed = true;

        Assert.isEqual(SweepstakesApiRelay.ErrorCode.InvalidData, error_code);
        Assert.isFalse(verify_result.EmailVerified);
        Assert.isFalse(verify_result.FullNameVerified);
        Assert.isFalse(verify_result.OverTaxLimit);
        Assert.isFalse(verify_result.NeedTaxInfo);
    }


    [UnitTestMethod]
    [SweepstakesUnitTestMethod]
    public void test_verify_personal_info_fail_no_stored_full_name()
    {
        SweepstakesManager.on_verify_personal_info_results_complete += on_verify_personal_info_complete_fail_no_stored_full_name_listener;

        Singleton<SweepstakesManager>.Instance.verify_stored_personal_info("sweepstakes_guid", "email1@provider.com", "Not Bob");

        Assert.isTrue(m_test_completed);
    }

    private void on_verify_personal_info_complete_fail_no_stored_full_name_listener(VerifyResults verify_result, SweepstakesApiRelay.ErrorCode error_code)
    {
        m_test_completed = true;

        Assert.isEqual(SweepstakesApiRelay.ErrorCode.InvalidData, error_code);
        Assert.isFalse(verify_result.EmailVerified);
        Assert.isFalse(verify_result.FullNameVerified);
        Assert.isFalse(verify_result.OverTaxLimit);
        Assert.isFalse(verify_result.NeedTaxInfo);
    }


    [UnitTestMethod]
    [SweepstakesUnitTestMethod]
    public void test_verify_personal_info_not_verified_email()
    {
        // With this table, the listener expects no error, the name verified and the email not.
        SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_VERIFY_PERSONAL_INFO_NOT_VERIFIED_EMAIL_HASHTABLE;
        SweepstakesManager.on_verify_personal_info_results_complete += on_verify_personal_info_complete_not_verified_email_listener;

        Singleton<SweepstakesManager>.Instance.verify_stored_personal_info("a_sweepstake_guid", "email1@provider.com", "Bob Bobson");

        Assert.isTrue(m_test_completed);
    }

    private void on_verify_personal_info_complete_not_verified_email_listener(VerifyResults verify_result, SweepstakesApiRelay.ErrorCode error_code)
    {
        m_test_completed = true;

        // None here, because a field that fails verification is reported as a normal answer, not
        // as an error.
        Assert.isEqual(SweepstakesApiRelay.ErrorCode.None, error_code);
        Assert.isFalse(verify_result.EmailVerified);
        Assert.isTrue(verify_result.FullNameVerified);
        Assert.isFalse(verify_result.OverTaxLimit);
        Assert.isFalse(verify_result.NeedTaxInfo);

        // An unverified email leaves an empty string for hash_1, while name_1 still maps to its
        // seeded name.
        Assert.isEqual(string.Empty, Singleton<SweepstakesManager>.Instance.get_stored_email_from_hash("hash_1"));
        Assert.isEqual("Bob Bobson", Singleton<SweepstakesManager>.Instance.get_stored_name_from_hash("name_1"));
    }


    [UnitTestMethod]
    [SweepstakesUnitTestMethod]
    public void test_verify_personal_info_not_verified_full_name()
    {
        // The mirror of the previous case: the name fails and the email passes.
        SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_VERIFY_PERSONAL_INFO_NOT_VERIFIED_FULL_NAME_HASHTABLE;
        SweepstakesManager.on_verify_personal_info_results_complete += on_verify_personal_info_complete_not_verified_full_name_listener;

        Singleton<SweepstakesManager>.Instance.verify_stored_personal_info("a_sweepstake_guid", "email1@provider.com", "Bob Bobson");

        Assert.isTrue(m_test_completed);
    }

    private void on_verify_personal_info_complete_not_verified_full_name_listener(VerifyResults verify_result, SweepstakesApiRelay.ErrorCode error_code)
    {
        m_test_completed = true;

        Assert.isEqual(SweepstakesApiRelay.ErrorCode.None, error_code);
        Assert.isTrue(verify_result.EmailVerified);
        Assert.isFalse(verify_result.FullNameVerified);
        Assert.isFalse(verify_result.OverTaxLimit);
        Assert.isFalse(verify_result.NeedTaxInfo);

        Assert.isEqual("email1@provider.com", Singleton<SweepstakesManager>.Instance.get_stored_email_from_hash("hash_1"));
        // Here the stored name is blanked and the stored email is kept.
        Assert.isEqual(string.Empty, Singleton<SweepstakesManager>.Instance.get_stored_name_from_hash("name_1"));
    }

    [UnitTestMethod]
    [SweepstakesUnitTestMethod]
    public void test_verify_personal_info_verified_under_limit()
    {
        // Both fields are verified and the amount is under the tax limit, so both tax flags are
        // false and both stored values are kept.
        SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_VERIFY_PERSONAL_INFO_VERIFIED_UNDER_LIMIT_HASHTABLE;
        SweepstakesManager.on_verify_personal_info_results_complete += on_verify_personal_info_complete_verified_under_limit_listener;

        Singleton<SweepstakesManager>.Instance.verify_stored_personal_info("a_sweepstake_guid", "email1@provider.com", "Bob Bobson");

        Assert.isTrue(m_test_completed);
    }

    private void on_verify_personal_info_complete_verified_under_limit_listener(VerifyResults verify_result, SweepstakesApiRelay.ErrorCode error_code)
    {
        m_test_completed = true;

        Assert.isEqual(SweepstakesApiRelay.ErrorCode.None, error_code);
        Assert.isTrue(verify_result.EmailVerified);
        Assert.isTrue(verify_result.FullNameVerified);
        Assert.isFalse(verify_result.OverTaxLimit);
        Assert.isFalse(verify_result.NeedTaxInfo);

        Assert.isEqual("email1@provider.com", Singleton<SweepstakesManager>.Instance.get_stored_email_from_hash("hash_1"));
        Assert.isEqual("Bob Bobson", Singleton<SweepstakesManager>.Instance.get_stored_name_from_hash("name_1"));
    }


    [UnitTestMethod]
    [SweepstakesUnitTestMethod]
    public void test_verify_personal_info_verified_has_tax_info()
    {
        // Over the tax limit with tax info already on file: OverTaxLimit is true and NeedTaxInfo
        // is false.
        SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_VERIFY_PERSONAL_INFO_VERIFIED_OVER_LIMIT_HAS_TAX_INFO_HASHTABLE;
        SweepstakesManager.on_verify_personal_info_results_complete += on_verify_personal_info_complete_verified_has_tax_info_listener;

        Singleton<SweepstakesManager>.Instance.verify_stored_personal_info("a_sweepstake_guid", "email1@provider.com", "Bob Bobson");

        Assert.isTrue(m_test_completed);
    }

    private void on_verify_personal_info_complete_verified_has_tax_info_listener(VerifyResults verify_result, SweepstakesApiRelay.ErrorCode error_code)
    {
        m_test_completed = true;

        Assert.isEqual(SweepstakesApiRelay.ErrorCode.None, error_code);
        Assert.isTrue(verify_result.EmailVerified);
        Assert.isTrue(verify_result.FullNameVerified);
        Assert.isTrue(verify_result.OverTaxLimit);
        Assert.isFalse(verify_result.NeedTaxInfo);

        Assert.isEqual("email1@provider.com", Singleton<SweepstakesManager>.Instance.get_stored_email_from_hash("hash_1"));
        Assert.isEqual("Bob Bobson", Singleton<SweepstakesManager>.Instance.get_stored_name_from_hash("name_1"));
    }


    [UnitTestMethod]
    [SweepstakesUnitTestMethod]
    public void test_verify_personal_info_verified_needs_tax_info()
    {
        // Over the limit without tax info on file: both tax flags are true.
        SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_VERIFY_PERSONAL_INFO_VERIFIED_OVER_LIMIT_NEEDS_TAX_INFO_HASHTABLE;
        SweepstakesManager.on_verify_personal_info_results_complete += on_verify_personal_info_complete_verified_needs_tax_info_listener;

        Singleton<SweepstakesManager>.Instance.verify_stored_personal_info("a_sweepstake_guid", "email1@provider.com", "Bob Bobson");

        Assert.isTrue(m_test_completed);
    }

    private void on_verify_personal_info_complete_verified_needs_tax_info_listener(VerifyResults verify_result, SweepstakesApiRelay.ErrorCode error_code)
    {
        m_test_completed = true;

        Assert.isEqual(SweepstakesApiRelay.ErrorCode.None, error_code);
        Assert.isTrue(verify_result.EmailVerified);
        Assert.isTrue(verify_result.FullNameVerified);
        Assert.isTrue(verify_result.OverTaxLimit);
        Assert.isTrue(verify_result.NeedTaxInfo);

        Assert.isEqual("email1@provider.com", Singleton<SweepstakesManager>.Instance.get_stored_email_from_hash("hash_1"));
        Assert.isEqual("Bob Bobson", Singleton<SweepstakesManager>.Instance.get_stored_name_from_hash("name_1"));
    }


    [UnitTestMethod]
    [SweepstakesUnitTestMethod]
    public void test_verify_personal_info_fail_no_data()
    {
        // A response with no data must report MissingData and clear every flag, yet leave both
        // stored values in place.
        SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_VERIFY_PERSONAL_INFO_NO_DATA_HASHTABLE;
        SweepstakesManager.on_verify_personal_info_results_complete += on_verify_personal_info_complete_fail_no_data_listener;

        Singleton<SweepstakesManager>.Instance.verify_stored_personal_info("a_sweepstake_guid", "email1@provider.com", "Bob Bobson");

        Assert.isTrue(m_test_completed);
    }

    private void on_verify_personal_info_complete_fail_no_data_listener(VerifyResults verify_result, SweepstakesApiRelay.ErrorCode error_code)
    {
        m_test_completed = true;

        Assert.isEqual(SweepstakesApiRelay.ErrorCode.MissingData, error_code);
        Assert.isFalse(verify_result.EmailVerified);
        Assert.isFalse(verify_result.FullNameVerified);
        Assert.isFalse(verify_result.OverTaxLimit);
        Assert.isFalse(verify_result.NeedTaxInfo);

        // Error responses, unlike a failed verification, leave the seeded lookups unchanged.
        Assert.isEqual("email1@provider.com", Singleton<SweepstakesManager>.Instance.get_stored_email_from_hash("hash_1"));
        Assert.isEqual("Bob Bobson", Singleton<SweepstakesManager>.Instance.get_stored_name_from_hash("name_1"));
    }


    [UnitTestMethod]
    [SweepstakesUnitTestMethod]
    public void test_verify_personal_info_fail_invalid_data()
    {
        // Invalid response data reports InvalidData; as with missing data, the stored email and
        // name are kept.
        SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_VERIFY_PERSONAL_INFO_INVALID_DATA_HASHTABLE;
        SweepstakesManager.on_verify_personal_info_results_complete += on_verify_personal_info_complete_fail_invalid_data_listener;

        Singleton<SweepstakesManager>.Instance.verify_stored_personal_info("a_sweepstake_guid", "email1@provider.com", "Bob Bobson");

        Assert.isTrue(m_test_completed);
    }

    private void on_verify_personal_info_complete_fail_invalid_data_listener(VerifyResults verify_result, SweepstakesApiRelay.ErrorCode error_code)
    {
        m_test_completed = true;

        Assert.isEqual(SweepstakesApiRelay.ErrorCode.InvalidData, error_code);
        Assert.isFalse(verify_result.EmailVerified);
        Assert.isFalse(verify_result.FullNameVerified);
        Assert.isFalse(verify_result.OverTaxLimit);
        Assert.isFalse(verify_result.NeedTaxInfo);

        Assert.isEqual("email1@provider.com", Singleton<SweepstakesManager>.Instance.get_stored_email_from_hash("hash_1"));
        Assert.isEqual("Bob Bobson", Singleton<SweepstakesManager>.Instance.get_stored_name_from_hash("name_1"));
    }
}
