// Stands for the accounts part of the core server (core.php: account/*, session/*, debug/account/*,
// secure_system/get_nonce), the encrypted bodies of the core calls, and the heartbeat host. Accounts,
// sessions, session keys and nonces are kept in memory. create/login/token_renew hand out this server's
// RSA public key; session/keys brings the client's AES and HMAC keys under it; an encrypted call
// (Authorization "gcst=<token>;gcv=<base64 of version, hash length, HMAC>", body IV + AES-CBC) is
// checked, decrypted, answered by the route of its action and its reply encrypted and signed the same way.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

public static class AccountsService
{
    // The codes of AccountsApiRelay.ErrorCode.
    private const int INVALID_KEY = 6, MISSING_DATA = 11, INVALID_DATA = 12, TOKEN_INVALID = 17, USER_EXISTS = 18, USER_DOESNT_EXIST = 19;

    private static readonly Dictionary<string, string> SERVICE_ID_KEYS = new Dictionary<string, string>
    {
        { "facebook_id", "Facebook" }, { "gamecenter_id", "GameCenter" }, { "gpgs_id", "GooglePlayGames" }
    };

    private class Account
    {
        public string GCID, Username, PasswordHash, DisplayName = "Anonymous";
        public int Sessions;
        public readonly Dictionary<string, string> Links = new Dictionary<string, string>();
    }

    private static readonly object s_lock = new object();
    private static readonly RSA s_rsa = RSA.Create(2048);
    private static readonly List<Account> s_accounts = new List<Account>();
    private static readonly Dictionary<string, Account> s_sessions = new Dictionary<string, Account>();
    private static readonly Dictionary<string, byte[][]> s_keys = new Dictionary<string, byte[][]>();
    private static readonly Dictionary<string, string> s_nonces = new Dictionary<string, string>();

    /// <summary> Each heartbeat received, as posted. </summary>
    public static readonly List<string> Heartbeats = new List<string>();

    public static void add_routes()
    {
        CloudDataService.AccountOf = (token) => { lock (s_lock) { return s_sessions.TryGetValue(token ?? "", out Account account) ? account.GCID : null; } };
        add("account/username_check", (d) => free(text(d, "username")) ? reply("valid_user", true) : reply("valid_user", false, "suggested", suggest(text(d, "username"))));
        add("account/create", create);
        add("account/login", (d) => start_session(find_login(d), d));
        add("account/token_renew", renew);
        add("account/logout", (d) => { s_sessions.Remove(text(d, "session_token") ?? ""); return reply(); });
        add("account/add_social_link", attach);
        add("account/change_display_name", (d) => reply("player_name", session(d).DisplayName = required(d, "player_name")));
        add("account/change_password", change_password);
        add("account/account_discrepancy", discrepancy);
        add("session/start", (d) => reply("sessions", ++session(d).Sessions));
        add("session/keys", keys);
        add("debug/account/remove_social_link", remove_links);
        add("debug/account/detach_social_account", (d) => { s_accounts.ForEach(a => remove_where(a.Links, required(d, "social_account_id"))); return reply(); });
        add("secure_system/get_nonce", nonce);
    }

    /// <summary> True when the nonce was given out to this session for this action; it is used up. </summary>
    public static bool use_nonce(string session_token, string action, string nonce)
    {
        lock (s_lock) { return nonce != null && s_nonces.Remove(nonce, out string owner) && owner == session_token + " " + action; }
    }

    /// <summary> Answers the heartbeat host and encrypted calls; false for every other request. </summary>
    public static async Task<bool> serve(HttpContext context)
    {
        var body = new MemoryStream();
        if (context.Request.Host.Host.StartsWith("heartbeat"))
        {
            await context.Request.Body.CopyToAsync(body);
            string beat = Encoding.UTF8.GetString(body.ToArray());
            lock (Heartbeats) { Heartbeats.Add(beat); }
            Console.WriteLine("[server] heartbeat " + beat);
            await context.Response.WriteAsync("1");
            return true;
        }
        string authorization = context.Request.Headers.Authorization;
        if (authorization == null || !authorization.StartsWith("gcst="))
        {
            return false;
        }
        await context.Request.Body.CopyToAsync(body);
        byte[] answer = encrypted(context.Request.Path.Value.TrimStart('/'), authorization, body.ToArray(), out bool binary);
        context.Response.ContentType = binary ? "application/x-binary" : "application/json";
        await context.Response.Body.WriteAsync(answer);
        return true;
    }

