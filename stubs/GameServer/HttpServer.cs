// Stands for the game's HTTP servers (core.php, gcmetrics.php, cloud_data.php, ...): HTTP on
// 127.0.0.1 speaking the plain wire protocol of GCServerCall. A request carries its data as a JSON
// body and, in the query, the app id, a nonce, the revision and `key`: the crypt hash over the body's
// keys, the body's md5 and the other query values, salted with its own first two characters. A reply
// is {"data":{...},"server_time":"...","key":"..."} signed the same way over the data's keys and the
// md5 of the reply without its key, or {"err":{"code":N,"msg":"..."}}. Services add their answers by
// path and `action` (route); each answer is computed from the request and the service's state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class HttpServer
{
    public const int MISSING_KEY = 11;
    public const int INVALID_JSON = 13;
    public const int INVALID_KEY = 14;
    public const int MISSING_ACTION = 16;
    public const int SERVER_ERROR = 46;
    public const int INVALID_ACTION = 48;

    /// <summary> An answer computed from the request's data; throw ServerError to answer an `err`. </summary>
    public delegate Dictionary<string, object> Handler(Dictionary<string, object> data);

    private static readonly Dictionary<string, Handler> s_routes = new Dictionary<string, Handler>();

    public static void route(string path, string action, Handler handler)
    {
        lock (s_routes) { s_routes[path + "?" + action] = handler; }
    }

    /// <summary> Serves on 127.0.0.1 at the port until the process ends; returns the running server. </summary>
    public static WebApplication start(int port)
    {
        MetricsService.add_routes();
        CloudDataService.add_routes();
        AccountsService.add_routes();
        SweepstakesService.add_routes();
        PredictionService.add_routes();
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, port));
        var app = builder.Build();
        app.Run(async (context) =>
        {
            if (await AccountsService.serve(context)) { return; }
            string body = await new StreamReader(context.Request.Body, Encoding.UTF8).ReadToEndAsync();
            string reply = answer(context.Request.Path.Value.TrimStart('/'), context.Request.QueryString.Value, body);
            context.Response.ContentType = "application/json";
            await context.Response.WriteAsync(reply);
        });
        app.Start();
        return app;
    }

    /// <summary> The reply to one request: path, raw query ("?&amp;a=1&amp;key=..") and body. </summary>
    public static string answer(string path, string query, string body)
    {
        var values = new List<string>();
        string key = null;
        foreach (string pair in (query ?? string.Empty).TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int at = pair.IndexOf('=');
            string value = at < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(at + 1));
            if ((at < 0 ? pair : pair.Substring(0, at)) == "key") { key = value; } else { values.Add(value); }
        }
        if (string.IsNullOrEmpty(key)) { return error(MISSING_KEY, "Missing key"); }

        var data = string.IsNullOrEmpty(body) ? new Dictionary<string, object>() : MiniJsonExtensions.dictionary_from_json(body);
        if (data == null) { return error(INVALID_JSON, "Invalid JSON"); }
        var keys = new List<string>(data.Keys);
        if (!string.IsNullOrEmpty(body)) { keys.Add(CryptoUtilities.gc_md5(body)); }
        keys.AddRange(values);
        if (CryptoUtilities.gc_hash_crypt(key, keys.ToArray()) != key) { return error(INVALID_KEY, "Invalid key"); }

        object action;
        if (!data.TryGetValue("action", out action)) { data.TryGetValue("ActionType", out action); }
        if (!(action is string)) { return error(MISSING_ACTION, "Missing action"); }
        Handler handler;
        lock (s_routes) { s_routes.TryGetValue(path + "?" + action, out handler); }
        if (handler == null) { return error(INVALID_ACTION, "Invalid action " + path + " " + action); }
        try
        {
            return signed(handler(data));
        }
        catch (ServerError e)
        {
            return error(e.Code, e.Message);
        }
        catch (Exception e)
        {
            Console.WriteLine("[server] " + path + " " + action + ": " + e);
            return error(SERVER_ERROR, e.Message);
        }
    }

    /// <summary> The answer of the route of the data's action (the data of an encrypted call). </summary>
    public static Dictionary<string, object> handle(string path, Dictionary<string, object> data)
    {
        Handler handler;
        lock (s_routes) { s_routes.TryGetValue(path + "?" + (data.GetValueOrDefault("action") ?? data.GetValueOrDefault("ActionType")), out handler); }
        if (handler == null) { throw new ServerError(INVALID_ACTION, "Invalid action " + path); }
        return handler(data);
    }

    private static string signed(Dictionary<string, object> data)
    {
        string unsigned = "{\"data\":" + data.to_json() + ",\"server_time\":\"" + DateTimeOffset.UtcNow.ToString("o") + "\"}";
        var keys = new List<string>(data.Keys) { CryptoUtilities.gc_md5(unsigned) };
        string key = CryptoUtilities.gc_hash_crypt(CryptoUtilities.generate_crypt_salt(), keys.ToArray());
        return unsigned.Substring(0, unsigned.Length - 1) + ",\"key\":\"" + key + "\"}";
    }

    private static string error(int code, string message)
    {
        return new Dictionary<string, object> { { "err", new Dictionary<string, object> { { "code", code }, { "msg", message } } } }.to_json();
    }
}

/// <summary> An `err` answer: the service's error code and message. </summary>
public class ServerError : Exception
{
    public int Code { get; private set; }

    public ServerError(int code, string message) : base(message) { Code = code; }
}
