/*
 * Fetches the signed-in user's sweepstakes history, covering drawn sweepstakes and yearly
 * winnings, using the same flow as the results request: connectivity and login checks, a
 * SweepstakesApiRelay request, and on_call_finished parsing the response into a UserHistoryInfo. A
 * missing or empty sweepstakes list is not an error and yields an empty list, and missing yearly
 * winnings yield a default WinningsInfo. Success raises on_get_user_history_finished without a
 * metric. Failures go through on_get_user_history_result, which raises the event with a new empty
 * UserHistoryInfo and records a metric.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace CyleBex.Sweepstakes
{
    public static class GetUserHistory
    {
        private const string ACTION = "sweepstakes/get_user_history";

        private const string KEY_ACTION = "action";

        private const string KEY_SWEEPSTAKES = "sweepstakes";
        private const string KEY_SWEEPSTAKE_GUID = "sweepstakes_guid";
        private const string KEY_CLAIM_STATE = "claim_state";
        private const string KEY_DRAWING_DATE = "drawing_date";
        private const string KEY_EXPIRE_DATE = "expire_date";
        private const string KEY_AWARD_TYPE = "award_type";
        private const string KEY_AWARD_AMOUNT = "award_amount";
        private const string KEY_CLAIMED_EMAIL = "hashed_email_address";
        private const string KEY_CLAIMED_FULL_NAME = "hashed_full_name";

        private const string KEY_YEARLY_WINNINGS = "yearly_winnings";
        private const string KEY_YEARLY_WINNINGS_YEAR = "year";
        private const string KEY_YEARLY_WINNINGS_AMOUNT = "amount";
        private const string KEY_YEARLY_WINNINGS_AMOUNT_TYPE = "amount_type";

        /// <summary>
        /// Listeners always receive a non-null UserHistoryInfo, whether the call succeeds or fails.
        /// </summary>
        public static event Action<UserHistoryInfo, SweepstakesApiRelay.ErrorCode> on_get_user_history_finished;

        /// <summary>
        /// Subscribe first, because the offline and logged-out checks raise the event synchronously
        /// inside this call.
        /// </summary>
        public static void get_user_history()
        {
            if (NetworkStateManager.isConnected == false)
            {
                on_get_user_history_result(SweepstakesApiRelay.ErrorCode.ServerError);
                return;
            }

            if (AccountsManager.Instance.IsLoggedIn == false)
            {
                on_get_user_history_result(SweepstakesApiRelay.ErrorCode.InvalidUser);
                return;
            }

            var data = new Dictionary<string, object>
            {
                [KEY_ACTION] = ACTION
            };
            SweepstakesApiRelay.add_required_data_fields(data);
            SweepstakesManager.add_game_data_fields(data);
            var apiCall = new SweepstakesApiRelay(data, true, false);
            apiCall.on_call_finished_event += on_call_finished;
            apiCall.send();
        }

        private static void on_call_finished(object obj)
        {
            var call = obj as SweepstakesApiRelay;
            if (call == null)
            {
                on_get_user_history_result(SweepstakesApiRelay.ErrorCode.UnknownError);
                return;
            }

            if (call.ResponseErrorCode != SweepstakesApiRelay.ErrorCode.None)
            {
                on_get_user_history_result(call.ResponseErrorCode);
                return;
            }

            object value;
            var userHistory = new UserHistoryInfo();
            // When the key is missing, value is null and the cast gives null, so the history ends
            // up with an empty sweepstakes list.
            call.ResponseData.TryGetValue(KEY_SWEEPSTAKES, out value);
            var listSweepstakes = value as List<object>;
            var sweepstakesArray = new List<Dictionary<string, object>>();
            if (listSweepstakes.is_null_or_empty() == false)
            {
                // Elements that are not dictionaries become null and are skipped by
                // parse_sweepstakes.
                sweepstakesArray = listSweepstakes.Select(x => x as Dictionary<string, object>).ToList();
            }
            
            if (sweepstakesArray.is_null_or_empty())
            {
                sweepstakesArray = new List<Dictionary<string, object>>();
            }
            userHistory.Sweepstakes = parse_sweepstakes(sweepstakesArray);
            
            call.ResponseData.TryGetValue(KEY_YEARLY_WINNINGS, out value);
            // When the key is absent, value is null and parse_yearly_winnings returns a default
            // WinningsInfo.
            userHistory.CurrentYearWinnings = parse_yearly_winnings(value);

            on_get_user_history_finished?.Invoke(userHistory, SweepstakesApiRelay.ErrorCode.None);
        }

        /// <summary>
        /// Always returns a list, possibly empty, in input order. An entry is dropped when it is
        /// null, has no GUID, has either date outside the exact "yyyy-MM-dd HH:mm:ss" form, or
        /// throws during any conversion inside the try block.
        /// </summary>
        private static List<DrawnSweepstakeInfo> parse_sweepstakes(List<Dictionary<string, object>> sweepstakes_info)
        {
            var result = new List<DrawnSweepstakeInfo>();
            if (sweepstakes_info.is_null_or_empty())
            {
                return result;
            }

            for (var i = 0; i < sweepstakes_info.Count; i++)
            {
                var sweepstakeInfo = sweepstakes_info[i];
                if (sweepstakeInfo == null)
                {
                    continue;
                }

                object value;
                var currentSweepstakeInfo = new DrawnSweepstakeInfo();
                sweepstakeInfo.TryGetValue(KEY_SWEEPSTAKE_GUID, out value);
                currentSweepstakeInfo.SweepstakeGUID = value as string;
                if (string.IsNullOrEmpty(currentSweepstakeInfo.SweepstakeGUID))
                {
                    continue;
                }

                try
                {
                    sweepstakeInfo.TryGetValue(KEY_CLAIM_STATE, out value);
                    // Convert.ToInt32 maps null to 0 and parses numeric strings, and a non-numeric
                    // string throws and drops the entry. Numbers that are not defined ClaimState
                    // values fall back to (ClaimState)0.
                    var state = Convert.ToInt32(value);
                    currentSweepstakeInfo.CurrentState =
                        (ClaimState)(Enum.IsDefined(typeof(ClaimState), state) ? state : 0);

                    sweepstakeInfo.TryGetValue(KEY_DRAWING_DATE, out value);
                    if (DateTime.TryParseExact(value as string, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture,
                        DateTimeStyles.None, out currentSweepstakeInfo.DrawingDate) == false)
                    {
                        continue;
                    }

                    sweepstakeInfo.TryGetValue(KEY_EXPIRE_DATE, out value);
                    if (DateTime.TryParseExact(value as string, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture,
                        DateTimeStyles.None, out currentSweepstakeInfo.ExpireDate) == false)
                    {
                        continue;
                    }

                    sweepstakeInfo.TryGetValue(KEY_AWARD_TYPE, out value);
                    var awardType = value as string;
                    sweepstakeInfo.TryGetValue(KEY_AWARD_AMOUNT, out value);
                    // A missing amount converts to 0 and is kept here, unlike in result parsing.
                    // Each entry ends up with exactly one award, whose type may be null.
                    var awardAmount = Convert.ToInt32(value);
                    currentSweepstakeInfo.Awards = new List<RewardInfo>();
                    currentSweepstakeInfo.Awards.Add(new RewardInfo(awardType, awardAmount));

                    // The hashes are kept, and each is also passed to a
                    // SweepstakesManager.Instance lookup whose result is stored beside it.
                    sweepstakeInfo.TryGetValue(KEY_CLAIMED_EMAIL, out value);
                    currentSweepstakeInfo.ClaimedEmailHash = value as string;
                    currentSweepstakeInfo.ClaimedEmail =
                        SweepstakesManager.Instance.get_stored_email_from_hash(
                            currentSweepstakeInfo.ClaimedEmailHash);

                    sweepstakeInfo.TryGetValue(KEY_CLAIMED_FULL_NAME, out value);
                    currentSweepstakeInfo.ClaimedFullNameHash = value as string;
                    currentSweepstakeInfo.ClaimedFullName =
                        SweepstakesManager.Instance.get_stored_name_from_hash(currentSweepstakeInfo
                            .ClaimedFullNameHash);
                }
                catch (Exception)
                {
                    // Any conversion failure discards only this entry, not the whole history.
                    continue;
                }

                result.Add(currentSweepstakeInfo);
            }

            return result;
        }

        /// <summary>
        /// Returns a default WinningsInfo when the data is not a dictionary or any conversion
        /// throws, so partly parsed values are discarded. Missing year or amount convert to 0. The
        /// amount is read with the invariant culture, so "12.5" gives 12.5 whatever the device
        /// locale.
        /// </summary>
        private static WinningsInfo parse_yearly_winnings(object winnings_data)
        {
            var yearlyWinnings = winnings_data as Dictionary<string, object>;
            if (yearlyWinnings == null)
            {
                return new WinningsInfo();
            }

            try
            {
                var winnings = new WinningsInfo();

                object value;
                yearlyWinnings.TryGetValue(KEY_YEARLY_WINNINGS_YEAR, out value);
                winnings.Year = Convert.ToInt32(value);

                yearlyWinnings.TryGetValue(KEY_YEARLY_WINNINGS_AMOUNT, out value);
                winnings.CurrentWinnings = Convert.ToSingle(value, CultureInfo.InvariantCulture);

                yearlyWinnings.TryGetValue(KEY_YEARLY_WINNINGS_AMOUNT_TYPE, out value);
                winnings.CurrencyType = value as string;

                return winnings;
            }
            catch (Exception)
            {
                return new WinningsInfo();
            }
        }

        /// <summary>
        /// Shared failure path: listeners get a fresh empty UserHistoryInfo with the code, and the
        /// code's enum name is recorded as the metric's "Error" value.
        /// </summary>
        private static void on_get_user_history_result(SweepstakesApiRelay.ErrorCode error_code)
        {
            on_get_user_history_finished?.Invoke(new UserHistoryInfo(), error_code);
            Metrics.track_event_normal(new MetricEventData(
                "GetUserHistory",
                "CyleBex",
                "Sweepstakes",
                new Dictionary<string, string>
                    { { "Error", error_code.ToString() } }));
        }
    }
}
