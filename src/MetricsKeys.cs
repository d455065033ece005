/*
 * Shared key names for metric event data; add_global_event_data ignores any key in RESERVED_KEYS,
 * here Value and TimeInApp.
 */
using System.Collections.Generic;


public static class MetricsKeys
{
    public const string VALUE = "Value";
    public const string TIME_IN_APP = "TimeInApp";
    public const string SEQUENCE_ID = "SequenceID";
    public const string EVENT_APP_ADDED = "AppAdded";

    public static readonly HashSet<string> RESERVED_KEYS = new HashSet<string>()
    {
        VALUE,
        TIME_IN_APP
    };
}
