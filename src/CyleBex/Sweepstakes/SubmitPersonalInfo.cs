/*
 * Sends a player's email and full name for a drawn sweepstake and receives the server's hashes of
 * them plus the resulting claim state. submit_personal_info checks for an in-flight request first,
 * then the inputs, connectivity and login, before setting s_pending_request_guid and sending.
 * on_call_finished checks the reply, stores whatever defined claim state came back in
 * SweepstakesManager under the pending guid, and passes the hashes and state to listeners. Each
 * outcome except an ignored duplicate call raises on_submit_personal_info_finished_event once and
 * logs a SubmitPersonalInfo metric with the error code name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyleBex.Sweepstakes
{ 
    public static class SubmitPersonalInfo
    {
        // ====================================================================================================================
        // constants
        const string ACTION = "sweepstakes/submit_personal_information";
        const string KEY_ACTION = "action";

        const string KEY_SWEEPSTAKES_GUID = "sweepstakes_guid";
        const string KEY_EMAIL = "email_address";
        const string KEY_FULL_NAME = "full_name";

        const string KEY_HASHED_EMAIL = "hashed_email_address";
        const string KEY_HASHED_FULL_NAME = "hashed_full_name";

        const string KEY_CLAIM_STATE = "claim_state";
        // ====================================================================================================================
        // variables
        private static string s_pending_request_guid = null;

        /// <summary>
        /// Arguments are the hashed email, hashed name, claim state and error code. On failure the
        /// hashes are null and the state is Invalid.
        /// </summary>
        public static event Action<string, string, ClaimState, SweepstakesApiRelay.ErrorCode> on_submit_personal_info_finished_event;
        // ====================================================================================================================
        // com
        public static void submit_personal_info(string sweepstake_guid, string email, string full_name)
        {
            // A non-empty pending guid means a request is in flight. It is checked before
            // everything else, so a duplicate call returns silently, and the later failure exits,
            // which clear the guid, only run when nothing is in flight.
            if (!string.IsNullOrEmpty(s_pending_request_guid))
            {
                return;
            }
            else if (string.IsNullOrEmpty(sweepstake_guid))
            {
                on_submit_personal_info_result(SweepstakesApiRelay.ErrorCode.MissingData);
                return;
            }
            else if (string.IsNullOrEmpty(email))
            {
                on_submit_personal_info_result(SweepstakesApiRelay.ErrorCode.MissingData);
                return;
            }
            else if (string.IsNullOrEmpty(full_name))
            {
                on_submit_personal_info_result(SweepstakesApiRelay.ErrorCode.MissingData);
                return;
            }
            else if (!NetworkStateManager.isConnected)
            {
                on_submit_personal_info_result(SweepstakesApiRelay.ErrorCode.ServerError);
                return;
            }
            else if (!AccountsManager.Instance.IsLoggedIn)
            {
                on_submit_personal_info_result(SweepstakesApiRelay.ErrorCode.InvalidUser);
                return;
            }

            s_pending_request_guid = sweepstake_guid;

            // When the manager already holds a hash for this email, only the hash is sent and the
            // raw address is left out; otherwise the raw email is sent. The full name is always
            // sent as given.
            string email_hash = SweepstakesManager.Instance.get_stored_hash_for_email(email);


            Dictionary<string, object> ret = new Dictionary<string, object>();
            ret[KEY_ACTION] = ACTION;
            {
                ret[KEY_SWEEPSTAKES_GUID] = sweepstake_guid;
                ret[KEY_FULL_NAME] = full_name;
                if (string.IsNullOrEmpty(email_hash))
                {
                    ret[KEY_EMAIL] = email;
                }
                else
                {
                    ret[KEY_HASHED_EMAIL] = email_hash;
                }

                SweepstakesApiRelay.add_required_data_fields(ret);
                SweepstakesManager.add_game_data_fields(ret);
            }

            SweepstakesApiRelay relay = new SweepstakesApiRelay(ret, true, true);
            relay.on_call_finished_event += on_call_finished;
            relay.send();
        }
        // ====================================================================================================================
        // callbacks
        private static void on_call_finished(object obj)
        {
            SweepstakesApiRelay relay = obj as SweepstakesApiRelay;

            if (relay == null)
            {
                on_submit_personal_info_result(SweepstakesApiRelay.ErrorCode.UnknownError);
                return;
            }

            if (relay.ResponseErrorCode != SweepstakesApiRelay.ErrorCode.None)
            {
                on_submit_personal_info_result(relay.ResponseErrorCode);
                return;
            }

            // An empty reply is MissingData. A reply that is present but lacks either hash, or
            // carries an undefined claim state, is InvalidData.
            if (relay.ResponseData.is_null_or_empty())
            {
                on_submit_personal_info_result(SweepstakesApiRelay.ErrorCode.MissingData);
                return;
            }

            string hashed_email;
            string hashed_name;
            ClaimState state_result = ClaimState.Invalid;
            {
                object temp_obj;
                relay.ResponseData.TryGetValue(KEY_HASHED_EMAIL, out temp_obj);
                hashed_email = temp_obj as string;
                if (string.IsNullOrEmpty(hashed_email))
                {
                    on_submit_personal_info_result(SweepstakesApiRelay.ErrorCode.InvalidData);
                    return;
                }

                relay.ResponseData.TryGetValue(KEY_HASHED_FULL_NAME, out temp_obj);
                hashed_name = temp_obj as string;
                if (string.IsNullOrEmpty(hashed_name))
                {
                    on_submit_personal_info_result(SweepstakesApiRelay.ErrorCode.InvalidData);
                    return;
                }

                relay.ResponseData.TryGetValue(KEY_CLAIM_STATE, out temp_obj);
                // A missing claim_state converts to 0 and is accepted only if 0 is a defined
                // ClaimState. Unlike the claim and tax requests, any defined state is accepted and
                // stored.
                int claim_state_raw = Convert.ToInt32(temp_obj);
                if (Enum.IsDefined(typeof(ClaimState), claim_state_raw))
                {
                    state_result = (ClaimState)claim_state_raw;
                }
                else
                {
                    on_submit_personal_info_result(SweepstakesApiRelay.ErrorCode.InvalidData);
                    return;
                }
            }

            // Needs the pending guid, so it runs before the guid is cleared.
            SweepstakesManager.Instance.update_drawn_sweepstakes_claim_state(s_pending_request_guid, state_result);
            s_pending_request_guid = string.Empty;

            if (on_submit_personal_info_finished_event != null)
            {
                on_submit_personal_info_finished_event(hashed_email, hashed_name, state_result, SweepstakesApiRelay.ErrorCode.None);
            }

            MetricEventData event_data = new MetricEventData("SubmitPersonalInfo", "CyleBex", "Sweepstakes", new Dictionary<string, string>()
            {
                { "Error", SweepstakesApiRelay.ErrorCode.None.ToString() },
            });
            Metrics.track_event_normal(event_data);
        }

        /// <summary>
        /// Shared failure exit: clears the pending guid, raises the event with null hashes, the
        /// Invalid state and the code, then logs the metric.
        /// </summary>
        private static void on_submit_personal_info_result(SweepstakesApiRelay.ErrorCode error_code)
        {
            s_pending_request_guid = string.Empty;

            if (on_submit_personal_info_finished_event != null)
            {
                on_submit_personal_info_finished_event(null, null, ClaimState.Invalid, error_code);
            }

            MetricEventData event_data = new MetricEventData("SubmitPersonalInfo", "CyleBex", "Sweepstakes", new Dictionary<string, string>()
            {
                { "Error", error_code.ToString() },
            });
            Metrics.track_event_normal(event_data);
        }
        // ====================================================================================================================
    }
}
