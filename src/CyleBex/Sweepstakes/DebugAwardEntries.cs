/*
 * Asks the server, in debug builds only, to award entry tickets to the current user for one
 * sweepstakes. debug_award_entries checks the count, connection, login and id, adds the shared
 * relay and game fields, and sends the request. on_call_finished maps the relay state to one error
 * code. On None, on_award_entries_finished first calls SweepstakesManager.get_active_sweepstakes
 * and then raises the event; errors go straight to the event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyleBex.Sweepstakes
{
    public class DebugAwardEntries
    {
        /// <summary>
        /// The only argument is the error code; no award details from the response are passed on.
        /// </summary>
        public static event Action<SweepstakesApiRelay.ErrorCode> on_award_entries_finished_event;

        private const string ACTION = "debug/sweepstakes/claim_entry";
        private const string KEY_ACTION = "action";
        private const string KEY_SWEEPSTAKES_GUID = "sweepstakes_guid";
        private const string KEY_ENTRY_AMOUNT = "entry_tickets";

        /// <summary>
        /// Calls are compiled only where DEBUG or UNITY_EDITOR is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void debug_award_entries(string sweepstakes_guid, int entries)
        {
            // Zero or negative counts are rejected before any network check, with InvalidData.
            if (entries <= 0)
            {
                on_award_entries_finished(SweepstakesApiRelay.ErrorCode.InvalidData);
                return;
            }

            if (!NetworkStateManager.isConnected)
            {
                on_award_entries_finished(SweepstakesApiRelay.ErrorCode.ServerError);
                return;
            }

            if (!Singleton<AccountsManager>.Instance.IsLoggedIn)
            {
                on_award_entries_finished(SweepstakesApiRelay.ErrorCode.InvalidUser);
                return;
            }

            // The id is checked after connection and login, so an offline call with an empty id
            // reports ServerError.
            if (string.IsNullOrEmpty(sweepstakes_guid))
            {
                on_award_entries_finished(SweepstakesApiRelay.ErrorCode.MissingData);
                return;
            }

            Dictionary<string, object> dict = new Dictionary<string, object>
            {
                { KEY_ACTION, ACTION },
                { KEY_SWEEPSTAKES_GUID, sweepstakes_guid },
                { KEY_ENTRY_AMOUNT, entries }
            };

            SweepstakesApiRelay.add_required_data_fields(dict);
            SweepstakesManager.add_game_data_fields(dict);

            SweepstakesApiRelay relay = new SweepstakesApiRelay(dict, true, false);
            relay.on_call_finished_event += on_call_finished;
            relay.send();
        }


        /// <summary>
        /// A null relay gives UnknownError; otherwise the relay's error code is passed on
        /// unchanged.
        /// </summary>
        private static void on_call_finished(object obj)
        {
            SweepstakesApiRelay relay = obj as SweepstakesApiRelay;
            if (relay == null)
            {
                on_award_entries_finished(SweepstakesApiRelay.ErrorCode.UnknownError);
                return;
            }

            if (relay.ResponseErrorCode != SweepstakesApiRelay.ErrorCode.None)
            {
                // Request finished with an error
                on_award_entries_finished(relay.ResponseErrorCode);
                return;
            }

            on_award_entries_finished(SweepstakesApiRelay.ErrorCode.None);
        }

        /// <summary>
        /// The refresh call comes before listeners are told; whether it has finished by then
        /// depends on get_active_sweepstakes.
        /// </summary>
        private static void on_award_entries_finished(SweepstakesApiRelay.ErrorCode error_code)
        {
            if(error_code == SweepstakesApiRelay.ErrorCode.None)
            {
                Singleton<SweepstakesManager>.Instance.get_active_sweepstakes();
            }
            if(on_award_entries_finished_event != null)
            {
                on_award_entries_finished_event(error_code);
            }
        }

    }
}
