/*
 * Asks the server, in debug builds only, to simulate a yearly rollover at a given date, or to
 * reset it. debug_reset_yearly_rollover passes DateTime.MaxValue, which
 * debug_simulate_yearly_rollover turns into a null start_date. The request is sent with only the
 * shared relay fields after the connection and login checks. on_call_finished reduces the relay
 * state to one error code, which on_simulate_yearly_rollover_finished passes to the event.
 */
using System;
using System.Collections.Generic;

namespace CyleBex.Sweepstakes
{
    public class DebugSimulateYearlyRollover
    {
        /// <summary>
        /// Raised once for each call, with None on success or the failing code.
        /// </summary>
        public static event Action<SweepstakesApiRelay.ErrorCode> on_simulate_yearly_rollover_finished_event;

        private const string ACTION = "debug/sweepstakes/simulate_yearly_rollover";
        private const string KEY_ACTION = "action";
        /// <summary>
        /// The rollover date is sent under the key "start_date".
        /// </summary>
        private const string KEY_ROLLOVER_DATE = "start_date";

        /// <summary>
        /// Calls are compiled only where DEBUG or UNITY_EDITOR is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void debug_reset_yearly_rollover()
        {
            // DateTime.MaxValue is the marker for sending no date, so passing it to
            // debug_simulate_yearly_rollover directly has the same effect.
            debug_simulate_yearly_rollover(DateTime.MaxValue);
        }

        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void debug_simulate_yearly_rollover(DateTime rollover_date)
        {
            if (!NetworkStateManager.isConnected)
            {
                on_simulate_yearly_rollover_finished(SweepstakesApiRelay.ErrorCode.ServerError);
                return;
            }

            if (!Singleton<AccountsManager>.Instance.IsLoggedIn)
            {
                on_simulate_yearly_rollover_finished(SweepstakesApiRelay.ErrorCode.InvalidUser);
                return;
            }

            Dictionary<string, object> dict = new Dictionary<string, object>();

            dict[KEY_ACTION] = ACTION;
            // Any other date is sent as 24-hour text with no time zone; MaxValue sends null for
            // the key instead of leaving it out.
            dict[KEY_ROLLOVER_DATE] = rollover_date != DateTime.MaxValue ? rollover_date.ToString("yyyy-MM-dd HH:mm:ss") : null;

            SweepstakesApiRelay.add_required_data_fields(dict);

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
                on_simulate_yearly_rollover_finished(SweepstakesApiRelay.ErrorCode.UnknownError);
                return;
            }

            if (relay.ResponseErrorCode != SweepstakesApiRelay.ErrorCode.None)
            {
                // Request finished with an error
                on_simulate_yearly_rollover_finished(relay.ResponseErrorCode);
                return;
            }

            on_simulate_yearly_rollover_finished(SweepstakesApiRelay.ErrorCode.None);
        }

        private static void on_simulate_yearly_rollover_finished(SweepstakesApiRelay.ErrorCode error_code)
        {
            if (on_simulate_yearly_rollover_finished_event != null)
            {
                on_simulate_yearly_rollover_finished_event(error_code);
            }
        }
    }
}
