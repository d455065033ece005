/*
 * Tests how SweepstakesManager acknowledges pending sweepstakes results, using canned responses
 * placed in SweepstakesApiRelay.UnitTestResponseData. Before each test, setup loads a
 * pending-results table and calls get_results. Each test then subscribes one listener to
 * on_acknowledge_results_complete, swaps in an acknowledge response and calls acknowledge_result.
 * The listener checks the remaining list and error code, then sets m_test_completed. The test
 * asserts that flag straight after the call, so it passes only if the event is raised before
 * acknowledge_result returns.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CyleBex.Sweepstakes;

public class UnitTestAcknowledgeSweepstakesResults : UnitTest.TestCase
{
	/// <summary>
	/// Set only by a listener. Asserting it after acknowledge_result proves the completion event
	/// fired, and shutdown clears it for the next test.
	/// </summary>
	private bool m_test_completed;

	public UnitTestAcknowledgeSweepstakesResults()
	{}


	public override void class_setup()
	{
		// Installs a test account and marks the network connected once for the whole class.
		// class_shutdown undoes both.
		AccountsManager.Instance.set_up_unit_testing_environment("gc_id", "username", "displayname#123123");
		NetworkStateManager.isConnected = true;
	}


	public override void class_shutdown()
	{
		AccountsManager.Instance.shut_down_unit_testing_environment();
		NetworkStateManager.isConnected = false;
		// Clears the canned response so nothing run after this class reads test data from the
		// relay.
		SweepstakesApiRelay.UnitTestResponseData = null;
	}


	public override void setup()
	{
		// The tests expect this table to give two pending results, GUID3 and GUID4, since
		// acknowledging both in the success test leaves none.
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_PENDING_RESULTS_HASHTABLE;
		SweepstakesManager.Instance.get_results();
	}
	
	
	/// <summary>
	/// Each test adds only one listener, but removing a handler that was never added does nothing
	/// on a C# event, so all five are removed every time.
	/// </summary>
	public override void shutdown()
	{
		// Unregister on everything.
		SweepstakesManager.on_acknowledge_results_complete -= on_acknowledge_results_complete_fail_invalid_data_listener;
		SweepstakesManager.on_acknowledge_results_complete -= on_acknowledge_results_complete_full_fail_listener;
		SweepstakesManager.on_acknowledge_results_complete -= on_acknowledge_results_complete_fail_communication_listener;
		SweepstakesManager.on_acknowledge_results_complete -= on_acknowledge_results_complete_partial_fail_listener;
		SweepstakesManager.on_acknowledge_results_complete -= on_acknowledge_results_complete_success_listener;

		// Also reset the response data to the value that would cause "No pending results" to reset to a clean slate for the next one.
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_GET_PENDING_RESULTS_NO_DATA_HASHTABLE;
		// Running get_results against the no-data table empties PendingSweepstakesResults, so the
		// next setup starts again from the same two entries.
		SweepstakesManager.Instance.get_results();
		
		m_test_completed = false;
	}


	[UnitTest.UnitTestMethod]
	[UnitTest.SweepstakesUnitTestMethod]
	public void test_get_pending_results_fail_communication()
	{
		SweepstakesManager.on_acknowledge_results_complete += on_acknowledge_results_complete_fail_communication_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_ACKNOWLEDGE_RESULTS_FULL_FAIL_ERROR_CODE_HASHTABLE;
		// The error-code response fails the whole request, so GUID3 is not acknowledged and both
		// results are expected to stay pending with AcknowledgeFailed.
		SweepstakesManager.Instance.acknowledge_result(new List<string>{ "GUID3" });
		UnitTest.Assert.isTrue(m_test_completed);
		UnitTest.Assert.isEqual(2, SweepstakesManager.Instance.PendingSweepstakesResults.Count); // The emulation response is for one report, so expect the rest to remain.
	}


	/// <summary>
	/// Receives the list still pending after the attempt; the test separately checks that
	/// PendingSweepstakesResults has the same count.
	/// </summary>
	void on_acknowledge_results_complete_fail_communication_listener(List<SweepstakesResultInfo> remaining_pending, SweepstakesApiRelay.ErrorCode error_code)
	{
		UnitTest.Assert.isEqual(2, remaining_pending.Count);
		UnitTest.Assert.isEqual(SweepstakesApiRelay.ErrorCode.AcknowledgeFailed, error_code);
		m_test_completed = true;
	}


	[UnitTest.UnitTestMethod]
	[UnitTest.SweepstakesUnitTestMethod]
	public void test_get_pending_results_full_fail()
	{
		SweepstakesManager.on_acknowledge_results_complete += on_acknowledge_results_complete_full_fail_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_ACKNOWLEDGE_RESULTS_FULL_FAIL_LIST_HASHTABLE;
		// The test expects this response to acknowledge neither GUID, so the count stays at two.
		SweepstakesManager.Instance.acknowledge_result(new List<string>{ "GUID3", "GUID4" });
		UnitTest.Assert.isTrue(m_test_completed);
		UnitTest.Assert.isEqual(2, SweepstakesManager.Instance.PendingSweepstakesResults.Count);
	}


	void on_acknowledge_results_complete_full_fail_listener(List<SweepstakesResultInfo> remaining_pending, SweepstakesApiRelay.ErrorCode error_code)
	{
		UnitTest.Assert.isEqual(2, remaining_pending.Count);
		UnitTest.Assert.isEqual(SweepstakesApiRelay.ErrorCode.AcknowledgeFailed, error_code);
		m_test_completed = true;
	}


	[UnitTest.UnitTestMethod]
	[UnitTest.SweepstakesUnitTestMethod]
	public void test_get_pending_results_fail_invalid_data()
	{
		SweepstakesManager.on_acknowledge_results_complete += on_acknowledge_results_complete_fail_invalid_data_listener;
		// This uses the same canned response as the communication-failure test, and only the
		// requested GUID differs. The test expects GUID1, which is never expected to be pending,
		// to produce InvalidData rather than AcknowledgeFailed.
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_ACKNOWLEDGE_RESULTS_FULL_FAIL_ERROR_CODE_HASHTABLE;
		SweepstakesManager.Instance.acknowledge_result(new List<string>{ "GUID1" });
		UnitTest.Assert.isTrue(m_test_completed);
		UnitTest.Assert.isEqual(2, SweepstakesManager.Instance.PendingSweepstakesResults.Count); // The emulation response is for one report, so expect the rest to remain.
	}


	void on_acknowledge_results_complete_fail_invalid_data_listener(List<SweepstakesResultInfo> remaining_pending, SweepstakesApiRelay.ErrorCode error_code)
	{
		UnitTest.Assert.isEqual(2, remaining_pending.Count);
		UnitTest.Assert.isEqual(SweepstakesApiRelay.ErrorCode.InvalidData, error_code);
		m_test_completed = true;
	}


	[UnitTest.UnitTestMethod]
	[UnitTest.SweepstakesUnitTestMethod]
	public void test_get_pending_results_partial_fail()
	{
		SweepstakesManager.on_acknowledge_results_complete += on_acknowledge_results_complete_partial_fail_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_ACKNOWLEDGE_RESULTS_PARTIAL_SUCCESS_HASHTABLE;
		// The partial response should acknowledge GUID3 only: 2 pending minus 1 acknowledged
		// leaves 1, and it must be GUID4.
		SweepstakesManager.Instance.acknowledge_result(new List<string>{ "GUID3", "GUID4" });
		UnitTest.Assert.isTrue(m_test_completed);
		UnitTest.Assert.isEqual(1, SweepstakesManager.Instance.PendingSweepstakesResults.Count); // The emulation response is for one report, so expect the rest to remain.
		UnitTest.Assert.isEqual("GUID4", SweepstakesManager.Instance.PendingSweepstakesResults[0].SweepstakeGUID); // Also verify that it is the one that failed to ACK.
	}


	void on_acknowledge_results_complete_partial_fail_listener(List<SweepstakesResultInfo> remaining_pending, SweepstakesApiRelay.ErrorCode error_code)
	{
		UnitTest.Assert.isEqual(1, remaining_pending.Count);
		UnitTest.Assert.isEqual("GUID4", remaining_pending[0].SweepstakeGUID); // Verify the right one remains pending.
		// One GUID failing is enough for the listener to expect AcknowledgeFailed, even though the
		// other was acknowledged.
		UnitTest.Assert.isEqual(SweepstakesApiRelay.ErrorCode.AcknowledgeFailed, error_code);
		m_test_completed = true;
	}


	[UnitTest.UnitTestMethod]
	[UnitTest.SweepstakesUnitTestMethod]
	public void test_get_pending_results_success()
	{
		SweepstakesManager.on_acknowledge_results_complete += on_acknowledge_results_complete_success_listener;
		SweepstakesApiRelay.UnitTestResponseData = SweepstakesUnitTestTables.TEST_ACKNOWLEDGE_RESULTS_FULL_SUCCESS_HASHTABLE;
		// Both pending GUIDs are acknowledged: 2 minus 2 leaves 0, and the listener expects
		// ErrorCode.None.
		SweepstakesManager.Instance.acknowledge_result(new List<string>{ "GUID3", "GUID4" });
		UnitTest.Assert.isTrue(m_test_completed);
		UnitTest.Assert.isEqual(0, SweepstakesManager.Instance.PendingSweepstakesResults.Count);
	}


	void on_acknowledge_results_complete_success_listener(List<SweepstakesResultInfo> remaining_pending, SweepstakesApiRelay.ErrorCode error_code)
	{
		UnitTest.Assert.isEqual(0, remaining_pending.Count);
		UnitTest.Assert.isEqual(SweepstakesApiRelay.ErrorCode.None, error_code);
		m_test_completed = true;
	}
}
