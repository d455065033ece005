/// <summary>
/// How important an event is; Metrics drops events below its MetricsLevel.
/// </summary>
public enum MetricsLevel
{
	None,
	Debug,
	Low,
	Normal,
	High,
	Vital,
}
