/*
 * Sends a sweepstake guid to the server and, when the reply reports the TaxInfoPending claim
 * state, records that state for the sweepstake in SweepstakesManager. request_tax_info checks
 * connectivity, login, an in-flight request and the guid, then sets s_pending_request_guid and
 * sends through SweepstakesApiRelay. on_call_finished validates the reply and updates the manager
 * using that pending guid. Each outcome except an ignored duplicate call raises
 * on_request_tax_info_finished once and logs a RequestTaxInfo metric with the error code name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyleBex.Sweepstakes
{
    public static class RequestTaxInfo
    {
        // ====================================================================================================================
        // variables
        private const string ACTION = "/sweepstakes/request_w9";
        private const string KEY_ACTION = "action";

        private const string KEY_SWEEPSTAKE_GUID = "sweepstakes_guid";

        private const string KEY_CLAIM_STATE = "claim_state";

        /// <summary>
        /// Null or empty means no request is in flight. It is set just before sending and cleared
        /// on every result path.
        /// </summary>
        private static string s_pending_request_guid = null;

        public static event Action<SweepstakesApiRelay.ErrorCode> on_request_tax_info_finished;
        // ====================================================================================================================
        // com
        public static void request_tax_info(string sweepstake_guid)
        {
            if (!NetworkStateManager.isConnected)
            {
                on_request_tax_info_result(SweepstakesApiRelay.ErrorCode.ServerError);
                return;
            }
            else if (!AccountsManager.Instance.IsLoggedIn)
            {
                on_request_tax_info_result(SweepstakesApiRelay.ErrorCode.InvalidUser);
                return;
            }
            else if (!string.IsNullOrEmpty(s_pending_request_guid))
            {
                // A call that passes the connectivity and login checks while another request is
                // pending returns with no event or metric.
                return;
            }
            else if (string.IsNullOrEmpty(sweepstake_guid))
            {
                on_request_tax_info_result(SweepstakesApiRelay.ErrorCode.MissingData);
                return;
            }

            // Set before sending so that duplicates are blocked and the callback knows which
            // sweepstake to update.
            s_pending_request_guid = sweepstake_guid;
            Dictionary<string, object> ret = new Dictionary<string, object>();
            ret[KEY_ACTION] = ACTION;
            {
                ret[KEY_SWEEPSTAKE_GUID] = sweepstake_guid;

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
                on_request_tax_info_result(SweepstakesApiRelay.ErrorCode.UnknownError);
                return;
            }

            if (relay.ResponseErrorCode != SweepstakesApiRelay.ErrorCode.None)
            {
                on_request_tax_info_result(relay.ResponseErrorCode);
                return;
            }

            object temp_obj = null;
            ClaimState state_result = ClaimState.Invalid;
            // A missing claim_state converts to 0, which passes only if 0 is a defined ClaimState.
            // An undefined number fails with InvalidData, while a defined state other than
            // TaxInfoPending fails with UnknownError.
            relay.ResponseData.TryGetValue(KEY_CLAIM_STATE, out temp_obj);
            int claim_state_raw = Convert.ToInt32(temp_obj);
            if (Enum.IsDefined(typeof(ClaimState), claim_state_raw))
            {
                state_result = (ClaimState)claim_state_raw;
            }
            else
            {
                on_request_tax_info_result(SweepstakesApiRelay.ErrorCode.InvalidData);
                return;
            }

            if (state_result != ClaimState.TaxInfoPending)
            {
                on_request_tax_info_result(SweepstakesApiRelay.ErrorCode.UnknownError);
                return;
            }

            // Needs the pending guid, so it runs before the guid is cleared.
            SweepstakesManager.Instance.update_drawn_sweepstakes_claim_state(s_pending_request_guid, state_result);
            s_pending_request_guid = string.Empty;

            if(on_request_tax_info_finished != null)
            {
                on_request_tax_info_finished(SweepstakesApiRelay.ErrorCode.None);
            }

            MetricEventData event_data = new MetricEventData("RequestTaxInfo", "CyleBex", "Sweepstakes", new Dictionary<string, string>()
            {
                { "Error", SweepstakesApiRelay.ErrorCode.None.ToString() },
            });
            Metrics.track_event_normal(event_data);
        }

        /// <summary>
        /// Shared failure exit: clears the pending guid, raises the event with the code and logs
        /// the metric.
        /// </summary>
        private static void on_request_tax_info_result(SweepstakesApiRelay.ErrorCode error_code)
        {
            s_pending_request_guid = string.Empty;
            if (on_request_tax_info_finished != null)
            {
                on_request_tax_info_finished(error_code);
            }

            MetricEventData event_data = new MetricEventData("RequestTaxInfo", "CyleBex", "Sweepstakes", new Dictionary<string, string>()
            {
                { "Error", error_code.ToString() },
            });
            Metrics.track_event_normal(event_data);
        }
        // ====================================================================================================================
    }
}
