/*
 * Claims the reward for a drawn sweepstake. claim_reward runs local checks, then sends the
 * sweepstake guid with the stored email and name hashes through a SweepstakesApiRelay, whose
 * completion arrives in on_call_finished. The static s_pending_claim_guid links the two halves: it
 * is set just before sending, read by the callback to know which sweepstake to update, and cleared
 * on every result path. A server reply is accepted only when its claim_state equals Claimed, and
 * then the manager's stored state is updated. Each outcome except an ignored duplicate call raises
 * on_claim_reward_finished once and logs a ClaimReward metric carrying the error code name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyleBex.Sweepstakes
{
    public static class ClaimReward
    {
        // ====================================================================================================================
        // variables
        private const string ACTION = "/sweepstakes/claim_reward";
        private const string KEY_ACTION = "action";

        private const string KEY_SWEEPSTAKE_GUID = "sweepstakes_guid";
        private const string KEY_EMAIL_HASH = "hashed_email_address";
        private const string KEY_NAME_HASH = "hashed_full_name";

        private const string KEY_CLAIM_STATE = "claim_state";

        /// <summary>
        /// Null or empty means no claim is in flight. While it holds a guid, a claim_reward call
        /// that passes the connectivity and login checks returns without raising any event.
        /// </summary>
        private static string s_pending_claim_guid = null;

        /// <summary>
        /// Raised with None on success, otherwise with the failure code; when a precheck fails it
        /// is raised synchronously inside claim_reward.
        /// </summary>
        public static event Action<SweepstakesApiRelay.ErrorCode> on_claim_reward_finished;
        // ====================================================================================================================
        // com
        public static void claim_reward(string sweepstake_guid, string email, string full_name)
        {
            if (!NetworkStateManager.isConnected)
            {
                on_claim_reward_result(SweepstakesApiRelay.ErrorCode.ServerError);
                return;
            }
            else if (!AccountsManager.Instance.IsLoggedIn)
            {
                on_claim_reward_result(SweepstakesApiRelay.ErrorCode.InvalidUser);
                return;
            }
            else if (!string.IsNullOrEmpty(s_pending_claim_guid))
            {
                // A call made while another claim awaits its reply returns silently, with no event
                // and no metric, so the caller hears only about the first claim.
                return;
            }
            else if (string.IsNullOrEmpty(sweepstake_guid))
            {
                on_claim_reward_result(SweepstakesApiRelay.ErrorCode.MissingData);
                return;
            }

            // Claims never send raw personal data. The manager must already hold hashes for this
            // exact email and name, or the call ends with MissingData before anything is sent.
            string email_hash = SweepstakesManager.Instance.get_stored_hash_for_email(email);
            if (string.IsNullOrEmpty(email_hash))
            {
                on_claim_reward_result(SweepstakesApiRelay.ErrorCode.MissingData);
                return;
            }

            string name_hash = SweepstakesManager.Instance.get_stored_hash_for_name(full_name);
            if(string.IsNullOrEmpty(name_hash))
            {
                on_claim_reward_result(SweepstakesApiRelay.ErrorCode.MissingData);
                return;
            }

            DrawnSweepstakeInfo curr_info = SweepstakesManager.Instance.UserHistory.Sweepstakes.Find(x => x.SweepstakeGUID == sweepstake_guid);
            // Only a sweepstake already in ClaimPending or Claimed can be claimed. A Claimed one
            // may be claimed again only with the same email hash it was claimed with; otherwise
            // the result is InvalidData.
            if (curr_info.CurrentState != ClaimState.ClaimPending
                && curr_info.CurrentState != ClaimState.Claimed)
            {
                on_claim_reward_result(SweepstakesApiRelay.ErrorCode.InvalidOperation);
                return;
            }
            else if (curr_info.CurrentState == ClaimState.Claimed
                    && email_hash != curr_info.ClaimedEmailHash)
            {
                on_claim_reward_result(SweepstakesApiRelay.ErrorCode.InvalidData);
                return;
            }

            // Set before sending so that a second call is blocked while this one is in flight, and
            // so that on_call_finished updates the right sweepstake.
            s_pending_claim_guid = sweepstake_guid;
            Dictionary<string, object> ret = new Dictionary<string, object>();
            ret[KEY_ACTION] = ACTION;
            {
                ret[KEY_SWEEPSTAKE_GUID] = sweepstake_guid;
                ret[KEY_EMAIL_HASH] = email_hash;
                ret[KEY_NAME_HASH] = name_hash;

                SweepstakesApiRelay.add_required_data_fields(ret);
                SweepstakesManager.add_game_data_fields(ret);
            }

            SweepstakesApiRelay relay = new SweepstakesApiRelay(ret, true, true);
            // Subscribed before send so that the completion cannot be missed.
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
                on_claim_reward_result(SweepstakesApiRelay.ErrorCode.UnknownError);
                return;
            }

            if (relay.ResponseErrorCode != SweepstakesApiRelay.ErrorCode.None)
            {
                on_claim_reward_result(relay.ResponseErrorCode);
                return;
            }

            object temp_obj = null;
            // A missing claim_state leaves temp_obj null, which Convert.ToInt32 turns into 0. Any
            // value other than Claimed is reported as UnknownError and the stored state is left
            // untouched.
            relay.ResponseData.TryGetValue(KEY_CLAIM_STATE, out temp_obj);
            int claim_state_raw = Convert.ToInt32(temp_obj);
            if (claim_state_raw != (int)ClaimState.Claimed)
            {
                on_claim_reward_result(SweepstakesApiRelay.ErrorCode.UnknownError);
                return;
            }

            // Uses the pending guid, so it must run before the guid is cleared on the next line.
            SweepstakesManager.Instance.update_drawn_sweepstakes_claim_state(s_pending_claim_guid, ClaimState.Claimed);
            s_pending_claim_guid = string.Empty;

            if(on_claim_reward_finished != null)
            {
                on_claim_reward_finished(SweepstakesApiRelay.ErrorCode.None);
            }

            MetricEventData event_data = new MetricEventData("ClaimReward", "CyleBex", "Sweepstakes", new Dictionary<string, string>()
            {
                { "Error", SweepstakesApiRelay.ErrorCode.None.ToString() },
            });
            Metrics.track_event_normal(event_data);
        }

        /// <summary>
        /// Shared failure exit: clears the pending guid so a new claim can start, raises the event
        /// with the code and logs it as a metric.
        /// </summary>
        private static void on_claim_reward_result(SweepstakesApiRelay.ErrorCode error_code)
        {
            s_pending_claim_guid = string.Empty;
            if (on_claim_reward_finished != null)
            {
                on_claim_reward_finished(error_code);
            }

            MetricEventData event_data = new MetricEventData("ClaimReward", "CyleBex", "Sweepstakes", new Dictionary<string, string>()
            {
                { "Error", error_code.ToString() },
            });
            Metrics.track_event_normal(event_data);
        }
        // ====================================================================================================================
    }
}
