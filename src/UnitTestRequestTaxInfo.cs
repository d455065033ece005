/*
 * Exercises SweepstakesManager.request_tax_info against canned relay responses. Each test points
 * SweepstakesApiRelay.UnitTestResponseData at a table, subscribes a one-shot listener to
 * on_request_tax_info_complete, makes the request and then asserts m_test_completed. setup first
 * loads a user history so the listeners can look up sweepstake "GUID1" and check its claim state.
 * shutdown loads an empty history and clears the flag so one test's state does not reach the next.
 */
using UnityEngine;
using CyleBex.Sweepstakes;

public class UnitTestRequestTaxInfo : UnitTest.TestCase
{
	public UnitTestRequestTaxInfo() {}

	public override void class_setup()
	{
		// The account manager's unit-test environment and the connected network flag stay in place
		// for every test in this class, and class_shutdown undoes them.
		AccountsManager am = Singleton<AccountsManager>.Instance;
		am.set_up_unit_testing_environment("gc_id","username","displayname#123123");
		NetworkStateManager.isConnected = true;
	}

	public override void class_shutdown()
	{
		AccountsManager am = Singleton<AccountsManager>.Instance;
		am.shut_down_unit_testing_environment();
		NetworkStateManager.isConnected = false;
		// Clearing the canned response leaves the relay with no test data once this class has
		// finished.
		SweepstakesApiRelay.UnitTestResponseData = null;
	}

	public override void setup()
	{
		// Loads a history that contains GUID1 for the success and claim-state tests; the
		// invalid-data test asks for a different GUID and never looks it up.
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_HISTORY_SUCCESS_MULTIPLE_VALUES_HASHTABLE;
		Singleton<SweepstakesManager>.Instance.get_user_history();
	}
	
	public override void shutdown()
	{
		// The listeners remove themselves when called; remove them here as well in case a callback never fired.
		SweepstakesManager.on_request_tax_info_complete -= on_request_tax_info_success_listener;
		SweepstakesManager.on_request_tax_info_complete -= on_request_tax_info_fail_unexpected_claim_state_listener;
		SweepstakesManager.on_request_tax_info_complete -= on_request_tax_info_fail_invalid_data_listener;
		
		// Loading the no-data history replaces what setup loaded, so a claim state changed by one
		// test is not seen by the next.
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_USER_HISTORY_NO_DATA_HASHTABLE;
		Singleton<SweepstakesManager>.Instance.get_user_history();
		SweepstakesApiRelay.UnitTestResponseData = null;
		m_test_completed = false;
	}

	/// <summary>
	/// Set by whichever listener runs; each test asserts it to prove the completion event actually
	/// fired.
	/// </summary>
	bool m_test_completed;

	[UnitTest.UnitTestMethod]
	[UnitTest.SweepstakesUnitTestMethod]
	public void test_request_tax_info_success()
	{
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_REQUEST_TAX_INFO_SUCCESS_HASHTABLE;
		SweepstakesManager.on_request_tax_info_complete += on_request_tax_info_success_listener;
		Singleton<SweepstakesManager>.Instance.request_tax_info("GUID1");
		// Checked right after the call returns, so this passes only if the listener already ran
		// inside request_tax_info.
		UnitTest.Assert.isTrue(m_test_completed);
	}
	
	private void on_request_tax_info_success_listener(SweepstakesApiRelay.ErrorCode error_code)
	{
		// Immediately remove the listener to avoid multiple callbacks.
		SweepstakesManager.on_request_tax_info_complete -= on_request_tax_info_success_listener;
		
		m_test_completed = true;
		UnitTest.Assert.isEqual(SweepstakesApiRelay.ErrorCode.None, error_code);
		// Relies on setup having loaded GUID1; Find returns null if no sweepstake has that GUID.
		DrawnSweepstakeInfo printed_sweep = Singleton<SweepstakesManager>.Instance.UserHistory.Sweepstakes.Find( x=> x.SweepstakeGUID == "GUID1");
		// A successful request moves the sweepstake to TaxInfoPending.
		UnitTest.Assert.isEqual(ClaimState.TaxInfoPending, printed_sweep.CurrentState);
	}

	[UnitTest.UnitTestMethod]
	[UnitTest.SweepstakesUnitTestMethod]
	public void test_request_tax_info_fail_unexpected_claim_state()
	{
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_REQUEST_TAX_INFO_UNEXPECTED_CLAIM_STATE_HASHTABLE;
		SweepstakesManager.on_request_tax_info_complete += on_request_tax_info_fail_unexpected_claim_state_listener;
		Singleton<SweepstakesManager>.Instance.request_tax_info("GUID1");
		UnitTest.Assert.isTrue(m_test_completed);
	}

	private void on_request_tax_info_fail_unexpected_claim_state_listener(SweepstakesApiRelay.ErrorCode error_code)
	{
		// Immediately remove the listener to avoid multiple callbacks.
		SweepstakesManager.on_request_tax_info_complete -= on_request_tax_info_fail_unexpected_claim_state_listener;
		
		m_test_completed = true;
		// An unexpected claim state is reported as UnknownError, and the sweepstake is expected to
		// stay at NotifyPending rather than advance to TaxInfoPending.
		UnitTest.Assert.isEqual(SweepstakesApiRelay.ErrorCode.UnknownError, error_code);
		DrawnSweepstakeInfo printed_sweep = Singleton<SweepstakesManager>.Instance.UserHistory.Sweepstakes.Find( x=> x.SweepstakeGUID == "GUID1");
		UnitTest.Assert.isEqual(ClaimState.NotifyPending, printed_sweep.CurrentState);
	}

	[UnitTest.UnitTestMethod]
	[UnitTest.SweepstakesUnitTestMethod]
	public void test_request_tax_info_fail_invalid_data()
	{
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_REQUEST_TAX_INFO_INVALID_DATA_HASHTABLE;
		SweepstakesManager.on_request_tax_info_complete += on_request_tax_info_fail_invalid_data_listener;
		// Uses a GUID absent from the loaded history, and only the error code is checked, not any
		// claim state.
		Singleton<SweepstakesManager>.Instance.request_tax_info("a_sweepstake_guid");
		UnitTest.Assert.isTrue(m_test_completed);
	}
	
	private void on_request_tax_info_fail_invalid_data_listener(SweepstakesApiRelay.ErrorCode error_code)
	{
		// Immediately remove the listener to avoid multiple callbacks.
		SweepstakesManager.on_request_tax_info_complete -= on_request_tax_info_fail_invalid_data_listener;
		
		m_test_completed = true;
		UnitTest.Assert.isEqual(SweepstakesApiRelay.ErrorCode.InvalidData, error_code);
	}
}
