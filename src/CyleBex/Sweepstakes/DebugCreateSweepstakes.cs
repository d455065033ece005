/*
 * Asks the server, in debug builds only, to create a sweepstakes from the given type, dates and
 * claim settings. debug_create_sweepstake checks the connection, login and type, clamps some
 * values to at least 1, formats the dates, and sends everything through SweepstakesApiRelay with
 * the shared relay and game fields. on_call_finished reduces the relay state to one error code. On
 * None, on_create_sweepstake_finished calls SweepstakesManager.get_active_sweepstakes before
 * raising the event; errors only raise the event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyleBex.Sweepstakes
{
    public class DebugCreateSweepstakes
    {
        /// <summary>
        /// Raised once for each call, with None on success or the failing code.
        /// </summary>
        public static event Action<SweepstakesApiRelay.ErrorCode> on_create_sweepstake_finished_event;

        private const string ACTION = "debug/sweepstakes/create_sweepstakes";
        private const string KEY_ACTION = "action";
        private const string KEY_START_DATE = "start_date";
        private const string KEY_END_DATE = "end_date";
        private const string KEY_TYPE = "type";
        private const string KEY_RESULT_EXPIRE_TIME = "results_expire_in_seconds";
        private const string KEY_REQUIRED_ENTRIES = "required_entries";
        private const string KEY_ENTRY_REWARD = "entry_reward";
        private const string KEY_MAXIMUM_ENTRIES = "maximum_entries";
        private const string KEY_VIDEO_MULTIPLIER = "video_multiplier";
        private const string KEY_SECONDS_BETWEEN_CLAIMS = "seconds_between";

        /// <summary>
        /// Calls are compiled only where DEBUG or UNITY_EDITOR is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void debug_create_sweepstake(string type,
            DateTime start_date, DateTime end_date,
            int num_entries_awarded_per_claim,
            int entry_video_multiplier_value,
            int required_entries_for_auto_claim,
            int max_entries, int result_expiration_days,
            int seconds_between_claims)
        {
            if (!NetworkStateManager.isConnected)
            {
                on_create_sweepstake_finished(SweepstakesApiRelay.ErrorCode.ServerError);
                return;
            }

            if (!Singleton<AccountsManager>.Instance.IsLoggedIn)
            {
                on_create_sweepstake_finished(SweepstakesApiRelay.ErrorCode.InvalidUser);
                return;
            }

            // Only the type is checked for presence; the dates are not compared to each other.
            if (string.IsNullOrEmpty(type))
                {
                on_create_sweepstake_finished(SweepstakesApiRelay.ErrorCode.MissingData);
                return;
            }

            // Values below 1 are raised to 1, so 0 and -5 are both sent as 1 second.
            if (seconds_between_claims < 1)
            {
                seconds_between_claims = 1;
            }

            Dictionary<string, object> dict = new Dictionary<string, object>();

            dict[KEY_ACTION] = ACTION;

            dict[KEY_TYPE] = type;
            // Both dates are formatted as they are, with a 24-hour clock and no time zone or
            // offset in the text.
            dict[KEY_START_DATE] = start_date.ToString("yyyy-MM-dd HH:mm:ss");
            dict[KEY_END_DATE] = end_date.ToString("yyyy-MM-dd HH:mm:ss");

            // Zero or negative values are treated as 1 day, so both 0 and -3 become 1 day.
            // The day count is sent in seconds.
            dict[KEY_RESULT_EXPIRE_TIME] = (int)TimeSpan.FromDays(result_expiration_days <= 0 ? 1 : result_expiration_days).TotalSeconds;
            // These three values are sent unchanged, so zero or negative numbers reach the server.
            dict[KEY_REQUIRED_ENTRIES] = required_entries_for_auto_claim;
            dict[KEY_ENTRY_REWARD] = num_entries_awarded_per_claim;
            dict[KEY_MAXIMUM_ENTRIES] = max_entries;
            // A multiplier of 0 or less is sent as 1, so 3 stays 3 while 0 and -2 become 1.
            dict[KEY_VIDEO_MULTIPLIER] = entry_video_multiplier_value <= 0 ? 1 : entry_video_multiplier_value;
            dict[KEY_SECONDS_BETWEEN_CLAIMS] = seconds_between_claims;

            SweepstakesApiRelay.add_required_data_fields(dict);
            SweepstakesManager.add_game_data_fields(dict);

            SweepstakesApiRelay relay = new SweepstakesApiRelay(dict, true, false);
            relay.on_call_finished_event += on_call_finished;
            relay.send();
        }


        private static void on_call_finished(object obj)
        {
            SweepstakesApiRelay relay = obj as SweepstakesApiRelay;
            if (relay == null)
            {
                on_create_sweepstake_finished(SweepstakesApiRelay.ErrorCode.UnknownError);
                return;
            }

            if (relay.ResponseErrorCode != SweepstakesApiRelay.ErrorCode.None)
            {
                // Request finished with an error
                on_create_sweepstake_finished(relay.ResponseErrorCode);
                return;
            }

            on_create_sweepstake_finished(SweepstakesApiRelay.ErrorCode.None);
        }

        /// <summary>
        /// Active sweepstakes are fetched again only on success, before the event is raised.
        /// </summary>
        private static void on_create_sweepstake_finished(SweepstakesApiRelay.ErrorCode error_code)
        {
            if (error_code == SweepstakesApiRelay.ErrorCode.None)
            {
                Singleton<SweepstakesManager>.Instance.get_active_sweepstakes();
            }

            if (on_create_sweepstake_finished_event != null)
            {
                on_create_sweepstake_finished_event(error_code);
            }
        }
    }
}
