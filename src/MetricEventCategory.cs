/// <summary>
/// The primary type of an event built from a category and a MetricEventType.
/// </summary>
public enum MetricEventCategory
{
	Variables,
}
