/*
 * Fetches the player's per-sweepstake entry totals and auto-entry progress from the server and
 * hands them to listeners as a list of SweepstakeUserInfo. get_user_info checks connectivity and
 * login and sends the request. on_call_finished takes the user_info array out of the reply, and
 * parse_user_info_result converts each element, dropping any that lack the fields it needs. There
 * is no pending state, so overlapping calls each send a request and each raise
 * on_get_user_info_finished. Each outcome also logs a GetUserInfo metric with the error code name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CyleBex.Sweepstakes
{
    public static class GetUserInfo
    {
        // ====================================================================================================================
        // variables
        private const string ACTION = "sweepstakes/get_user_info";
        private const string KEY_ACTION = "action";

        private const string KEY_USER_INFO = "user_info";
        private const string KEY_SWEEPSTAKE_GUID = "sweepstakes_guid";

        private const string KEY_TOTAL_ENTRIES = "total_tickets";

        private const string KEY_AUTO_ENTER_PROGRESS = "auto_enter_progress";
        private const string KEY_EARNED_ENTRIES = "earned_tickets";
        private const string KEY_ENTRIES_QUOTA = "total_tickets_needed";

        /// <summary>
        /// On success the list is never null but may be empty. On any failure it is null, so
        /// listeners must check the error code first.
        /// </summary>
        public static event Action<List<SweepstakeUserInfo>, SweepstakesApiRelay.ErrorCode> on_get_user_info_finished;
        // ====================================================================================================================
        // com
        public static void get_user_info()
        {
            if (!NetworkStateManager.isConnected)
            {
                on_get_user_info_result(SweepstakesApiRelay.ErrorCode.ServerError);
                return;
            }
            else if (!AccountsManager.Instance.IsLoggedIn)
            {
                on_get_user_info_result(SweepstakesApiRelay.ErrorCode.InvalidUser);
                return;
            }
            Dictionary<string, object> ret = new Dictionary<string, object>();
            ret[KEY_ACTION] = ACTION;
            {
                SweepstakesApiRelay.add_required_data_fields(ret);
                SweepstakesManager.add_game_data_fields(ret);
            }

            SweepstakesApiRelay relay = new SweepstakesApiRelay(ret, true, false);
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
                on_get_user_info_result(SweepstakesApiRelay.ErrorCode.UnknownError);
                return;
            }

            if (relay.ResponseErrorCode != SweepstakesApiRelay.ErrorCode.None)
            {
                on_get_user_info_result(relay.ResponseErrorCode);
                return;
            }

            object ret = null;
            relay.ResponseData.TryGetValue(KEY_USER_INFO, out ret);
            
            // Starts empty so that a missing, mistyped or empty user_info still ends as a success
            // with an empty list rather than an error.
            List<Dictionary<string, object>> entry_history_list_container = new List<Dictionary<string, object>>();
            List<object> temp_obj_lst = ret as List<object>;
            if (temp_obj_lst != null 
                && !temp_obj_lst.is_null_or_empty())
            {
                // Elements that are not dictionaries become null here, and the parser skips them.
                entry_history_list_container = temp_obj_lst.Select(x => x as Dictionary<string, object>).ToList();
            }

            parse_user_info_result(entry_history_list_container);
        }
        // ====================================================================================================================
        // logic
        private static void parse_user_info_result(List<Dictionary<string, object>> data)
        {
            // Builds one SweepstakeUserInfo per usable element, in reply order. Parsing never
            // fails the call; it only leaves out bad elements or fields.
            List<SweepstakeUserInfo> ret = new List<SweepstakeUserInfo>();

            for (int i = 0; i < data.Count; ++i)
            {
                Dictionary<string, object> curr_user_info = data[i];
                if (curr_user_info == null) { continue; }

                object temp_obj = null;
                string sweepstake_guid = null;
                int total_entries = 0;
                List<AutoEntryInfo> auto_entry_info_list = new List<AutoEntryInfo>();

                curr_user_info.TryGetValue(KEY_SWEEPSTAKE_GUID, out temp_obj);
                sweepstake_guid = temp_obj as string;
                // An element without a sweepstakes_guid is dropped entirely, including its
                // auto-entry progress.
                if (string.IsNullOrEmpty(sweepstake_guid))
                {
                    continue;
                }

                // Numbers may arrive as int, double or string. A double is truncated (12.9 gives
                // 12), and a string that does not parse gives 0 through int.TryParse. A missing
                // key or any other type, such as long, leaves 0.
                if (curr_user_info.TryGetValue(KEY_TOTAL_ENTRIES, out temp_obj))
                {
                    if (temp_obj is int) { total_entries = (int)temp_obj; }
                    else if (temp_obj is double) { total_entries = (int)(double)temp_obj; }
                    else if (temp_obj is string) { int.TryParse(temp_obj as string, out total_entries); }
                }

                // When the key is missing, TryGetValue sets temp_obj to null, so the cast below
                // yields null and no auto-entry data is read.
                curr_user_info.TryGetValue(KEY_AUTO_ENTER_PROGRESS, out temp_obj);
                List<object> auto_entry_data_container = temp_obj as List<object>;
                List<Dictionary<string, object>> auto_entry_list = null;

                if (!auto_entry_data_container.is_null_or_empty())
                {
                    auto_entry_list = auto_entry_data_container.Select(x => x as Dictionary<string, object>).ToList();
                }

                if (!auto_entry_list.is_null_or_empty())
                {
                    for (int j = 0; j < auto_entry_list.Count; ++j)
                    {
                        // A null element from the cast above is skipped here.
                        Dictionary<string, object> curr_auto_entry = auto_entry_list[j];
                        if (curr_auto_entry == null) { continue; }

                        string auto_sweepstake_guid = null;
                        int quota_needed = 0;
                        // Starts at -1 as a sentinel. A value of a type other than int, double or
                        // string leaves -1 and the entry is skipped, while an unparsable string
                        // becomes 0 and is kept.
                        int earned = -1;

                        curr_auto_entry.TryGetValue(KEY_SWEEPSTAKE_GUID, out temp_obj);
                        auto_sweepstake_guid = temp_obj as string;
                        if (string.IsNullOrEmpty(auto_sweepstake_guid))
                        {
                            continue;
                        }

                        // An auto-entry without a total_tickets_needed key is skipped.
                        if (!curr_auto_entry.TryGetValue(KEY_ENTRIES_QUOTA, out temp_obj))
                        {
                            continue;
                        }
                        if (temp_obj is int) { quota_needed = (int)temp_obj; }
                        else if (temp_obj is double) { quota_needed = (int)(double)temp_obj; }
                        else if (temp_obj is string) { int.TryParse(temp_obj as string, out quota_needed); }
                        // A quota of 0 is skipped, whether it was sent as 0, failed to parse or
                        // had another type; negative quotas pass.
                        if (quota_needed == 0)
                        {
                            continue;
                        }

                        if (!curr_auto_entry.TryGetValue(KEY_EARNED_ENTRIES, out temp_obj))
                        {
                            continue;
                        }
                        if (temp_obj is int) { earned = (int)temp_obj; }
                        else if (temp_obj is double) { earned = (int)(double)temp_obj; }
                        else if (temp_obj is string) { int.TryParse(temp_obj as string, out earned); }
                        if (earned == -1)
                        {
                            continue;
                        }

                        // Reached only with a non-empty guid, a nonzero quota and an earned count
                        // other than -1. For example, quota 10.0 and earned "3" give an entry with
                        // quota 10 and earned 3.
                        auto_entry_info_list.Add(new AutoEntryInfo(auto_sweepstake_guid, quota_needed, int.MaxValue, earned));
                    }
                }

                // SweepstakeUserInfo is a struct assigned field by field, so C# definite
                // assignment requires every field to be set here before the Add. A new field in
                // the struct must be assigned in this block too.
                SweepstakeUserInfo user_info;
                {
                    user_info.SweepstakeGUID = sweepstake_guid;
                    user_info.CurrentEntryCount = total_entries;
                    user_info.AutoEntryInfo = auto_entry_info_list;
                }
                ret.Add(user_info);
            }

            // Success is raised only after every element has been parsed, and the whole list is
            // delivered at once.
            if (on_get_user_info_finished != null)
            {
                on_get_user_info_finished(ret, SweepstakesApiRelay.ErrorCode.None);
            }

            MetricEventData event_data = new MetricEventData("GetUserInfo", "CyleBex", "Sweepstakes", new Dictionary<string, string>()
            {
                { "Error", SweepstakesApiRelay.ErrorCode.None.ToString() },
            });
            Metrics.track_event_normal(event_data);
        }

        /// <summary>
        /// Shared failure exit: passes a null list with the code and logs the metric; there is no
        /// state to reset.
        /// </summary>
        private static void on_get_user_info_result(SweepstakesApiRelay.ErrorCode error_code)
        {
            if (on_get_user_info_finished != null)
            {
                on_get_user_info_finished(null, error_code);
            }

            MetricEventData event_data = new MetricEventData("GetUserInfo", "CyleBex", "Sweepstakes", new Dictionary<string, string>()
            {
                { "Error", error_code.ToString() },
            });
            Metrics.track_event_normal(event_data);
        }
        // ====================================================================================================================
    }
}
