/// <summary>
/// The name of an event built from a MetricEventCategory and a type.
/// </summary>
public enum MetricEventType
{
	ABTest,
}
