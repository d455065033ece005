using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace CyleBex.Sweepstakes
{
	/// <summary>
	/// This class handles acknowledging sweepstakes results.
	/// </summary>
	public static class AcknowledgeSweepstakeResult 
	{
		private const string ACTION = "sweepstakes/acknowledge_results";
		// sent
		private const string KEY_ACTION = "action";
		private const string KEY_SWEEPSTAKE_GUIDS = "sweepstakes_guids"; // array of guids
		// received
		private const string KEY_ACKNOWLEDGED = "acknowledged"; // array of guids
		private const string KEY_FAILED = "failed"; // array of guids
		
		/// <summary>
		/// Event generated when acknowledging sweepstakes result finishes.
		/// </summary>
		public static event Action<List<string>> on_acknowledge_results_finished;

		private static List<string> s_pending_sweepstakes_guids = null;
		
		/// <summary>
		/// Acknowledge claimed sweepstakes result.
		/// </summary>
		public static void acknowledge_results(List<string> sweepstakes)
		{
			if(s_pending_sweepstakes_guids != null)
			{
				// Returns without raising on_acknowledge_results_finished, so the caller of a
				// dropped request is never told.
				return; // don't allow multiple requests at the same time
			}
			
			if(!NetworkStateManager.isConnected)
			{
				on_acknowledge_results_result(SweepstakesApiRelay.ErrorCode.ServerError);
				return;
			}
			
			if(!AccountsManager.Instance.IsLoggedIn)
			{
				on_acknowledge_results_result(SweepstakesApiRelay.ErrorCode.InvalidUser);
				return;
			}
			
			s_pending_sweepstakes_guids = sweepstakes;
			
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			data[KEY_ACTION] = ACTION;
			data[KEY_SWEEPSTAKE_GUIDS] = s_pending_sweepstakes_guids;
			
			SweepstakesApiRelay.add_required_data_fields(data);
			
			SweepstakesManager.add_game_data_fields(data);
			
			SweepstakesApiRelay relay = new SweepstakesApiRelay(data, true, false);
			
			relay.on_call_finished_event += on_call_finished;
			
			relay.send();
		}
		
		/// <summary>
		/// Handle request result from acknowledging sweepstakes results.
		/// </summary>
		/// <param name="error_code">Returned relay error code.</param>
		private static void on_acknowledge_results_result(SweepstakesApiRelay.ErrorCode error_code)
		{
			if(on_acknowledge_results_finished != null)
			{
				// Listeners get a copy, because the pending list is set to null just below; after
				// a reply it holds only the guids that were not acknowledged.
				on_acknowledge_results_finished(s_pending_sweepstakes_guids == null ? new List<string>() : new List<string>(s_pending_sweepstakes_guids));
			}
			
			// An empty or null pending list means every guid was acknowledged, or no request was
			// in progress.
			if(CollectionExtensions.is_null_or_empty(s_pending_sweepstakes_guids))
			{
				// do nothing
			}
			else if(error_code == SweepstakesApiRelay.ErrorCode.None)
			{
				// A reply without error that still leaves guids pending is logged as
				// AcknowledgeFailed.
				error_code = SweepstakesApiRelay.ErrorCode.AcknowledgeFailed;
			}
			
			// Clearing the list here lets the next acknowledge_results call go ahead.
			s_pending_sweepstakes_guids = null;

			Metrics.track_event_normal(new MetricEventData("AcknowledgeSweepstakeResult", "CyleBex", "Sweepstakes", 
				new Dictionary<string, string>{
				{ "Error", error_code.ToString() }
			}));
		}
		
		/// <summary>
		/// Parse sweepstakes relay response and call appropriate event.
		/// </summary>
		/// <param name="obj">Received relay object.</param>
		/// <remarks>
		/// Expected data format:
		/// <code>
		/// {
		///   "acknowledged": [ "...", "..." ], // array of str
		///   "failed": [ "...", "..." ] // array of str
		/// }
		/// </code>
		/// </remarks>
		private static void on_call_finished(object obj)
		{
			SweepstakesApiRelay relay = obj as SweepstakesApiRelay;

			if(relay == null)
			{
				on_acknowledge_results_result(SweepstakesApiRelay.ErrorCode.UnknownError);
				return;
			}
			
			if(relay.ResponseErrorCode != SweepstakesApiRelay.ErrorCode.None)
			{
				on_acknowledge_results_result(relay.ResponseErrorCode);
				return;
			}
			
			object value;
			
			// A missing key leaves value null, which is handled as an empty list, so nothing is
			// removed.
			relay.ResponseData.TryGetValue(KEY_ACKNOWLEDGED, out value);
			
			List<object> acknowledged_list = value as List<object>;
			
			if(!acknowledged_list.is_null_or_empty())
			{
				// Entries are compared by ToString, so each acknowledged guid must match a sent
				// string exactly.
				List<string> succeeded_list = acknowledged_list.Select(x => x.ToString()).ToList();
				
				// Leaves only the unacknowledged guids, which on_acknowledge_results_result treats
				// as a failure.
				s_pending_sweepstakes_guids.RemoveAll(x => succeeded_list.Contains(x));
			}
			
			on_acknowledge_results_result(SweepstakesApiRelay.ErrorCode.None);
		}
	}
}
