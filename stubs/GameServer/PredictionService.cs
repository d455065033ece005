// Stands for the real-time prediction service behind core.php: `skynet/proxy` scores the events a
// model sent (event_data: the model's buffers by parameter, 5000 the event names and 5002 their
// timestamps) and answers its `result`; the reports received are kept in memory and printed.
using System;
using System.Collections.Generic;

public static class PredictionService
{
    public const int MISSING_DATA = 11;
    public const int INVALID_OPERATION = 13;

    /// <summary> The requests received, each as sent (model, version, event_data, ...). </summary>
    public static readonly List<Dictionary<string, object>> Reports = new List<Dictionary<string, object>>();

    public static void add_routes()
    {
        HttpServer.route("core.php", "skynet/proxy", skynet_proxy);
    }

    private static Dictionary<string, object> skynet_proxy(Dictionary<string, object> data)
    {
        string model = data.GetValueOrDefault("model") as string;
        var events = (data.GetValueOrDefault("event_data") as string)?.dictionary_from_json();
        var names = events?.GetValueOrDefault("5000") as List<object>;
        var times = events?.GetValueOrDefault("5002") as List<object>;
        if (string.IsNullOrEmpty(model) || names == null || names.Count == 0 || times == null) { throw new ServerError(MISSING_DATA, "Missing data"); }
        if (model != "churn") { throw new ServerError(INVALID_OPERATION, "Unknown model " + model); }

        // Churn: the likelier the fewer events a minute the buffers hold.
        double minutes = Math.Max((Convert.ToDouble(times[times.Count - 1]) - Convert.ToDouble(times[0])) / 60.0, 1.0);
        double score = Math.Round(1.0 / (1.0 + names.Count / minutes), 4);
        lock (Reports) { Reports.Add(data); }
        Console.WriteLine("[prediction] " + model + " " + data.GetValueOrDefault("version") + ": " + names.Count + " events, churn " + score);
        var result = new Dictionary<string, object> { { "model", model }, { "version", data.GetValueOrDefault("version") }, { "events", names.Count }, { "value", score } };
        return new Dictionary<string, object> { { "result", result } };
    }
}
