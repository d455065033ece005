/*
 * Requests the signed-in user's sweepstakes results from the sweepstakes server and turns the
 * loosely typed response dictionaries into lists of SweepstakesResultInfo. get_sweepstakes_results
 * checks connectivity and login, builds the request dictionary and sends it through a
 * SweepstakesApiRelay whose completion event runs on_call_finished. That handler parses the
 * "results" list with reward tiers and the "unprocessed" list without them, then raises
 * on_get_sweepstakes_results_finished with both lists and records a metric. Every early exit
 * instead goes through on_get_sweepstakes_results, which raises the same event with null lists and
 * the error code. Parsing drops malformed entries rather than failing the whole response.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace CyleBex.Sweepstakes
{
    public static class GetSweepstakesResults
    {
        private const string ACTION = "sweepstakes/get_results";

        private const string KEY_ACTION = "action";

        /// <summary>
        /// Top-level response keys: "results" must be present, while "unprocessed" may be absent.
        /// </summary>
        private const string KEY_RESULTS = "results";
        private const string KEY_UNPROCESSED_SWEEPSTAKES = "unprocessed";

        private const string KEY_SWEEPSTAKE_ID = "sweepstakes_guid";
        private const string KEY_SWEEPSTAKE_TYPE = "type";
        private const string KEY_SWEEPSTAKE_NAME = "name";
        private const string KEY_IDENTIFIER = "identifier";
        private const string KEY_SWEEPSTAKE_DESCRIPTION = "description";
        private const string KEY_SWEEPSTAKE_USER_ENTRY_COUNT = "user_entries";
        private const string KEY_SWEEPSTAKE_END_DATE = "ends";
        private const string KEY_RESULTS_EXPIRE_DATE = "expires";

        /// <summary>
        /// Keys read inside each processed entry's tier list and inside the user's own winner
        /// details.
        /// </summary>
        private const string KEY_SWEEPSTAKES_TIERS = "list_of_winners";
        private const string KEY_REWARD_TIER = "tier";
        private const string KEY_REWARDS = "rewards";
        private const string KEY_REWARD_TYPE = "type";
        private const string KEY_REWARD_AMOUNT = "amount";
        private const string KEY_WINNERS = "winners";
        private const string KEY_IS_WINNER = "is_winner";

        private const string KEY_WINNER_DETAILS = "winner_details";

        /// <summary>
        /// Arguments are processed results, unprocessed results and the error code. On success the
        /// processed list is non-null but may be empty, and the unprocessed list is null when the
        /// response has no "unprocessed" key. On any failure both lists are null.
        /// </summary>
        public static event Action<List<SweepstakesResultInfo>, List<SweepstakesResultInfo>, SweepstakesApiRelay.ErrorCode>
            on_get_sweepstakes_results_finished;

        /// <summary>
        /// Subscribe to on_get_sweepstakes_results_finished before calling, because the offline and
        /// logged-out checks raise the event synchronously inside this call, before any request is
        /// made.
        /// </summary>
        public static void get_sweepstakes_results()
        {
            if (NetworkStateManager.isConnected == false)
            {
                on_get_sweepstakes_results(SweepstakesApiRelay.ErrorCode.ServerError);
                return;
            }

            if (AccountsManager.Instance.IsLoggedIn == false)
            {
                on_get_sweepstakes_results(SweepstakesApiRelay.ErrorCode.InvalidUser);
                return;
            }

            var data = new Dictionary<string, object>
            {
                [KEY_ACTION] = ACTION
            };
            // The relay's required fields and the game fields are added to the same dictionary as
            // the action before the relay is constructed.
            SweepstakesApiRelay.add_required_data_fields(data);
            SweepstakesManager.add_game_data_fields(data);
            var apiCall = new SweepstakesApiRelay(data, true, false);
            // Subscribed before send so that the completion reaches on_call_finished, which reads
            // the response from the relay itself.
            apiCall.on_call_finished_event += on_call_finished;
            apiCall.send();
        }

        private static void on_call_finished(object obj)
        {
            // The completion event passes the relay as object; anything else is reported as
            // UnknownError.
            var call = obj as SweepstakesApiRelay;
            if (call == null)
            {
                on_get_sweepstakes_results(SweepstakesApiRelay.ErrorCode.UnknownError);
                return;
            }

            if (call.ResponseErrorCode != SweepstakesApiRelay.ErrorCode.None)
            {
                on_get_sweepstakes_results(call.ResponseErrorCode);
                return;
            }

            object value;
            List<SweepstakesResultInfo> processedInfos = null;
            // A missing "results" key is a MissingData failure, but a present and empty list is a
            // success with an empty processed list.
            if (call.ResponseData.TryGetValue(KEY_RESULTS, out value))
            {
                var resultsData = new List<Dictionary<string, object>>();
                var listResults = value as List<object>;
                if (listResults.is_null_or_empty() == false)
                {
                    // Elements that are not dictionaries become null here and are skipped by
                    // parse_results.
                    resultsData = listResults.Select(x => x as Dictionary<string, object>).ToList();
                }

                processedInfos = parse_results(resultsData, true);
            }
            else
            {
                on_get_sweepstakes_results(SweepstakesApiRelay.ErrorCode.MissingData);
                return;
            }

            // if no unprocessed sweepstakes is included, it likely means user is not participating in any sweepstakes
            // so this isn't necessarily an error
            List<SweepstakesResultInfo> unprocessedInfos = null;
            if (call.ResponseData.TryGetValue(KEY_UNPROCESSED_SWEEPSTAKES, out value))
            {
                var resultsData = new List<Dictionary<string, object>>();
                var listResults = value as List<object>;
                if (listResults.is_null_or_empty() == false)
                {
                    resultsData = listResults.Select(x => x as Dictionary<string, object>).ToList();
                }

                // false skips tier parsing, so unprocessed entries carry only the basic fields.
                unprocessedInfos = parse_results(resultsData, false);
            }

            // The success path records the same metric as failures, with "Error" set to None.
            on_get_sweepstakes_results_finished?.Invoke(processedInfos, unprocessedInfos, SweepstakesApiRelay.ErrorCode.None);
            Metrics.track_event_normal(new MetricEventData(
                "GetSweepstakesResults",
                "CyleBex",
                "Sweepstakes",
                new Dictionary<string, string>
                    { { "Error", SweepstakesApiRelay.ErrorCode.None.ToString() } }));
        }

        /// <summary>
        /// Builds one SweepstakesResultInfo per entry, keeping input order. An entry is dropped
        /// when it is null or lacks a GUID, a type, or an end or expiry date in the exact
        /// "yyyy-MM-dd HH:mm:ss" form; name and description fall back to empty strings. With
        /// processed true, an entry is also dropped unless it yields at least one valid reward
        /// tier.
        /// </summary>
        private static List<SweepstakesResultInfo> parse_results(List<Dictionary<string, object>> data, bool processed)
        {
            var resultInfos = new List<SweepstakesResultInfo>();
            for (var i = 0; i < data.Count; i++)
            {
                var sweepstakeData = data[i];
                if (sweepstakeData == null)
                {
                    continue;
                }

                object value;
                var resultInfo = new SweepstakesResultInfo();
                sweepstakeData.TryGetValue(KEY_SWEEPSTAKE_ID, out value);
                resultInfo.SweepstakeGUID = value as string;
                if (string.IsNullOrEmpty(resultInfo.SweepstakeGUID))
                {
                    continue;
                }

                sweepstakeData.TryGetValue(KEY_SWEEPSTAKE_TYPE, out value);
                resultInfo.Type = value as string;
                if (string.IsNullOrEmpty(resultInfo.Type))
                {
                    continue;
                }

                sweepstakeData.TryGetValue(KEY_SWEEPSTAKE_END_DATE, out value);
                // A value that is not a string becomes null through the cast, and TryParseExact
                // then returns false, so the entry is skipped. DateTimeStyles.None leaves the
                // parsed date with an unspecified Kind.
                if (DateTime.TryParseExact(value as string, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out resultInfo.EndDate) == false)
                {
                    continue;
                }

                sweepstakeData.TryGetValue(KEY_RESULTS_EXPIRE_DATE, out value);
                if (DateTime.TryParseExact(value as string, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out resultInfo.ExpireDate) == false)
                {
                    continue;
                }

                sweepstakeData.TryGetValue(KEY_SWEEPSTAKE_NAME, out value);
                resultInfo.Name = value as string;
                if (string.IsNullOrEmpty(resultInfo.Name))
                {
                    resultInfo.Name = string.Empty;
                }

                sweepstakeData.TryGetValue(KEY_SWEEPSTAKE_DESCRIPTION, out value);
                resultInfo.Description = value as string;
                if (string.IsNullOrEmpty(resultInfo.Description))
                {
                    resultInfo.Description = string.Empty;
                }

                // entry count is optional
                sweepstakeData.TryGetValue(KEY_SWEEPSTAKE_USER_ENTRY_COUNT, out value);

                // The count may arrive as int, double or string depending on how the response was
                // deserialized. A double is truncated, so 3.9 gives 3, and a string that fails to
                // parse sets the count to 0.
                if (value is int)
                {
                    resultInfo.UserEntryCount = (int)value;
                }
                else if (value is double)
                {
                    resultInfo.UserEntryCount = (int)(double)value; // unboxing doubles is a bit tricky
                }
                else if (value is string)
                {
                    int.TryParse(value as string, out resultInfo.UserEntryCount);
                }

                // unprocessed results only carry the basic sweepstakes info
                if (processed == false)
                {
                    resultInfos.Add(resultInfo);
                }
                else
                {
                    if (sweepstakeData.TryGetValue(KEY_SWEEPSTAKES_TIERS, out value))
                    {
                        var listTiersData = value as List<object>;
                        if (listTiersData.is_null_or_empty() == false)
                        {
                            resultInfo.RewardTiers = parse_reward_tiers(listTiersData.Select(x => x as Dictionary<string, object>).ToList());
                        }
                    }

                    // This guarantees that every processed entry returned has a non-empty
                    // RewardTiers list.
                    if (resultInfo.RewardTiers.is_null_or_empty())
                    {
                        continue;
                    }

                    // winner_details is optional; when the key is absent UserReward is not
                    // assigned here.
                    if (sweepstakeData.TryGetValue(KEY_WINNER_DETAILS, out value))
                    {
                        resultInfo.UserReward = parse_user_reward(value as Dictionary<string, object>);
                    }

                    resultInfos.Add(resultInfo);
                }
            }

            return resultInfos;
        }

        /// <summary>
        /// Returns null for empty input, otherwise the list of valid tiers, which may be empty. A
        /// tier is skipped when it is null, has no usable tier number, has no winners or has no
        /// valid rewards.
        /// </summary>
        private static List<RewardTierInfo> parse_reward_tiers(List<Dictionary<string, object>> tiers)
        {
            if (tiers.is_null_or_empty())
            {
                return null;
            }

            var result = new List<RewardTierInfo>();
            for (var i = 0; i < tiers.Count; i++)
            {
                var tierInfo = tiers[i];
                if (tierInfo == null)
                {
                    continue;
                }

                object value;

                var tierNum = -1;
                if (tierInfo.TryGetValue(KEY_REWARD_TIER, out value) == false)
                {
                    continue;
                }

                // Only int, double and string are read. Another numeric type leaves -1 and the
                // tier is skipped, while a string that fails to parse sets tierNum to 0, which
                // passes the -1 check below.
                if (value is int)
                {
                    tierNum = (int)value;
                }
                else if (value is double)
                {
                    tierNum = (int)(double)value; // unboxing doubles is a bit tricky
                }
                else if (value is string)
                {
                    int.TryParse(value as string, out tierNum);
                }

                if (tierNum == -1)
                {
                    continue;
                }

                tierInfo.TryGetValue(KEY_IDENTIFIER, out value);
                var tierIdentifier = value as string;
                if (string.IsNullOrEmpty(tierIdentifier))
                {
                    tierIdentifier = string.Empty;
                }

                tierInfo.TryGetValue(KEY_WINNERS, out value);
                var winners = value as List<object>;
                if (winners.is_null_or_empty())
                {
                    continue;
                }

                List<RewardInfo> rewards = null;
                if (tierInfo.TryGetValue(KEY_REWARDS, out value))
                {
                    var rewardsData = value as List<object>;
                    if (rewardsData.is_null_or_empty() == false)
                    {
                        rewards = parse_rewards(rewardsData.Select(x => x as Dictionary<string, object>).ToList());
                    }
                }

                if (rewards.is_null_or_empty())
                {
                    continue;
                }

                // Each winner is converted with ToString, so numeric winner entries become their
                // string form.
                result.Add(new RewardTierInfo(tierNum, tierIdentifier, rewards,
                    winners.Select(x => x.ToString()).ToList()));
            }

            return result;
        }

        /// <summary>
        /// Returns null for empty input, otherwise the valid rewards in order. A reward is skipped
        /// when it is null, has an empty type, or has a missing or zero amount. A double is
        /// truncated first, so 0.5 becomes 0 and is dropped, while negative amounts are kept.
        /// </summary>
        private static List<RewardInfo> parse_rewards(List<Dictionary<string, object>> reward_info)
        {
            if (reward_info.is_null_or_empty())
            {
                return null;
            }

            var result = new List<RewardInfo>();
            for (var i = 0; i < reward_info.Count; i++)
            {
                var rewardInfo = reward_info[i];
                if (rewardInfo == null)
                {
                    continue;
                }

                object value;

                rewardInfo.TryGetValue(KEY_REWARD_TYPE, out value);
                var type = value as string;
                if (string.IsNullOrEmpty(type))
                {
                    continue;
                }

                var amount = 0;
                if (rewardInfo.TryGetValue(KEY_REWARD_AMOUNT, out value) == false)
                {
                    continue;
                }

                if (value is int)
                {
                    amount = (int)value;
                }
                else if (value is double)
                {
                    amount = (int)(double)value; // unboxing doubles is a bit tricky
                }
                else if (value is string)
                {
                    int.TryParse(value as string, out amount);
                }

                if (amount == 0)
                {
                    continue;
                }

                result.Add(new RewardInfo(type, amount));
            }

            return result;
        }

        /// <summary>
        /// Returns a default RewardTierInfo rather than null when the details are missing, the tier
        /// is absent or -1, or there are no valid rewards. A valid result has an empty identifier
        /// and passes 1 in place of the winners list.
        /// </summary>
        private static RewardTierInfo parse_user_reward(Dictionary<string, object> reward_info)
        {
            if (reward_info == null)
            {
                return new RewardTierInfo();
            }

            object value;

            var tier = -1;
            if (reward_info.TryGetValue(KEY_REWARD_TIER, out value) == false)
            {
                return new RewardTierInfo();
            }

            if (value is int)
            {
                tier = (int)value;
            }
            else if (value is double)
            {
                tier = (int)(double)value; // unboxing doubles is a bit tricky
            }
            else if (value is string)
            {
                int.TryParse(value as string, out tier);
            }

            if (tier == -1)
            {
                return new RewardTierInfo();
            }

            List<RewardInfo> rewards = null;
            if (reward_info.TryGetValue(KEY_REWARDS, out value))
            {
                var rewardsData = value as List<object>;
                if (rewardsData.is_null_or_empty() == false)
                {
                    rewards = parse_rewards(rewardsData.Select(x => x as Dictionary<string, object>).ToList());
                }
            }

            if (rewards.is_null_or_empty())
            {
                return new RewardTierInfo();
            }

            return new RewardTierInfo(tier, string.Empty, rewards, 1);
        }

        /// <summary>
        /// Shared failure path: listeners get null lists with the code, and the code's enum name is
        /// recorded as the metric's "Error" value.
        /// </summary>
        private static void on_get_sweepstakes_results(SweepstakesApiRelay.ErrorCode error_code)
        {
            on_get_sweepstakes_results_finished?.Invoke(null, null, error_code);
            Metrics.track_event_normal(new MetricEventData(
                "GetSweepstakesResults",
                "CyleBex",
                "Sweepstakes",
                new Dictionary<string, string>
                    { { "Error", error_code.ToString() } }));
        }
    }
}
