/*
 * Base for leaderboard adapter assets: a ScriptableObject whose subclasses supply each
 * ILeaderboardsAdapter operation, so adapters can be listed in the config asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class LeaderboardsAdapterBase : ScriptableObject, ILeaderboardsAdapter
{
	public abstract void init();

	public abstract void post_score(Dictionary<string, int> level_value_pairs);

	public abstract void show_leaderboards(string board = null);

	public abstract List<string> get_loaded_level_ids();

	public abstract List<LevelUserScorePair> get_level_leaderboard(string level_id);

	public abstract int get_user_num_levels_completed(string user_id);

	public abstract int get_user_time_of_last_session(string user_id);

	/// <summary>
	/// Events default to empty accessors, so subscribing does nothing unless a subclass overrides
	/// them.
	/// </summary>
	public virtual event Action<string> LeaderboardsLoadedEvent
	{
		add { }

		remove { }
	}

	public virtual event Action<string> PostSuccessEvent
	{
		add { }

		remove { }
	}

	public virtual event Action<string, string> PostFailEvent
	{
		add { }

		remove { }
	}

	/// <summary>
	/// Empty by default; the manager selects adapters by this name.
	/// </summary>
	public virtual string AdapterName => string.Empty;
}