    private static byte[] encrypted(string path, string authorization, byte[] body, out bool binary)
    {
        binary = false;
        var parts = authorization.Split(';').Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");
        byte[][] keys;
        lock (s_lock) { s_keys.TryGetValue(parts["gcst"], out keys); }
        if (keys == null) { return error(TOKEN_INVALID, "No session keys for this token"); }
        byte[] signature = Convert.FromBase64String(parts.GetValueOrDefault("gcv", ""));
        if (signature.Length < 6 || !HMACSHA256.HashData(keys[1], body).SequenceEqual(signature.Skip(6))) { return error(INVALID_KEY, "Bad signature"); }
        Dictionary<string, object> data;
        using (var aes = Aes.Create())
        {
            aes.Key = keys[0];
            data = MiniJsonExtensions.dictionary_from_json(Encoding.UTF8.GetString(aes.DecryptCbc(body.AsSpan(16), body.AsSpan(0, 16))));
        }
        data["session_token"] = parts["gcst"];
        Dictionary<string, object> result;
        try
        {
            result = HttpServer.handle(path, data);
        }
        catch (Exception e)
        {
            return error(e is ServerError ? ((ServerError)e).Code : HttpServer.SERVER_ERROR, e.Message);
        }
        binary = true;
        byte[] encrypted_reply;
        using (var aes = Aes.Create())
        {
            aes.Key = keys[0];
            byte[] iv = RandomNumberGenerator.GetBytes(16);
            encrypted_reply = iv.Concat(aes.EncryptCbc(Encoding.UTF8.GetBytes("{\"data\":" + result.to_json() + "}"), iv)).ToArray();
        }
        byte[] hash = HMACSHA256.HashData(keys[1], encrypted_reply);
        return BitConverter.GetBytes(IPAddress.HostToNetworkOrder((short)1)).Concat(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(hash.Length))).Concat(hash).Concat(encrypted_reply).ToArray();
    }

    private static byte[] error(int code, string message)
    {
        return Encoding.UTF8.GetBytes(reply("err", reply("code", code, "msg", message)).to_json());
    }

    private static void add(string action, HttpServer.Handler handler)
    {
        HttpServer.route("core.php", action, (data) => { lock (s_lock) { return handler(data); } });
    }

    private static Dictionary<string, object> reply(params object[] pairs)
    {
        var result = new Dictionary<string, object>();
        for (int i = 0; i + 1 < pairs.Length; i += 2) { result[(string)pairs[i]] = pairs[i + 1]; }
        return result;
    }

    private static string text(Dictionary<string, object> data, string key)
    {
        object value;
        return data.TryGetValue(key, out value) ? value as string : null;
    }

    private static string required(Dictionary<string, object> data, string key)
    {
        string value = text(data, key);
        if (string.IsNullOrEmpty(value)) { throw new ServerError(MISSING_DATA, "Missing " + key); }
        return value;
    }

    private static bool free(string username) { return !string.IsNullOrEmpty(username) && !s_accounts.Any(a => a.Username == username); }

    private static string suggest(string username)
    {
        int n = 2;
        while (!free(username + n)) { n++; }
        return username + n;
    }

    private static Account session(Dictionary<string, object> data)
    {
        Account account;
        if (!s_sessions.TryGetValue(text(data, "session_token") ?? "", out account)) { throw new ServerError(TOKEN_INVALID, "Invalid session token"); }
        return account;
    }

    /// <summary> The sign-in service ids in the data ({"gpgs_id": .., "gpgs_session_token": {"AuthCode": ..}}), checked. </summary>
    private static Dictionary<string, string> social_ids(Dictionary<string, object> data)
    {
        var ids = new Dictionary<string, string>();
        foreach (var key in SERVICE_ID_KEYS.Keys.Where(k => data.ContainsKey(k)))
        {
            string token = text(data, key.Replace("_id", "_session_token"));
            if (key == "gpgs_id" && !(token ?? "").Contains("AuthCode")) { throw new ServerError(INVALID_DATA, "No server auth code"); }
            ids[SERVICE_ID_KEYS[key]] = required(data, key);
        }
        return ids;
    }

    private static Account linked(string service, string id) { return s_accounts.FirstOrDefault(a => a.Links.GetValueOrDefault(service) == id); }

    private static void link(Account account, Dictionary<string, string> ids)
    {
        foreach (var id in ids)
        {
            var owner = linked(id.Key, id.Value);
            if (owner != null && owner != account) { throw new ServerError(USER_EXISTS, id.Key + " account already linked"); }
        }
        foreach (var id in ids) { account.Links[id.Key] = id.Value; }
    }

    private static Dictionary<string, object> create(Dictionary<string, object> data)
    {
        string username = required(data, "username");
        if (!free(username)) { throw new ServerError(USER_EXISTS, "Username taken"); }
        var account = new Account { GCID = "gc" + (100001 + s_accounts.Count), Username = username, PasswordHash = required(data, "password_hash") };
        link(account, social_ids(data));
        s_accounts.Add(account);
        return start_session(account, data);
    }

    /// <summary> By a linked sign-in service id, else by username and password hash. </summary>
    private static Account find_login(Dictionary<string, object> data)
    {
        var account = social_ids(data).Select(id => linked(id.Key, id.Value)).FirstOrDefault(a => a != null)
            ?? s_accounts.FirstOrDefault(a => a.Username == text(data, "username"));
        if (account == null) { throw new ServerError(USER_DOESNT_EXIST, "No such account"); }
        if (account.Username == text(data, "username") && account.PasswordHash != text(data, "password_hash")) { throw new ServerError(INVALID_DATA, "Wrong password"); }
        return account;
    }

    private static Dictionary<string, object> start_session(Account account, Dictionary<string, object> data)
    {
        string token = Guid.NewGuid().ToString("N");
        s_sessions[token] = account;
        return reply("gc_id", account.GCID, "username", account.Username, "session_token", token, "player_name", account.DisplayName, "public_key", s_rsa.ExportSubjectPublicKeyInfoPem());
    }

    private static Dictionary<string, object> renew(Dictionary<string, object> data)
    {
        var account = session(data);
        if (account.GCID != text(data, "gc_id")) { throw new ServerError(TOKEN_INVALID, "Token of another account"); }
        s_sessions.Remove(text(data, "session_token"));
        s_keys.Remove(text(data, "session_token"));
        return start_session(account, data);
    }

    private static Dictionary<string, object> keys(Dictionary<string, object> data)
    {
        session(data);
        byte[] keys = s_rsa.Decrypt(Convert.FromHexString(required(data, "keys")), RSAEncryptionPadding.Pkcs1);
        int aes_length = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(keys, 0));
        if (aes_length <= 0 || 4 + aes_length >= keys.Length) { throw new ServerError(INVALID_DATA, "Bad keys"); }
        s_keys[text(data, "session_token")] = new[] { keys.Skip(4).Take(aes_length).ToArray(), keys.Skip(4 + aes_length).ToArray() };
        return reply();
    }

    private static Dictionary<string, object> attach(Dictionary<string, object> data)
    {
        var account = session(data);
        var targets = data.GetValueOrDefault("target_accounts") as Dictionary<string, object>;
        var ids = targets == null ? new Dictionary<string, string>() : social_ids(targets);
        if (ids.Count == 0) { throw new ServerError(MISSING_DATA, "No account to attach"); }
        link(account, ids);
        return reply("player_name", account.DisplayName);
    }

    private static Dictionary<string, object> change_password(Dictionary<string, object> data)
    {
        var account = session(data);
        if (account.PasswordHash != text(data, "password_hash")) { throw new ServerError(INVALID_DATA, "Wrong password"); }
        account.PasswordHash = required(data, "new_password_hash");
        return reply();
    }

    /// <summary> The accounts the signed-in services and the username belong to, and the services no account has. </summary>
    private static Dictionary<string, object> discrepancy(Dictionary<string, object> data)
    {
        var ids = new Dictionary<string, string>();
        foreach (var entry in (data.GetValueOrDefault("third_party_accounts") as List<object>) ?? new List<object>())
        {
            foreach (var id in social_ids((Dictionary<string, object>)entry)) { ids[id.Key] = id.Value; }
        }
        var by_name = s_accounts.FirstOrDefault(a => a.Username == text(data, "username") && a.PasswordHash == text(data, "password_hash"));
        var accounts = ids.Select(id => linked(id.Key, id.Value)).Append(by_name).Where(a => a != null).Distinct();
        return reply(
            "linked_accounts", accounts.Select(a => (object)reply("extra_data", a.GCID, "accounts", a.Links.Keys.Cast<object>().ToList())).ToList(),
            "new_accounts", ids.Where(id => linked(id.Key, id.Value) == null).Select(id => (object)id.Key).ToList(),
            "invalid_accounts", new List<object>());
    }

    private static Dictionary<string, object> remove_links(Dictionary<string, object> data)
    {
        var account = session(data);
        foreach (var service in (data.GetValueOrDefault("target_accounts") as List<object>) ?? new List<object>()) { account.Links.Remove(service as string ?? ""); }
        return reply();
    }

    private static void remove_where(Dictionary<string, string> links, string id)
    {
        foreach (var key in links.Where(l => l.Value == id).Select(l => l.Key).ToList()) { links.Remove(key); }
    }

    private static Dictionary<string, object> nonce(Dictionary<string, object> data)
    {
        session(data);
        string value = Guid.NewGuid().ToString("N");
        s_nonces[value] = text(data, "session_token") + " " + required(data, "secure_server_action");
        return reply("nonce", value);
    }
}
