/*
 * Asks the server for the currently active sweepstakes and reports the outcome through a static
 * event. get_active_sweepstakes checks connectivity and login, builds a request dictionary
 * (action, an empty user location, shared fields) and sends it through a SweepstakesApiRelay whose
 * completion is routed to on_call_finished. That handler checks the relay's error code and the
 * "enabled" flag, then turns the "active" list into SweepstakeDetailInfo objects with nested
 * AutoEntryInfo lists. Failures go through on_get_active_sweepstakes_result, which raises the
 * event with a null list and logs a metric; success raises it with a non-null, possibly empty list
 * and logs nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace CyleBex.Sweepstakes
{
    public static class GetActiveSweepstakes
    {
        const string ACTION = "sweepstakes/get_active_sweepstakes"; 

        const string KEY_ACTION = "action";

        const string KEY_USER_LOCATION = "user_location";
        const string KEY_LATITUDE = "lat";
        const string KEY_LONGITUDE = "long";

        const string KEY_ENABLED = "enabled";
        const string KEY_ACTIVE = "active";

        const string KEY_SWEEPSTAKE_GUID = "sweepstakes_guid";
        const string KEY_SWEEPSTAKE_TYPE = "type";
        const string KEY_SWEEPSTAKE_START_DATE = "starts";
        const string KEY_SWEEPSTAKE_END_DATE = "ends";
        const string KEY_AUTO_ENTER = "auto_enter";
        const string KEY_AUTO_ENTER_TICKETS_REQUIRED = "num_tickets";
        const string KEY_AUTO_ENTER_TICKETS_AWARDED = "award_tickets";

        /// <summary>
        /// Raised once per request outcome: the list is null whenever the error code is not None,
        /// so subscribers must check the code before using it.
        /// </summary>
        public static event Action<List<SweepstakeDetailInfo>, SweepstakesApiRelay.ErrorCode> on_get_active_sweepstakes_finished;

        public static void get_active_sweepstakes()
        {
            // Being offline is reported as ServerError, and the event fires synchronously inside
            // this call without any request being sent.
            if (!NetworkStateManager.isConnected)
            {
                on_get_active_sweepstakes_result(SweepstakesApiRelay.ErrorCode.ServerError);
                return;
            }

            if (!AccountsManager.Instance.IsLoggedIn)
            {
                // Cannot send a request because the player is not logged in
                on_get_active_sweepstakes_result(SweepstakesApiRelay.ErrorCode.InvalidUser);
                return;
            }

            Dictionary<string, object> request_dict = new Dictionary<string, object>();
            request_dict[KEY_ACTION] = ACTION;

            // Latitude and longitude are always sent as empty strings.
            Dictionary<string, string> user_location = new Dictionary<string, string>()
            {
                {KEY_LATITUDE, string.Empty},
                {KEY_LONGITUDE, string.Empty}
            };

            request_dict[KEY_USER_LOCATION] = user_location;

            // Shared fields are added to the same dictionary before it is handed to the relay.
            SweepstakesApiRelay.add_required_data_fields(request_dict);
            SweepstakesManager.add_game_data_fields(request_dict);

            SweepstakesApiRelay relay = new SweepstakesApiRelay(request_dict, true, false);
            // The handler is attached before send() so it is in place whenever the relay finishes.
            relay.on_call_finished_event += on_call_finished;
            relay.send();
        }

        private static void on_call_finished(object obj)
        {
            // The relay passes itself as the callback argument; anything that is not a relay is
            // reported as UnknownError.
            SweepstakesApiRelay relay = obj as SweepstakesApiRelay;

            if (relay == null)
            {
                on_get_active_sweepstakes_result(SweepstakesApiRelay.ErrorCode.UnknownError);
                return;
            }

            if (relay.ResponseErrorCode != SweepstakesApiRelay.ErrorCode.None)
            {
                on_get_active_sweepstakes_result(relay.ResponseErrorCode);
                return;
            }

            List<SweepstakeDetailInfo> sweep_infos;

            object to;
            // Only an explicit boolean false disables the feature; a missing key leaves to null,
            // and a missing or non-bool value falls through to parsing.
            relay.ResponseData.TryGetValue(KEY_ENABLED, out to);
            if (to is bool && !(bool)to)
            {
                on_get_active_sweepstakes_result(SweepstakesApiRelay.ErrorCode.SystemDisabled);
                return;
            }

            // A missing "active" key leaves to null, which the checks below turn into an empty
            // result rather than an error.
            relay.ResponseData.TryGetValue(KEY_ACTIVE, out to);

            List<object> active_list = to as List<object>;
            List<Dictionary<string, object>> sweepstakes_response = null;

            if (!CollectionExtensions.is_null_or_empty(active_list))
            {
                // Elements that are not dictionaries become null here and are skipped later by
                // parse_sweepstakes.
                sweepstakes_response = active_list.Select(x => x as Dictionary<string, object>).ToList();
            }

            // Falling back to an empty list keeps the success event's list non-null even when the
            // server sends no active sweepstakes.
            if (CollectionExtensions.is_null_or_empty(sweepstakes_response))
            {
                sweepstakes_response = new List<Dictionary<string, object>>();
            }

            sweep_infos = parse_sweepstakes(sweepstakes_response);

            // The success path raises the event directly and records no metric.
            if (on_get_active_sweepstakes_finished != null)
            {
                on_get_active_sweepstakes_finished(sweep_infos, SweepstakesApiRelay.ErrorCode.None);
            }
        }

        /// <summary>
        /// Builds one SweepstakeDetailInfo per dictionary, keeping input order; an entry missing a
        /// non-empty guid or type, or with a start or end value that is not a string in the exact
        /// format, is dropped silently rather than failing the whole list.
        /// </summary>
        private static List<SweepstakeDetailInfo> parse_sweepstakes(List<Dictionary<string, object>> sweepstakes_info)
        {
            List<SweepstakeDetailInfo> sweepstakes_list = new List<SweepstakeDetailInfo>();
            if (CollectionExtensions.is_null_or_empty(sweepstakes_info))
                return sweepstakes_list;

            for (int i = 0; i < sweepstakes_info.Count; ++i)
            {
                Dictionary<string, object> info = sweepstakes_info[i];
                if (info == null)
                    continue;

                object to;
                String sweepstake_guid;
                String type;
                DateTime end_date;
                DateTime start_date;

                // Parse Auto Enter
                List<AutoEntryInfo> auto_enter_list = new List<AutoEntryInfo>();

                if (!info.TryGetValue(KEY_SWEEPSTAKE_GUID, out to))
                    continue;

                sweepstake_guid = to as string;
                if (string.IsNullOrEmpty(sweepstake_guid))
                    continue;

                if (!info.TryGetValue(KEY_SWEEPSTAKE_TYPE, out to))
                    continue;

                type = to as string;
                if (string.IsNullOrEmpty(type))
                    continue;

                if (!info.TryGetValue(KEY_SWEEPSTAKE_START_DATE, out to))
                    continue;

                // The format needs 24-hour time and no zone, fraction or 'T'; a value like
                // "2020-1-5 9:00:00" fails because each field must have its full width, and a
                // non-string value becomes null and fails too. DateTimeStyles.None leaves Kind as
                // Unspecified.
                if (!DateTime.TryParseExact(to as string, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out start_date))
                    continue;

                if (!info.TryGetValue(KEY_SWEEPSTAKE_END_DATE, out to))
                    continue;

                if (!DateTime.TryParseExact(to as string, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out end_date))
                    continue;

                // Auto-entry data is optional: a missing or non-list value leaves auto_enter_list
                // empty.
                info.TryGetValue(KEY_AUTO_ENTER, out to);

                List<object> auto_enter = to as List<object>;

                if (!CollectionExtensions.is_null_or_empty(auto_enter))
                {
                    auto_enter_list = parse_auto_enter_info(auto_enter.Select(x => x as Dictionary<string, object>).ToList());
                }

                // Start and end dates are not compared, so an end before the start is still
                // accepted.
                SweepstakeDetailInfo detail_info = new SweepstakeDetailInfo();
                detail_info.SweepstakeGUID = sweepstake_guid;
                detail_info.Type = type;
                detail_info.StartDate = start_date;
                detail_info.EndDate = end_date;
                detail_info.AutoEntryInfo = auto_enter_list;

                sweepstakes_list.Add(detail_info);
            }

            return sweepstakes_list;
        }

        /// <summary>
        /// Keeps only entries with a non-empty guid and non-zero num_tickets and award_tickets; any
        /// other entry is skipped.
        /// </summary>
        private static List<AutoEntryInfo> parse_auto_enter_info(List<Dictionary<string, object>> auto_entries)
        {
            List<AutoEntryInfo> auto_entries_list = new List<AutoEntryInfo>();

            if (CollectionExtensions.is_null_or_empty(auto_entries))
                return auto_entries_list;

            for (int i = 0; i < auto_entries.Count; ++i)
            {
                Dictionary<string, object> info = auto_entries[i];
                if (info == null)
                    continue;

                object to;
                String sweepstake_guid;
                int tickets_required = 0;
                int tickets_awarded = 0;

                if (!info.TryGetValue(KEY_SWEEPSTAKE_GUID, out to))
                    continue;

                sweepstake_guid = to as string;
                if (string.IsNullOrEmpty(sweepstake_guid))
                    continue;

                if (!info.TryGetValue(KEY_AUTO_ENTER_TICKETS_REQUIRED, out to))
                    continue;

                // Numbers are accepted as int, double (truncated toward zero, so 2.9 becomes 2) or
                // a numeric string; any other type, such as long, leaves 0 and the entry is
                // skipped. Negative values pass the zero check.
                if (to is int)
                {
                    tickets_required = (int)to;
                }
                else if (to is double)
                {
                    tickets_required = (int)(double)to;
                }
                else if (to is string)
                {
                    // A string that does not parse sets tickets_required to 0 through the out
                    // parameter, which the next check turns into a skip.
                    int.TryParse(to as string, out tickets_required);
                }

                if (tickets_required == 0)
                    continue;

                if (!info.TryGetValue(KEY_AUTO_ENTER_TICKETS_AWARDED, out to))
                    continue;

                if (to is int)
                {
                    tickets_awarded = (int)to;
                }
                else if (to is double)
                {
                    tickets_awarded = (int)(double)to;
                }
                else if (to is string)
                {
                    int.TryParse(to as string, out tickets_awarded);
                }

                if (tickets_awarded == 0)
                    continue;

                auto_entries_list.Add(new AutoEntryInfo(sweepstake_guid, tickets_required, tickets_awarded, 0));
            }

            return auto_entries_list;
        }

        /// <summary>
        /// Reports a failure: subscribers get a null list, then a "GetActiveSweepstakes" metric
        /// records the error code's enum name under "Error".
        /// </summary>
        private static void on_get_active_sweepstakes_result(SweepstakesApiRelay.ErrorCode error_code)
        {
            if (on_get_active_sweepstakes_finished != null)
            {
                on_get_active_sweepstakes_finished(null, error_code);
            }

            var attr = new Dictionary<string,string>()
            {
                {"Error", error_code.ToString()},
            };

            Metrics.track_event_normal(new MetricEventData("GetActiveSweepstakes", "CyleBex", "Sweepstakes", attr));

        }
    }
}
