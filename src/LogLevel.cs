/// <summary> How much the log shows, from nothing to everything; each level includes the ones before it. </summary>
public enum LogLevel
{
    LogNone,
    LogError,
    LogWarning,
    LogDebug,
    LogVerbose
}
