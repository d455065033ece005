/*
 * Asks the server, in debug builds only, to calculate results for one sweepstakes, optionally with
 * a desired winner tier. debug_end_sweepstake checks the id, connection and login, builds the
 * request with shared relay and game fields, and sends it. on_call_finished reduces the relay
 * state to one error code. On None, on_end_sweepstakes_finished calls
 * SweepstakesManager.get_active_sweepstakes before raising the event; errors only raise the event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyleBex.Sweepstakes
{
    public class DebugCalculateResults
    {
        /// <summary>
        /// Raised once for each request, with None on success or the failing code.
        /// </summary>
        public static event Action<SweepstakesApiRelay.ErrorCode> on_end_sweepstakes_finished_event;

        private const string ACTION = "debug/sweepstakes/calculate_results";
        private const string KEY_ACTION = "action";
        private const string KEY_SWEEPSTAKES_GUID = "sweepstakes_guid";
        private const string KEY_WINNER_TIER = "desired_winner_tier";

        /// <summary>
        /// Calls are compiled only where DEBUG or UNITY_EDITOR is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void debug_end_sweepstake(string sweepstakes_guid, int? winner_tier = null)
        {
            // The id is checked before connection and login, so an empty id reports MissingData
            // even when offline.
            if (string.IsNullOrEmpty(sweepstakes_guid))
            {
                on_end_sweepstakes_finished(SweepstakesApiRelay.ErrorCode.MissingData);
                return;
            }

            if (!NetworkStateManager.isConnected)
            {
                on_end_sweepstakes_finished(SweepstakesApiRelay.ErrorCode.ServerError);
                return;
            }

            if (!Singleton<AccountsManager>.Instance.IsLoggedIn)
            {
                on_end_sweepstakes_finished(SweepstakesApiRelay.ErrorCode.InvalidUser);
                return;
            }

            Dictionary<string, object> dict = new Dictionary<string, object>
            {
                { KEY_ACTION, ACTION },
                { KEY_SWEEPSTAKES_GUID, sweepstakes_guid }
            };

            // The key is added only when a tier is given: null omits desired_winner_tier, while 0
            // sends 0.
            if (winner_tier.HasValue)
            {
                dict[KEY_WINNER_TIER] = winner_tier.Value;
            }

            SweepstakesApiRelay.add_required_data_fields(dict);
            SweepstakesManager.add_game_data_fields(dict);

            SweepstakesApiRelay relay = new SweepstakesApiRelay(dict, true, false);
            relay.on_call_finished_event += on_call_finished;
            relay.send();
        }


        /// <summary>
        /// A null relay gives UnknownError; otherwise the relay's own error code is forwarded.
        /// </summary>
        private static void on_call_finished(object obj)
        {
            SweepstakesApiRelay relay = obj as SweepstakesApiRelay;
            if (relay == null)
            {
                on_end_sweepstakes_finished(SweepstakesApiRelay.ErrorCode.UnknownError);
                return;
            }

            if (relay.ResponseErrorCode != SweepstakesApiRelay.ErrorCode.None)
            {
                // Request finished with an error
                on_end_sweepstakes_finished(relay.ResponseErrorCode);
                return;
            }

            on_end_sweepstakes_finished(SweepstakesApiRelay.ErrorCode.None);
        }

        /// <summary>
        /// Active sweepstakes are fetched again only on success, before listeners are told.
        /// </summary>
        private static void on_end_sweepstakes_finished(SweepstakesApiRelay.ErrorCode error_code)
        {
            if (error_code == SweepstakesApiRelay.ErrorCode.None)
            {
                Singleton<SweepstakesManager>.Instance.get_active_sweepstakes();
            }

            if (on_end_sweepstakes_finished_event != null)
            {
                on_end_sweepstakes_finished_event(error_code);
            }
        }
    }
}
