using UnityEngine;

/// <summary>
/// A metrics adapter as an asset, listed in the MetricsAdapterConfig asset.
/// </summary>
public abstract class MetricsAdapterBase : ScriptableObject, IMetricsAdapter
{
	public abstract string AdapterName { get; }

	public virtual bool AcceptsQueuedEvents
	{
		get { return true; }
	}

	public abstract void init(string advertiser_id, bool new_player, bool test_mode);

	public abstract void track_event(MetricEventData event_data);

	public abstract bool can_send_event();

	/// <summary>
	/// Adapters that sample their events keep the threshold; the others send every event.
	/// </summary>
	public virtual void set_random_sampling_threshold(int threshold)
	{
	}

	public virtual void set_user_id(string user_id)
	{
	}
}
