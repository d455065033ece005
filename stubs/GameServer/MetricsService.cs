// Stands for the metrics server (gcmetrics.php): push_metrics keeps each packet's events in memory,
// prints what it received and answers the packet's id.
using System;
using System.Collections.Generic;

public static class MetricsService
{
    public const int MISSING_DATA = 49;
    public const int MISSING_DEVICE_ID = 50;

    /// <summary> The packets received, each as sent: {"header":{...},"events_block":[...]}. </summary>
    public static readonly List<Dictionary<string, object>> Packets = new List<Dictionary<string, object>>();

    /// <summary> The ids of the packets refused while FailureCode was set. </summary>
    public static readonly List<string> Refused = new List<string>();

    /// <summary> While set, pushes are refused with this server error code (46: the store is down). </summary>
    public static int? FailureCode;

    public static void add_routes()
    {
        HttpServer.route("gcmetrics.php", "push_metrics", push_metrics);
    }

    private static Dictionary<string, object> push_metrics(Dictionary<string, object> data)
    {
        object value;
        if (!data.TryGetValue("device_id", out value) || string.IsNullOrEmpty(value as string)) { throw new ServerError(MISSING_DEVICE_ID, "Missing device_id"); }
        data.TryGetValue("data", out value);
        var packet = (value as string)?.dictionary_from_json();
        var events = packet == null ? null : packet.GetValueOrDefault("events_block") as List<object>;
        if (events == null) { throw new ServerError(MISSING_DATA, "Missing data"); }
        if (FailureCode.HasValue)
        {
            lock (Packets) { Refused.Add(data["packet_id"] as string); }
            Console.WriteLine("[gcmetrics] packet " + data["packet_id"] + " refused: " + FailureCode);
            throw new ServerError(FailureCode.Value, "Metrics store unavailable");
        }

        var names = new List<string>();
        foreach (var e in events) { names.Add((e as Dictionary<string, object>)?.GetValueOrDefault("name") as string); }
        lock (Packets) { Packets.Add(packet); }
        Console.WriteLine("[gcmetrics] packet " + data["packet_id"] + " (" + events.Count + " events): " + string.Join(", ", names));
        return new Dictionary<string, object> { { "packet_id", data["packet_id"] } };
    }
}
