/*
 * Asks the server, in debug builds only, to change the user's total sweepstakes winnings.
 * debug_modify_user_total_winnings checks the connection and login, then sends the amount with
 * only the shared relay fields and no SweepstakesManager game fields. on_call_finished reduces the
 * relay state to one error code, which on_modify_user_total_winnings_finished passes to the event.
 * No sweepstakes data is refreshed afterward.
 */
using System;
using System.Collections.Generic;

namespace CyleBex.Sweepstakes
{
    public class DebugModifyUserTotalWinnings
    {
        /// <summary>
        /// Raised once for each call, with None on success or the failing code.
        /// </summary>
        public static event Action<SweepstakesApiRelay.ErrorCode> on_modify_user_total_winnings_finished_event;

        private const string ACTION = "debug/sweepstakes/modify_sweepstakes_winnings";
        private const string KEY_ACTION = "action";
        private const string KEY_MODIFY_AMOUNT = "winning_amount";

        /// <summary>
        /// Calls are compiled only where DEBUG or UNITY_EDITOR is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void debug_modify_user_total_winnings(int? modify_amount)
        {
            if (!NetworkStateManager.isConnected)
            {
                on_modify_user_total_winnings_finished(SweepstakesApiRelay.ErrorCode.ServerError);
                return;
            }

            if (!Singleton<AccountsManager>.Instance.IsLoggedIn)
            {
                on_modify_user_total_winnings_finished(SweepstakesApiRelay.ErrorCode.InvalidUser);
                return;
            }

            Dictionary<string, object> dict = new Dictionary<string, object>();

            dict[KEY_ACTION] = ACTION;
            // A null amount is not checked; it is stored in the dictionary as a null value, not
            // left out the way DebugCalculateResults leaves out its winner tier.
            dict[KEY_MODIFY_AMOUNT] = modify_amount;

            SweepstakesApiRelay.add_required_data_fields(dict);

            SweepstakesApiRelay relay = new SweepstakesApiRelay(dict, true, false);
            relay.on_call_finished_event += on_call_finished;
            relay.send();
        }


        /// <summary>
        /// A null relay gives UnknownError; otherwise the relay's error code is forwarded.
        /// </summary>
        private static void on_call_finished(object obj)
        {
            SweepstakesApiRelay relay = obj as SweepstakesApiRelay;
            if (relay == null)
            {
                on_modify_user_total_winnings_finished(SweepstakesApiRelay.ErrorCode.UnknownError);
                return;
            }

            if (relay.ResponseErrorCode != SweepstakesApiRelay.ErrorCode.None)
            {
                // Request finished with an error
                on_modify_user_total_winnings_finished(relay.ResponseErrorCode);
                return;
            }

            on_modify_user_total_winnings_finished(SweepstakesApiRelay.ErrorCode.None);
        }

        private static void on_modify_user_total_winnings_finished(SweepstakesApiRelay.ErrorCode error_code)
        {
            if (on_modify_user_total_winnings_finished_event != null)
            {
                on_modify_user_total_winnings_finished_event(error_code);
            }
        }

    }
}
