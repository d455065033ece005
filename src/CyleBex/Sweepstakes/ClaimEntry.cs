/*
 * Sends one claim request for a sweepstakes entry to the server and reports the outcome through
 * one static event. claim_entry checks the connection, login, any claim already in flight and both
 * ids, then builds the request dictionary, lets SweepstakesApiRelay and SweepstakesManager add
 * their fields, and sends it with on_call_finished subscribed. On success on_call_finished turns
 * the "claimed" list into ClaimResult objects and the "available_entries" list into the entry map
 * from GetAvailableEntries.parse_entry_info, then raises on_claim_entry_finished. Failures go
 * through on_claim_entry_result. s_pending_claim_guid is the shared state that turns away a second
 * claim while one is pending.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace CyleBex.Sweepstakes
{
    public static class ClaimEntry
    {
        /// <summary>
        /// Listeners get the claim results, the map returned by
        /// GetAvailableEntries.parse_entry_info and the error code; on any failure both collections
        /// are null and the code is not None.
        /// </summary>
        public static event Action<List<ClaimResult>, Dictionary<string, List<EntryInfo>>, SweepstakesApiRelay.ErrorCode> on_claim_entry_finished;

        /// <summary>
        /// Entry id of the claim in flight; null or empty means none is pending. It is set just
        /// before sending and reset to string.Empty by on_claim_entry_result and by the success
        /// path of on_call_finished.
        /// </summary>
        private static string s_pending_claim_guid = null;

        private const string ACTION = "sweepstakes/claim_entry";

        private const string KEY_ACTION = "action";
        private const string KEY_USER_INFO = "user_info";

        private const string KEY_SWEEPSTAKE_GUID = "sweepstakes_guid";
        private const string KEY_ENTRY_GUID = "entry_guid";

        private const string KEY_ENTRIES_AWARDED = "entries_awarded";
        private const string KEY_VIDEO_MULTIPLY = "video_multiply";

        private const string KEY_CLAIMED = "claimed";
        private const string KEY_AVAILABLE_ENTRIES = "available_entries";

        /// <summary>
        /// The multiply flag is sent unchanged as video_multiply. Connection and login are checked
        /// first, so a disconnected call reports ServerError even when the ids are empty.
        /// </summary>
        public static void claim_entry(string sweepstakes_guid, string entry_guid, bool multiply)
        {
            if (!NetworkStateManager.isConnected)
            {
                on_claim_entry_result(SweepstakesApiRelay.ErrorCode.ServerError);
                return;
            }

            if (!Singleton<AccountsManager>.Instance.IsLoggedIn)
            {
                on_claim_entry_result(SweepstakesApiRelay.ErrorCode.InvalidUser);
                return;
            }

            // A call made while a claim is pending returns without raising the event or recording
            // a metric, so the caller hears only about the first claim.
            if (!string.IsNullOrEmpty(s_pending_claim_guid))
            {
                // Already claiming
                return;
            }

            if (string.IsNullOrEmpty(sweepstakes_guid) || string.IsNullOrEmpty(entry_guid))
            {
                on_claim_entry_result(SweepstakesApiRelay.ErrorCode.MissingData);
                return;
            }

            // Set before the request is built, so any call that reaches the pending check before
            // on_call_finished clears it is turned away.
            s_pending_claim_guid = entry_guid;

            Dictionary<string, object> dict = new Dictionary<string, object>
            {
                { KEY_ACTION, ACTION },
                { KEY_SWEEPSTAKE_GUID, sweepstakes_guid },
                { KEY_ENTRY_GUID, entry_guid },
                { KEY_VIDEO_MULTIPLY, multiply }
            };

            // Both helpers write into the same dictionary that the relay is built from, so they
            // must run before the relay is constructed.
            SweepstakesApiRelay.add_required_data_fields(dict);
            SweepstakesManager.add_game_data_fields(dict);

            SweepstakesApiRelay relay = new SweepstakesApiRelay(dict, true, false);
            // The handler is attached before send so it is in place whenever the relay reports
            // completion.
            relay.on_call_finished_event += on_call_finished;
            relay.send();
        }

        /// <summary>
        /// obj is expected to be the relay that finished. A non-relay object or any response error
        /// code ends through on_claim_entry_result without parsing.
        /// </summary>
        private static void on_call_finished(object obj)
        {
            SweepstakesApiRelay relay = obj as SweepstakesApiRelay;
            if (relay == null)
            {
                on_claim_entry_result(SweepstakesApiRelay.ErrorCode.UnknownError);
                return;
            }

            if (relay.ResponseErrorCode != SweepstakesApiRelay.ErrorCode.None)
            {
                // Request finished with an error
                on_claim_entry_result(relay.ResponseErrorCode);
                return;
            }

            List<ClaimResult> claim_results = new List<ClaimResult>();
            Dictionary<string, List<EntryInfo>> active_entries = new Dictionary<string, List<EntryInfo>>();

            object temp = null;

            // When the key is absent, TryGetValue leaves temp null, the cast below gives null, and
            // the claim ends with MissingData.
            relay.ResponseData.TryGetValue(KEY_CLAIMED, out temp);
            List<object> rewards_list = temp as List<object>;

            List<Dictionary<string, object>> claimed = null;

            if (!rewards_list.is_null_or_empty())
            {
                // Convert to flat list
                claimed = rewards_list.Select(x => x as Dictionary<string, object>).ToList();
            }

            // A missing, non-list or empty "claimed" value all report MissingData, so a success
            // always comes with a non-null results list.
            if (claimed.is_null_or_empty())
            {
                on_claim_entry_result(SweepstakesApiRelay.ErrorCode.MissingData);
                return;
            }

            // An item is kept only if it has a non-empty sweepstakes_guid string and an
            // entries_awarded value Convert.ToInt32 accepts; anything else is dropped silently, so
            // the results list can be empty even on success.
            for (int i = 0; i < claimed.Count; ++i)
            {
                Dictionary<string, object> claimed_dict = claimed[i];

                if (claimed_dict == null)
                {
                    continue;
                }

                claimed_dict.TryGetValue(KEY_SWEEPSTAKE_GUID, out temp);
                string claim_result_id = temp as string;

                if (string.IsNullOrEmpty(claim_result_id))
                {
                    continue;
                }

                int claim_result_amount = 0;

                if (!claimed_dict.TryGetValue(KEY_ENTRIES_AWARDED, out temp))
                {
                    continue;
                }

                try
                {
                    // Convert.ToInt32 takes boxed numbers and numeric strings: 5.0 gives 5, "7"
                    // gives 7, a null value gives 0, and "abc" throws and skips the item.
                    claim_result_amount = Convert.ToInt32(temp);
                }
                catch(Exception)
                {
                    continue;
                }

                claim_results.Add(new ClaimResult(claim_result_id, claim_result_amount));
            }

            // available_entries is optional: missing, non-list or empty leaves an empty list,
            // which is still handed to parse_entry_info. temp and rewards_list are reused from the
            // claimed step.
            relay.ResponseData.TryGetValue(KEY_AVAILABLE_ENTRIES, out temp);
            List<Dictionary<string, object>> available_entries_data = new List<Dictionary<string, object>>();
            rewards_list = temp as List<object>;

            if (!rewards_list.is_null_or_empty())
            {
                // Convert to flat list
                available_entries_data = rewards_list.Select(x => x as Dictionary<string, object>).ToList();
            }

            active_entries = GetAvailableEntries.parse_entry_info(available_entries_data);

            // Cleared before the event is raised, so a listener may start a new claim from inside
            // its handler.
            s_pending_claim_guid = string.Empty;

            if (on_claim_entry_finished != null)
            {
                on_claim_entry_finished(claim_results, active_entries, SweepstakesApiRelay.ErrorCode.None);
            }

            // The success metric has the same shape as the failure one, with Error set to "None".
            Metrics.track_event_normal(
                new MetricEventData("ClaimEntry", "CyleBex", "Sweepstakes",
                new System.Collections.Generic.Dictionary<string, string>
                {
                    { "Error", SweepstakesApiRelay.ErrorCode.None.ToString() }
                })
            );
        }

        /// <summary>
        /// Shared exit for rejected input and failed responses. It clears the pending id, raises
        /// the event with null collections and records the error code as a metric.
        /// </summary>
        private static void on_claim_entry_result(SweepstakesApiRelay.ErrorCode error_code)
        {
            s_pending_claim_guid = string.Empty;

            if (on_claim_entry_finished != null)
            {
                on_claim_entry_finished(null, null, error_code);
            }

            Metrics.track_event_normal(
                new MetricEventData("ClaimEntry", "CyleBex", "Sweepstakes", 
                new System.Collections.Generic.Dictionary<string, string>
                {
                    { "Error", error_code.ToString() }
                })
            );
        }
    }
}
