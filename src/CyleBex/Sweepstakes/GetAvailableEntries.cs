/*
 * Fetches the player's available sweepstakes entries and delivers them grouped by sweepstakes guid
 * through a static event. get_available_entries checks connectivity and login, sends a request
 * holding the action and the shared fields, and routes the relay's completion to on_call_finished.
 * That handler requires an "entries" key, converts its list, and passes it to parse_entry_info,
 * which validates each entry, groups the entries by sweepstakes guid and sorts each group by end
 * date. Failures raise the event with a null dictionary; unlike the active-sweepstakes call,
 * success also logs a metric, recording Error as None.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace CyleBex.Sweepstakes
{
    public static class GetAvailableEntries
    {
        const string ACTION = "sweepstakes/get_available_entries"; 

        const string KEY_ACTION = "action";

        const string KEY_ENTRIES = "entries";
        const string KEY_SWEEPSTAKE_GUID = "sweepstakes_guid";
        const string KEY_ENTRY_GUID = "entry_guid";
        const string KEY_ENTRY_TYPE = "entry_type";
        const string KEY_VIDEO_MULTIPLY = "video_multiply";
        const string KEY_START_DATE = "start_date";
        const string KEY_END_DATE = "end_date";
        const string KEY_ENTRY_AWARD = "entry_tickets";

        /// <summary>
        /// The dictionary maps sweepstakes guid to that sweepstake's entries; it is null whenever
        /// the error code is not None.
        /// </summary>
        public static event Action<Dictionary<string, List<EntryInfo>>, SweepstakesApiRelay.ErrorCode> on_get_available_entries_finished;

        public static void get_available_entries()
        {
            // Offline is reported as ServerError synchronously, without sending anything.
            if (!NetworkStateManager.isConnected)
            {
                on_get_available_entries_result(SweepstakesApiRelay.ErrorCode.ServerError);
                return;
            }

            if (!AccountsManager.Instance.IsLoggedIn)
            {
                // Cannot send a request because the player is not logged in
                on_get_available_entries_result(SweepstakesApiRelay.ErrorCode.InvalidUser);
                return;
            }

            Dictionary<string, object> request_dict = new Dictionary<string, object>();
            request_dict[KEY_ACTION] = ACTION;

            // No location is sent with this request; only the action and the shared fields are.
            SweepstakesApiRelay.add_required_data_fields(request_dict);
            SweepstakesManager.add_game_data_fields(request_dict);

            SweepstakesApiRelay relay = new SweepstakesApiRelay(request_dict, true, false);
            relay.on_call_finished_event += on_call_finished;
            relay.send();
        }

        private static void on_call_finished(object obj)
        {
            SweepstakesApiRelay relay = obj as SweepstakesApiRelay;

            if (relay == null)
            {
                on_get_available_entries_result(SweepstakesApiRelay.ErrorCode.UnknownError);
                return;
            }

            if (relay.ResponseErrorCode != SweepstakesApiRelay.ErrorCode.None)
            {
                on_get_available_entries_result(relay.ResponseErrorCode);
                return;
            }

            object to;
            // Only a missing key is an error; a present key whose value is not a list yields an
            // empty, successful result.
            if (!relay.ResponseData.TryGetValue(KEY_ENTRIES, out to))
            {
                on_get_available_entries_result(SweepstakesApiRelay.ErrorCode.MissingData);
                return;
            }

            // Response should contain a list of entry infos
            List<object> entry_list;
            // Starting from an empty list means a null or empty entry list still reaches
            // parse_entry_info as valid input.
            List<Dictionary<string, object>> entries_response = new List<Dictionary<string, object>>();

            entry_list = to as List<object>;

            if (!CollectionExtensions.is_null_or_empty(entry_list))
            {
                // Non-dictionary elements become null and are skipped by parse_entry_info.
                entries_response = entry_list.Select(x => x as Dictionary<string, object>).ToList();
            }
            // `entries_response` could possibly be empty

            Dictionary<string, List<EntryInfo>> avail_entries = parse_entry_info(entries_response);

            if (on_get_available_entries_finished != null)
            {
                on_get_available_entries_finished(avail_entries, SweepstakesApiRelay.ErrorCode.None);
            }

            // Success is logged under the same event name as failures, with Error set to "None".
            var attr = new Dictionary<string,string>()
            {
                {"Error", SweepstakesApiRelay.ErrorCode.None.ToString()},
            };

            Metrics.track_event_normal(new MetricEventData("GetAvailableEntries", "CyleBex", "Sweepstakes", attr));
        }

        /// <summary>
        /// Subscribers get a null dictionary, then the error code's enum name is logged as a
        /// metric.
        /// </summary>
        private static void on_get_available_entries_result(SweepstakesApiRelay.ErrorCode error_code)
        {
            if (on_get_available_entries_finished != null)
            {
                on_get_available_entries_finished(null, error_code);
            }
            
            var attr = new Dictionary<string,string>()
            {
                {"Error", error_code.ToString()},
            };

            Metrics.track_event_normal(new MetricEventData("GetAvailableEntries", "CyleBex", "Sweepstakes", attr));

        }

        /// <summary>
        /// Public, so any list of entry dictionaries can be parsed. An entry is dropped if it lacks
        /// a non-empty sweepstakes guid, entry guid or entry type, a non-zero entry_tickets, or a
        /// start or end date in the exact format.
        /// </summary>
        public static Dictionary<string, List<EntryInfo>> parse_entry_info(List<Dictionary<string, object>> entries)
        {
            Dictionary<string, List<EntryInfo>> hashed_entries = new Dictionary<string, List<EntryInfo>>();

            if (CollectionExtensions.is_null_or_empty(entries))
                return hashed_entries.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

            for (int i = 0; i < entries.Count; ++i)
            {
                Dictionary<string, object> info = entries[i];
                if (info == null)
                    continue;

                object to;
                String sweepstake_guid;
                String entry_guid;
                String entry_type;
                float video_multiply = 1.0f;
                DateTime entry_end_date;
                DateTime entry_start_date;
                int awarded = 0;

                if (!info.TryGetValue(KEY_SWEEPSTAKE_GUID, out to))
                    continue;

                sweepstake_guid = to as string;
                if (string.IsNullOrEmpty(sweepstake_guid))
                    continue;

                if (!info.TryGetValue(KEY_ENTRY_GUID, out to))
                    continue;

                entry_guid = to as string;
                if (string.IsNullOrEmpty(entry_guid))
                    continue;

                if (!info.TryGetValue(KEY_ENTRY_TYPE, out to))
                    continue;

                entry_type = to as string;
                if (string.IsNullOrEmpty(entry_type))
                    continue;

                // If there is no ENTRY_AWARD then skip this.
                if (!info.TryGetValue(KEY_ENTRY_AWARD, out to))
                    continue;

                // Same number handling as for ticket counts: int, double truncated toward zero, or
                // numeric string; other types leave 0, so the entry is skipped.
                if (to is int)
                {
                    awarded = (int)to;
                }
                else if (to is double)
                {
                    awarded = (int)(double)to;
                }
                else if (to is string)
                {
                    int.TryParse(to as string, out awarded);
                }

                if (awarded == 0)
                    continue;

                // A missing key yields 0 rather than the 1.0 default, because to is null here and
                // Convert.ToSingle of null returns 0.
                if (!info.TryGetValue(KEY_VIDEO_MULTIPLY, out to))
                    video_multiply = 0f;

                // A value that is present but cannot be converted, such as "abc", throws and is
                // swallowed, so video_multiply keeps 1.0; an int 2 becomes 2.0f.
                try
                {
                    // Strings are parsed with the invariant culture, so "1.5" reads the same
                    // under any locale.
                    video_multiply = Convert.ToSingle(to, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                }

                if (!info.TryGetValue(KEY_START_DATE, out to))
                    continue;

                if (!DateTime.TryParseExact(to as string, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out entry_start_date))
                    continue;

                if (!info.TryGetValue(KEY_END_DATE, out to))
                    continue;

                if (!DateTime.TryParseExact(to as string, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out entry_end_date))
                    continue;

                // Insert entry into hashed_entries with Key(sweepstake_guid) and Value of {entry_guid, entry_type, entry_end_date, awarded}
                if (!hashed_entries.ContainsKey(sweepstake_guid))
                {
                    // Entries sharing a sweepstakes guid go into one list; entry guids are not
                    // deduplicated.
                    hashed_entries[sweepstake_guid] = new List<EntryInfo>();
                }

                hashed_entries[sweepstake_guid].Add(new EntryInfo(sweepstake_guid, entry_guid, entry_type, video_multiply, entry_start_date, entry_end_date, awarded));
            }

            // Sort each sweepstake by entry's expiration date in ascending order
            foreach (var sweepstakeEntries in hashed_entries.Values)
            {
                // List.Sort is not stable, so entries with equal end dates may come out in a
                // different order than they arrived.
                sweepstakeEntries.Sort((a, b) => a.EndDate.CompareTo(b.EndDate));
            }

            // Copy the hashed dictionary into a new dictionary
            return hashed_entries.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }
    }
}
