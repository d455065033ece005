/*
 * Asks the server, in debug builds only, to disable one sweepstakes by id.
 * debug_disable_sweepstake checks the connection, login and id, adds the shared relay and game
 * fields, and sends the request. on_call_finished reduces the relay state to one error code. On
 * None, on_disable_sweepstake_finished calls SweepstakesManager.get_active_sweepstakes before
 * raising the event; errors only raise the event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyleBex.Sweepstakes
{
    public class DebugDisableSweepstake
    {
        /// <summary>
        /// Raised once for each call, with None on success or the failing code.
        /// </summary>
        public static event Action<SweepstakesApiRelay.ErrorCode> on_disable_sweepstake_finished_event;

        private const string ACTION = "debug/sweepstakes/disable_sweepstakes";
        private const string KEY_ACTION = "action";
        private const string KEY_SWEEPSTAKES_GUID = "sweepstakes_guid";

        /// <summary>
        /// Calls are compiled only where DEBUG or UNITY_EDITOR is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void debug_disable_sweepstake(string sweepstakes_guid)
        {
            if (!NetworkStateManager.isConnected)
            {
                on_disable_sweepstake_finished(SweepstakesApiRelay.ErrorCode.ServerError);
                return;
            }

            if (!Singleton<AccountsManager>.Instance.IsLoggedIn)
            {
                on_disable_sweepstake_finished(SweepstakesApiRelay.ErrorCode.InvalidUser);
                return;
            }

            // The id is checked after connection and login, so an offline call with an empty id
            // reports ServerError, not MissingData.
            if (string.IsNullOrEmpty(sweepstakes_guid))
            {
                on_disable_sweepstake_finished(SweepstakesApiRelay.ErrorCode.MissingData);
                return;
            }

            Dictionary<string, object> dict = new Dictionary<string, object>
            {
                { KEY_ACTION, ACTION },
                { KEY_SWEEPSTAKES_GUID, sweepstakes_guid }
            };

            SweepstakesApiRelay.add_required_data_fields(dict);
            SweepstakesManager.add_game_data_fields(dict);

            SweepstakesApiRelay relay = new SweepstakesApiRelay(dict, true, false);
            relay.on_call_finished_event += on_call_finished;
            relay.send();
        }


        /// <summary>
        /// A null relay gives UnknownError; otherwise the relay's error code is forwarded
        /// unchanged.
        /// </summary>
        private static void on_call_finished(object obj)
        {
            SweepstakesApiRelay relay = obj as SweepstakesApiRelay;
            if (relay == null)
            {
                on_disable_sweepstake_finished(SweepstakesApiRelay.ErrorCode.UnknownError);
                return;
            }

            if (relay.ResponseErrorCode != SweepstakesApiRelay.ErrorCode.None)
            {
                // Request finished with an error
                on_disable_sweepstake_finished(relay.ResponseErrorCode);
                return;
            }


            on_disable_sweepstake_finished(SweepstakesApiRelay.ErrorCode.None);
        }

        /// <summary>
        /// Active sweepstakes are fetched again only on success, before listeners are told.
        /// </summary>
        private static void on_disable_sweepstake_finished(SweepstakesApiRelay.ErrorCode error_code)
        {
            if (error_code == SweepstakesApiRelay.ErrorCode.None)
            {
                Singleton<SweepstakesManager>.Instance.get_active_sweepstakes();
            }

            if (on_disable_sweepstake_finished_event != null)
            {
                on_disable_sweepstake_finished_event(error_code);
            }
        }
    }
}
