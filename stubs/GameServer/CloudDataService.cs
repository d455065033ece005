// Stands for the cloud save server (cloud_data.php, by `ActionType`): the saves of each account kept in
// memory by type. get_header lists each type's saves (save_id, app_version, Timestamp); get_save_data
// answers a save's data with the checksum stored with it; post_save_data refuses data that does not
// match its checksum, keeps it under a new id and answers the stored checksum. Every answer holds the
// request as received (send_data) beside its result (return_data). The account is the one the
// request's session token belongs to (AccountOf).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public static class CloudDataService
{
    public const int MISSING_DATA = 11, INVALID_DATA = 12, TOKEN_INVALID = 17;

    public class Save
    {
        public string Id, Type, AppVersion, Data, Checksum;
        public long Timestamp;
    }

    /// <summary> The saves of each account (by its id), oldest first. </summary>
    public static readonly Dictionary<string, List<Save>> Saves = new Dictionary<string, List<Save>>();

    /// <summary> The id of the account a session token belongs to; null for an unknown token. </summary>
    public static Func<string, string> AccountOf = (token) => null;

    public static void add_routes()
    {
        add("get_header", get_header);
        add("get_save_data", get_save_data);
        add("post_save_data", post_save_data);
    }

    private static void add(string action, HttpServer.Handler handler)
    {
        HttpServer.route("cloud_data.php", action, (data) => { lock (Saves) { return handler(data); } });
    }

    private static Dictionary<string, object> get_header(Dictionary<string, object> data)
    {
        var header = new Dictionary<string, object>();
        foreach (var save in saves(data))
        {
            if (!header.ContainsKey(save.Type)) { header[save.Type] = new List<object>(); }
            ((List<object>)header[save.Type]).Add(new Dictionary<string, object> { { "save_id", save.Id }, { "app_version", save.AppVersion }, { "Timestamp", save.Timestamp } });
        }
        return answer(data, "header", header);
    }

    private static Dictionary<string, object> get_save_data(Dictionary<string, object> data)
    {
        var save = saves(data).FirstOrDefault(s => s.Type == required(data, "save_label") && s.Id == required(data, "save_id"));
        if (save == null) { throw new ServerError(INVALID_DATA, "No such save"); }
        return answer(data, "save_data", save.Data, "checksum", save.Checksum);
    }

    private static Dictionary<string, object> post_save_data(Dictionary<string, object> data)
    {
        var list = saves(data);
        var save = new Save { Id = Guid.NewGuid().ToString("N"), Type = required(data, "save_label"), AppVersion = required(data, "Build"), Data = required(data, "save_data"), Checksum = required(data, "checksum") };
        if (CryptoUtilities.gc_md5(save.Data) != save.Checksum) { throw new ServerError(INVALID_DATA, "Checksum does not match the data"); }
        // Each save of a type is later than the one before, also within one second.
        save.Timestamp = Math.Max(DateTimeOffset.UtcNow.ToUnixTimeSeconds(), list.Where(s => s.Type == save.Type).Select(s => s.Timestamp + 1).DefaultIfEmpty().Max());
        list.Add(save);
        Console.WriteLine("[cloud_data] " + save.Type + " save " + save.Id + " (" + save.Data.Length + " chars) kept");
        return answer(data, "checksum", save.Checksum, "save_id", save.Id);
    }

    /// <summary> The saves of the account the request's session token belongs to. </summary>
    private static List<Save> saves(Dictionary<string, object> data)
    {
        string account = AccountOf(data.GetValueOrDefault("session_token") as string ?? "");
        if (account == null) { throw new ServerError(TOKEN_INVALID, "Invalid session token"); }
        if (!Saves.ContainsKey(account)) { Saves[account] = new List<Save>(); }
        return Saves[account];
    }

    private static string required(Dictionary<string, object> data, string key)
    {
        string value = Convert.ToString(data.GetValueOrDefault(key), CultureInfo.InvariantCulture);
        if (string.IsNullOrEmpty(value)) { throw new ServerError(MISSING_DATA, "Missing " + key); }
        return value;
    }

    private static Dictionary<string, object> answer(Dictionary<string, object> data, params object[] pairs)
    {
        var result = new Dictionary<string, object>();
        for (int i = 0; i < pairs.Length; i += 2) { result[(string)pairs[i]] = pairs[i + 1]; }
        return new Dictionary<string, object> { { "send_data", data }, { "return_data", result } };
    }
}
