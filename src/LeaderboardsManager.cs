/*
 * Coordinates every configured leaderboard adapter from one static entry point. initialize must
 * run before the other methods, since they all read the adapter collection it sets. It calls init
 * on each adapter and subscribes private listeners that forward adapter events to the public
 * static delegates. Posting fans out to all adapters or only to named ones, while queries return
 * the first usable answer in config order, falling back to an empty list or zero.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

/// <summary>
/// Immutable pairing of a user ID with that user's score on one level.
/// </summary>
public struct LevelUserScorePair
{
	public readonly string ID;

	public readonly int Score;

	public LevelUserScorePair(string user_id, int level_score)
	{
		ID = user_id;
		Score = level_score;
	}
}

public static class LeaderboardsManager
{
	/// <summary>
	/// Adapters return these negative codes from the integer queries; the manager treats any
	/// negative result as no answer and asks the next adapter.
	/// </summary>
	public const int ERROR_CODE_NO_DATA_FOUND = -1;

	public const int ERROR_CODE_NO_PLAYER_FOUND = -2;

	public static Action<string> s_data_loaded_event = null;

	public static Action<string> s_post_success_event = null;

	public static Action<string, string> s_post_fail_event = null;

	private static ReadOnlyCollection<LeaderboardsAdapterBase> s_leaderboards_adapters;

	public static void initialize()
	{
		s_leaderboards_adapters = LeaderboardsAdapterConfig.LeaderboardsAdapters;

		foreach (ILeaderboardsAdapter leaderboards_adapter in s_leaderboards_adapters)
		{
			leaderboards_adapter.init();
			leaderboards_adapter.LeaderboardsLoadedEvent += on_leaderboards_loaded_listener;
			leaderboards_adapter.PostSuccessEvent += on_post_success_listener;
			leaderboards_adapter.PostFailEvent += on_post_fail_listener;
		}
	}

	public static void post_score(Dictionary<string, int> level_value_pairs, List<string> adapters = null)
	{
		// An empty batch returns before any adapter is touched.
		if (level_value_pairs.Count == 0)
		{
			return;
		}

		var filtered_leaderboards_adapters = s_leaderboards_adapters.ToList();
		// A null name list means every adapter. Otherwise only adapters whose AdapterName is in
		// the list are posted to: a list of just "A" reaches only the adapter named A, and unknown
		// names match nothing.
		if (adapters != null)
		{
			filtered_leaderboards_adapters = filtered_leaderboards_adapters.FindAll(x => adapters.Contains(x.AdapterName));
		}

		foreach (ILeaderboardsAdapter leaderboards_adapter in filtered_leaderboards_adapters)
		{
			leaderboards_adapter.post_score(level_value_pairs);
		}
	}

	public static void show_leaderboards(string adapter_name, string leaderboard = null)
	{
		// Uses an exact, case-sensitive name match and takes the first adapter found; no match
		// does nothing.
		var adapter = s_leaderboards_adapters.ToList().Find(x => x.AdapterName == adapter_name);
		if (adapter == null) return;
		adapter.show_leaderboards(leaderboard);
	}

	public static List<string> get_loaded_level_ids()
	{
		foreach (ILeaderboardsAdapter leaderboards_adapter in s_leaderboards_adapters)
		{
			List<string> list = leaderboards_adapter.get_loaded_level_ids();

			// A null list means that adapter has no data, so the next one is asked.
			if (list != null)
			{
				return list;
			}
		}

		return new List<string>();
	}

	public static List<LevelUserScorePair> get_level_leaderboard(string level_id)
	{
		foreach (ILeaderboardsAdapter leaderboards_adapter in s_leaderboards_adapters)
		{
			List<LevelUserScorePair> id_score_pairs = leaderboards_adapter.get_level_leaderboard(level_id);

			if (id_score_pairs != null)
			{
				return id_score_pairs;
			}
		}

		return new List<LevelUserScorePair>();
	}

	public static int get_user_num_levels_completed(string user_id)
	{
		bool found_player = false;

		foreach (ILeaderboardsAdapter leaderboards_adapter in s_leaderboards_adapters)
		{
			var output = leaderboards_adapter.get_user_num_levels_completed(user_id);
			// For example, results of -2 then 5 return 5; if every adapter returns a negative
			// value, 0 is returned.
			if (output >= 0)
			{
				return output;
			}
			if (output == ERROR_CODE_NO_PLAYER_FOUND)
			{
				found_player = true;
			}
		}

		if (found_player)
		{
			return 0;
		}

		return 0;
	}

	public static int get_user_time_of_last_session(string user_id)
	{
		bool found_player = false;

		foreach (ILeaderboardsAdapter leaderboards_adapter in s_leaderboards_adapters)
		{
			var output = leaderboards_adapter.get_user_time_of_last_session(user_id);
			// The first non-negative value wins; if there is none, the result is
			// DateTime.MinValue.Second, which is 0.
			if (output >= 0)
			{
				return output;
			}
			if (output == ERROR_CODE_NO_PLAYER_FOUND)
			{
				found_player = true;
			}
		}

		if (found_player)
		{
			return DateTime.MinValue.Second;
		}

		return DateTime.MinValue.Second;
	}

	private static void on_leaderboards_loaded_listener(string adapter_name)
	{
		// Null-checked so that events with no subscribers are dropped.
		if (s_data_loaded_event != null)
		{
			s_data_loaded_event(adapter_name);
		}
	}

	private static void on_post_success_listener(string adapter_name)
	{
		if (s_post_success_event != null)
		{
			s_post_success_event(adapter_name);
		}
	}

	private static void on_post_fail_listener(string adapter_name, string error)
	{
		if (s_post_fail_event != null)
		{
			s_post_fail_event(adapter_name, error);
		}
	}
}
