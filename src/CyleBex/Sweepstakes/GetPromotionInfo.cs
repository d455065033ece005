/*
 * Requests promotion details for one or more sweepstakes from the server and turns the reply into
 * a single PromotionInfo that is raised through on_get_promotion_info_finished. get_promotion_info
 * checks its input, network and login, clears the shared static state, and sends the request.
 * on_call_finished then parses each returned entry through parse_sweepstake, which calls
 * parse_promotional_info and parse_rewards. The static s_ fields hold the promotion-wide values
 * taken from the first entry whose dates parse, and later entries in the same reply are checked
 * against them. Because that state is static and cleared on each request, the parsing methods
 * depend on reset_data having run first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace CyleBex.Sweepstakes
{
	public static class GetPromotionInfo
	{
		/// <summary>
		/// Maps each player value type to the response key that holds its required value;
		/// parse_promotional_info reads only the keys listed here, which is PlayerLevel through
		/// unlock_level.
		/// </summary>
		public static readonly Dictionary<SweepstakesManager.PlayerValueType, string> KEYS_PLAYER_VALUE_REQUIREMENT_TYPES = new Dictionary<SweepstakesManager.PlayerValueType, string>
		{
			{ SweepstakesManager.PlayerValueType.PlayerLevel, KEY_PROMOTION_UNLOCK_LEVEL },
		};

		private const string ACTION = "sweepstakes/get_promotion_info";
		private const string KEY_ACTION = "action";
		private const string KEY_SWEEPSTAKES_GUIDS = "sweepstakes_guids";
		private const string KEY_PROMOTIONAL_INFO = "promotional_info";
		private const string KEY_SWEEPSTAKES_GUID = "sweepstakes_guid";
		private const string KEY_PROMOTION_TYPE = "promotional_type";
		private const string KEY_PROMOTION_RULES = "promotional_rules_url";
		private const string KEY_PROMOTION_DISCLOSURE = "disclosure_text";
		private const string KEY_PROMOTION_START_DATE = "promotional_start_date";
		private const string KEY_PROMOTION_END_DATE = "promotional_end_date";
		private const string KEY_PROMOTION_UNLOCK_LEVEL = "unlock_level";
		private const string KEY_DISPLAY_NAME = "display_name";
		private const string KEY_MAX_ENTRIES_PER_DRAWING = "max_entries_per_drawing";
		private const string KEY_REWARDS = "rewards";
		private const string KEY_REWARD_TIER = "tier";
		private const string KEY_REWARD_TIER_IDENTIFIER = "identifier";
		private const string KEY_REWARD_NUMBER_OF_WINNERS = "number_of_winners";
		private const string KEY_REWARD_TYPE = "type";
		private const string KEY_REWARD_AMOUNT = "amount";

		/// <summary>
		/// Raised once per call. The first argument is null whenever the error code is not None,
		/// and also on success when no entry survives parsing.
		/// </summary>
		public static event Action<PromotionInfo, SweepstakesApiRelay.ErrorCode> on_get_promotion_info_finished = null;

		/// <summary>
		/// Promotion-wide baseline for the reply being parsed. Each field starts null after
		/// reset_data and is filled by the first entry that gets past the date checks in
		/// parse_promotional_info.
		/// </summary>
		private static Dictionary<SweepstakesManager.PlayerValueType, object> s_required_game_values = new Dictionary<SweepstakesManager.PlayerValueType, object>();
		private static string s_promotion_type;
		private static string s_promotional_rules_url;
		private static string s_disclosure_text;
		private static DateTime? s_promotional_start_date;
		private static DateTime? s_promotional_end_date;

		public static void get_promotion_info(params string[] sweepstakes_guids)
        {
	        // An empty or null guid list and a lost connection both report ServerError; a missing
	        // login reports InvalidUser. Each of these paths also records a metric through
	        // on_get_promotion_info_result.
	        if (sweepstakes_guids.is_null_or_empty())
	        {
		        on_get_promotion_info_result(SweepstakesApiRelay.ErrorCode.ServerError);
		        return;
	        }

	        if (!NetworkStateManager.isConnected)
	        {
		        on_get_promotion_info_result(SweepstakesApiRelay.ErrorCode.ServerError);
		        return;
	        }

	        if (!Singleton<AccountsManager>.Instance.IsLoggedIn)
	        {
		        on_get_promotion_info_result(SweepstakesApiRelay.ErrorCode.InvalidUser);
		        return;
	        }

	        // Must run before the relay is sent, or values left over from an earlier reply would
	        // become the baseline for this one.
	        reset_data();

	        Dictionary<string, object> data_fields = new Dictionary<string, object>();
	        data_fields[KEY_ACTION] = ACTION;
	        data_fields[KEY_SWEEPSTAKES_GUIDS] = sweepstakes_guids;
	        SweepstakesApiRelay.add_required_data_fields(data_fields);
	        SweepstakesManager.add_game_data_fields(data_fields);

	        // Subscribed before send so the completion callback cannot be missed.
	        SweepstakesApiRelay relay = new SweepstakesApiRelay(data_fields, true, false);
	        relay.on_call_finished_event += on_call_finished;
	        relay.send();
        }

		private static void reset_data()
		{
			s_required_game_values = new Dictionary<SweepstakesManager.PlayerValueType, object>();
			s_promotion_type = null;
			s_promotional_rules_url = null;
			s_disclosure_text = null;
			s_promotional_start_date = null;
			s_promotional_end_date = null;
		}

		private static void on_call_finished(object obj)
		{
			SweepstakesApiRelay data = obj as SweepstakesApiRelay;
			
			if (data == null)
			{
				// The callback argument was not a relay, so there is no error code to pass on.
				on_get_promotion_info_result(SweepstakesApiRelay.ErrorCode.UnknownError);
				return;
			}

			if (data.ResponseErrorCode != SweepstakesApiRelay.ErrorCode.None)
			{
				on_get_promotion_info_result(data.ResponseErrorCode);
				return;
			}

			List<SweepstakePromotionInfo> sweepstakes = new List<SweepstakePromotionInfo>();
			List<Dictionary<string, object>> sweepstakes_info = null;

			object obj_value;
			data.ResponseData.TryGetValue(KEY_PROMOTIONAL_INFO, out obj_value);

			List<object> sweepstakes_list = obj_value as List<object>;

			if (!sweepstakes_list.is_null_or_empty())
			{
				// Elements that are not dictionaries become null here; parse_sweepstake returns a
				// default result for them, which is then kept only if IsValidObject allows it.
				sweepstakes_info = sweepstakes_list.Select(x => x as Dictionary<string, object>).ToList();
			}

			if (sweepstakes_info.is_null_or_empty())
			{
				sweepstakes_info = new List<Dictionary<string, object>>();
			}

			foreach (var sweepstake_info in sweepstakes_info)
			{
				SweepstakePromotionInfo sweepstake = parse_sweepstake(sweepstake_info);

				if (sweepstake.IsValidObject)
				{
					sweepstakes.Add(sweepstake);
				}
			}

			bool is_empty_sweepstakes_info = sweepstakes.is_null_or_empty();

			// A reply with no accepted entries still reports ErrorCode.None, but with a null
			// result. Unparsed dates fall back to DateTime.MinValue, and the requirement
			// dictionary is copied so the next reset_data does not change what listeners hold.
			PromotionInfo result = is_empty_sweepstakes_info
				? null
				: new PromotionInfo(
					s_promotion_type,
					s_promotional_start_date ?? DateTime.MinValue,
					s_promotional_end_date ?? DateTime.MinValue,
					s_promotional_rules_url,
					s_disclosure_text,
					new Dictionary<SweepstakesManager.PlayerValueType, object>(s_required_game_values),
					sweepstakes
				);

			// Unlike the error paths, success raises the event without recording a metric.
			if (on_get_promotion_info_finished != null)
			{
				on_get_promotion_info_finished(result, SweepstakesApiRelay.ErrorCode.None);
			}
		}

		private static SweepstakePromotionInfo parse_sweepstake(Dictionary<string, object> sweepstake_info)
		{
			SweepstakePromotionInfo result = new SweepstakePromotionInfo();

			if (sweepstake_info == null)
			{
				return result;
			}

			// Runs before any other check, so an entry that later fails for another reason, such
			// as an unknown guid or missing name, can still have set the shared baseline.
			if (!parse_promotional_info(sweepstake_info))
			{
				return result;
			}

			object obj_value;
			sweepstake_info.TryGetValue(KEY_SWEEPSTAKES_GUID, out obj_value);
			string sweepstake_guid = obj_value as string;

			// Only sweepstakes the manager already lists as active are accepted; the guid from the
			// reply is matched against them.
			Sweepstake info = Singleton<SweepstakesManager>.Instance.CurrentActiveSweepstakes.Find(x => x.SweepstakeGUID == sweepstake_guid);

			if (info == null)
			{
				return result;
			}

			// Type is set before the name, rewards and entry-limit checks, so an entry rejected by
			// those checks still returns with Type filled but no Name.
			result.Type = info.Type;

			string display_name;
			int max_entries_per_drawing = 0;
			List<RewardTierInfo> rewards_info = new List<RewardTierInfo>();

			sweepstake_info.TryGetValue(KEY_DISPLAY_NAME, out obj_value);
			display_name = obj_value as string;
			if (string.IsNullOrEmpty(display_name))
			{
				return result;
			}

			sweepstake_info.TryGetValue(KEY_REWARDS, out obj_value);
			List<object> rewards_list = obj_value as List<object>;
			if (!rewards_list.is_null_or_empty())
			{
				rewards_info = parse_rewards(rewards_list.Select(x => x as Dictionary<string, object>).ToList());
			}

			if (rewards_info.is_null_or_empty())
			{
				return result;
			}

			// The entry-limit key must be present, but a value of another type leaves the limit at
			// 0. A double is truncated, so 12.9 becomes 12.
			if (!sweepstake_info.TryGetValue(KEY_MAX_ENTRIES_PER_DRAWING, out obj_value))
			{
				return result;
			}

			if (obj_value is int)
			{
				max_entries_per_drawing = (int)obj_value;
			}
			else if (obj_value is double)
			{
				max_entries_per_drawing = (int)(double)obj_value;
			}
			else if (obj_value is string)
			{
				int.TryParse(obj_value as string, out max_entries_per_drawing);
			}

			result.Name = display_name;
			result.MaxEntries = max_entries_per_drawing;
			// Total winners is the sum over the accepted tiers, so tiers with 1 and 3 winners give
			// 4.
			result.TotalWinners = rewards_info.Select(x => x.NumWinners).ToArray().Sum();
			result.NumRewardTiers = rewards_info.Count;
			result.RewardTierInfo = rewards_info;
			return result;
		}

		/// <summary>
		/// Returns true only when both dates parse and every promotion-wide value matches the
		/// baseline built from earlier entries. The first entry to reach the comparison sets that
		/// baseline, so it is compared against nothing and passes.
		/// </summary>
		private static bool parse_promotional_info(Dictionary<string, object> sweepstake_info)
		{
			if (sweepstake_info.is_null_or_empty())
			{
				return false;
			}

			Dictionary<SweepstakesManager.PlayerValueType, object> sweepstake_required_values = new Dictionary<SweepstakesManager.PlayerValueType, object>();
			string promotion_type;
			string promotion_rules;
			string promotion_disclosure;
			DateTime promotion_start_date;
			DateTime promotion_end_date;
			object obj_value;

			// A requirement key that is absent is simply left out of this entry's map.
			foreach (KeyValuePair<SweepstakesManager.PlayerValueType, string> pair in KEYS_PLAYER_VALUE_REQUIREMENT_TYPES)
			{
				if (sweepstake_info.TryGetValue(pair.Value, out obj_value))
				{
					sweepstake_required_values[pair.Key] = obj_value;
				}
			}

			sweepstake_info.TryGetValue(KEY_PROMOTION_TYPE, out obj_value);
			promotion_type = obj_value as string;
			sweepstake_info.TryGetValue(KEY_PROMOTION_RULES, out obj_value);
			promotion_rules = obj_value as string;
			sweepstake_info.TryGetValue(KEY_PROMOTION_DISCLOSURE, out obj_value);
			promotion_disclosure = obj_value as string;

			sweepstake_info.TryGetValue(KEY_PROMOTION_START_DATE, out obj_value);
			// Both dates must be strings in exactly this invariant-culture format. A missing or
			// non-string value becomes null and fails the parse, and such an entry leaves the
			// baseline untouched.
			if (!DateTime.TryParseExact(obj_value as string, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out promotion_start_date))
			{
				return false;
			}

			sweepstake_info.TryGetValue(KEY_PROMOTION_END_DATE, out obj_value);
			if (!DateTime.TryParseExact(obj_value as string, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out promotion_end_date))
			{
				return false;
			}

			bool available_to_user = true;

			// Only keys already in the baseline are compared. A missing value reads as null, and
			// boxed values compare by type, so an int 5 does not equal a double 5.0.
			foreach (KeyValuePair<SweepstakesManager.PlayerValueType, object> pair in s_required_game_values)
			{
				object sweepstake_value;
				sweepstake_required_values.TryGetValue(pair.Key, out sweepstake_value);

				if (!object.Equals(sweepstake_value, pair.Value))
				{
					available_to_user = false;
				}
			}

			// Any one mismatch marks the entry as unavailable, but the loop still checks the rest
			// so that the baseline update below always runs.
			if (!string.IsNullOrEmpty(s_promotion_type) && s_promotion_type != promotion_type)
			{
				available_to_user = false;
			}
			if (!string.IsNullOrEmpty(s_promotional_rules_url) && s_promotional_rules_url != promotion_rules)
			{
				available_to_user = false;
			}
			if (!string.IsNullOrEmpty(s_disclosure_text) && s_disclosure_text != promotion_disclosure)
			{
				available_to_user = false;
			}
			if (s_promotional_start_date != null && s_promotional_start_date != promotion_start_date)
			{
				available_to_user = false;
			}
			if (s_promotional_end_date != null && s_promotional_end_date != promotion_end_date)
			{
				available_to_user = false;
			}

			// The ?? operator fills only empty baseline fields, so the first entry that parses
			// wins and later entries never overwrite it.
			s_promotion_type = s_promotion_type ?? promotion_type;
			s_promotional_rules_url = s_promotional_rules_url ?? promotion_rules;
			s_disclosure_text = s_disclosure_text ?? promotion_disclosure;
			s_promotional_start_date = s_promotional_start_date ?? promotion_start_date;
			s_promotional_end_date = s_promotional_end_date ?? promotion_end_date;

			foreach (KeyValuePair<SweepstakesManager.PlayerValueType, object> pair in sweepstake_required_values)
			{
				// Requirements that are new to the baseline are added even from a rejected entry,
				// and later entries are then held to them.
				if (!s_required_game_values.ContainsKey(pair.Key))
				{
					s_required_game_values[pair.Key] = pair.Value;
				}
			}

			return available_to_user;
		}

		/// <summary>
		/// Builds the reward tiers and skips any tier that has no identifier, no usable tier
		/// number, zero winners, or no valid rewards, rather than failing the whole list.
		/// </summary>
		private static List<RewardTierInfo> parse_rewards(List<Dictionary<string, object>> rewards_info)
		{
			List<RewardTierInfo> result = new List<RewardTierInfo>();

			if (rewards_info.is_null_or_empty())
			{
				return result;
			}

			foreach (Dictionary<string, object> reward_info in rewards_info)
			{
				if (reward_info == null)
				{
					continue;
				}

				object obj_value;
				// Keeping -1 marks a tier value whose type is not int, double or string. An
				// unparseable string instead gives 0, because int.TryParse writes 0 when it fails.
				int tier = -1;
				int num_winners = 0;
				List<RewardInfo> rewards = new List<RewardInfo>();

				reward_info.TryGetValue(KEY_REWARD_TIER_IDENTIFIER, out obj_value);
				string identifier = obj_value as string;
				if (string.IsNullOrEmpty(identifier))
				{
					continue;
				}

				if (!reward_info.TryGetValue(KEY_REWARD_TIER, out obj_value))
				{
					continue;
				}

				if (obj_value is int)
				{
					tier = (int)obj_value;
				}
				else if (obj_value is double)
				{
					tier = (int)(double)obj_value;
				}
				else if (obj_value is string)
				{
					int.TryParse(obj_value as string, out tier);
				}

				if (tier == -1)
				{
					continue;
				}

				if (!reward_info.TryGetValue(KEY_REWARD_NUMBER_OF_WINNERS, out obj_value))
				{
					continue;
				}

				if (obj_value is int)
				{
					num_winners = (int)obj_value;
				}
				else if (obj_value is double)
				{
					num_winners = (int)(double)obj_value;
				}
				else if (obj_value is string)
				{
					int.TryParse(obj_value as string, out num_winners);
				}

				// Only a count of zero is rejected; a negative count passes through and reduces
				// TotalWinners.
				if (num_winners == 0)
				{
					continue;
				}

				List<Dictionary<string, object>> rewards_list = null;
				reward_info.TryGetValue(KEY_REWARDS, out obj_value);
				List<object> rewards_list_value = obj_value as List<object>;
				if (!rewards_list_value.is_null_or_empty())
				{
					rewards_list = rewards_list_value.Select(x => x as Dictionary<string, object>).ToList();
				}

				if (rewards_list.is_null_or_empty())
				{
					continue;
				}

				// Each reward needs a non-empty type and a non-zero amount. A double amount is
				// truncated, so 0.5 becomes 0 and is skipped.
				for (int i = 0; i < rewards_list.Count; ++i)
				{
					Dictionary<string, object> reward = rewards_list[i];

					if (reward == null)
					{
						continue;
					}

					string type;
					int amount = 0;

					reward.TryGetValue(KEY_REWARD_TYPE, out obj_value);
					type = obj_value as string;
					if (string.IsNullOrEmpty(type))
					{
						continue;
					}

					if (!reward.TryGetValue(KEY_REWARD_AMOUNT, out obj_value))
					{
						continue;
					}

					if (obj_value is int)
					{
						amount = (int)obj_value;
					}
					else if (obj_value is double)
					{
						amount = (int)(double)obj_value;
					}
					else if (obj_value is string)
					{
						int.TryParse(obj_value as string, out amount);
					}

					if (amount == 0)
					{
						continue;
					}

					rewards.Add(new RewardInfo(type, amount));
				}

				// A tier whose rewards were all rejected is dropped.
				if (rewards.is_null_or_empty())
				{
					continue;
				}

				result.Add(new RewardTierInfo(tier, identifier, rewards, num_winners));
			}

			return result;
		}

		/// <summary>
		/// Reports a failure to listeners with a null result and records a metric that carries the
		/// error code name in its Error field.
		/// </summary>
		private static void on_get_promotion_info_result(SweepstakesApiRelay.ErrorCode error_code)
		{
			if (on_get_promotion_info_finished != null)
			{
				on_get_promotion_info_finished(null, error_code);
			}

			Metrics.track_event_normal(new MetricEventData(
				metric_type_base: "GetPromotionInfo",
				category: "CyleBex",
				subcategory: "Sweepstakes",
				flag_fields: new Dictionary<string, string> { { "Error", error_code.ToString() } }
			));
		}
	}
}
