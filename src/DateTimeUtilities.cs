using System;

/// <summary> Conversions between DateTime and the Unix epoch timestamps the services exchange. </summary>
public static class DateTimeUtilities
{
    public static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary> Whole seconds since the epoch, UTC, as a numeric string. </summary>
    public static string get_epoch_utc_timestamp()
    {
        return ((long)get_epoch_utc_timestamp_double()).ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary> Seconds since the epoch, UTC. </summary>
    public static double get_epoch_utc_timestamp_double()
    {
        return (DateTime.UtcNow - UNIX_EPOCH).TotalSeconds;
    }

    /// <summary> Milliseconds since the epoch, UTC. </summary>
    public static long get_milliseconds_since_epoch()
    {
        return (long)(DateTime.UtcNow - UNIX_EPOCH).TotalMilliseconds;
    }
}
