/*
 * Asks the server, in debug builds only, to add fake users to a sweepstakes and reports the
 * participant count it returns. debug_add_fake_users checks the id, the count, the connection and
 * login, then sends the action with the sweepstakes id and user count through SweepstakesApiRelay.
 * on_call_finished reads number_of_participants from the response. Every outcome goes through
 * on_add_fake_users_finished, which raises the static event, using -1 as the count on errors. This
 * request adds no SweepstakesManager game fields and does not refresh active sweepstakes.
 */
using System;
using System.Collections.Generic;

namespace CyleBex.Sweepstakes
{
    public class DebugAddFakeUsers
    {
        /// <summary>
        /// Arguments are the participant count (-1 on every error) and the error code.
        /// </summary>
        public static event Action<int, SweepstakesApiRelay.ErrorCode> on_add_fake_users_finished_event;

        private const string ACTION = "debug/sweepstakes/add_fake_users";
        private const string KEY_ACTION = "action";
        private const string KEY_SWEEPSTAKES_GUID = "sweepstakes_guid";
        private const string KEY_NUM_USERS = "number_of_users";
        private const string KEY_NUM_PARTICIPANTS = "number_of_participants";

        /// <summary>
        /// Because of these Conditional attributes, calls are compiled only where DEBUG or
        /// UNITY_EDITOR is defined; elsewhere the call disappears and no event fires.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void debug_add_fake_users(string sweepstake_guid, int num_users)
        {
            if (string.IsNullOrEmpty(sweepstake_guid))
            {
                on_add_fake_users_finished(-1, SweepstakesApiRelay.ErrorCode.MissingData);
                return;
            }

            // Zero is accepted and sent; only negative counts are rejected, with InvalidPostData.
            if (num_users < 0)
            {
                on_add_fake_users_finished(-1, SweepstakesApiRelay.ErrorCode.InvalidPostData);
                return;
            }

            if (!NetworkStateManager.isConnected)
            {
                on_add_fake_users_finished(-1, SweepstakesApiRelay.ErrorCode.ServerError);
                return;
            }

            if (!Singleton<AccountsManager>.Instance.IsLoggedIn)
            {
                on_add_fake_users_finished(-1, SweepstakesApiRelay.ErrorCode.InvalidUser);
                return;
            }

            Dictionary<string, object> dict = new Dictionary<string, object>
            {
                { KEY_ACTION, ACTION },
                { KEY_SWEEPSTAKES_GUID, sweepstake_guid },
                { KEY_NUM_USERS, num_users }
            };

            SweepstakesApiRelay.add_required_data_fields(dict);

            SweepstakesApiRelay relay = new SweepstakesApiRelay(dict, true, false);
            relay.on_call_finished_event += on_call_finished;
            relay.send();
        }


        private static void on_call_finished(object obj)
        {
            SweepstakesApiRelay relay = obj as SweepstakesApiRelay;
            if (relay == null)
            {
                on_add_fake_users_finished(-1, SweepstakesApiRelay.ErrorCode.UnknownError);
                return;
            }

            if (relay.ResponseErrorCode != SweepstakesApiRelay.ErrorCode.None)
            {
                // Request finished with an error
                on_add_fake_users_finished(-1, relay.ResponseErrorCode);
                return;
            }

            object num_participants_obj;
            // -1 remains when the field is missing or has a type not handled below, such as long.
            int num_participants = -1;

            relay.ResponseData.TryGetValue(KEY_NUM_PARTICIPANTS, out num_participants_obj);

            if (num_participants_obj is int)
            {
                num_participants = (int)num_participants_obj;
            }
            else if (num_participants_obj is double)
            {
                // The cast truncates toward zero, so 12.9 gives 12.
                num_participants = (int)(double)num_participants_obj;
            }
            else if (num_participants_obj is string)
            {
                // int.TryParse sets the value to 0 when it fails, so a string like "abc" reports
                // 0, not -1.
                int.TryParse(num_participants_obj as string, out num_participants);
            }

            // Reports None even when the count could not be read, so listeners must check the
            // count as well as the code.
            on_add_fake_users_finished(num_participants, SweepstakesApiRelay.ErrorCode.None);
        }

        private static void on_add_fake_users_finished(int num_participants, SweepstakesApiRelay.ErrorCode error_code)
        {
            if(on_add_fake_users_finished_event != null)
            {
                on_add_fake_users_finished_event(num_participants, error_code);
            }
        }
    }
}
