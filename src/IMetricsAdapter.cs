/// <summary>
/// A metrics service that Metrics fans its events out to.
/// </summary>
public interface IMetricsAdapter
{
	string AdapterName { get; }

	/// <summary>
	/// Whether the events tracked before Metrics.initialize are replayed to this adapter.
	/// </summary>
	bool AcceptsQueuedEvents { get; }

	void init(string advertiser_id, bool new_player, bool test_mode);

	void track_event(MetricEventData event_data);

	bool can_send_event();

	void set_random_sampling_threshold(int threshold);

	void set_user_id(string user_id);
}
