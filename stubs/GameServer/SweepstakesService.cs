// Stands for the sweepstakes part of the core server (core.php: sweepstakes/*, the nonce-guarded
// /sweepstakes/request_w9 and /sweepstakes/claim_reward, debug/sweepstakes/*). Draws, tickets, results,
// claims and yearly winnings are kept in memory per player (the account of the session token). A draw
// offers its next entry `seconds_between` after the last claim; a claim adds the entry's tickets (times
// the video multiplier when asked) up to the maximum and advances auto-entry, which every
// `required_entries` tickets adds an entry's tickets more. Results are drawn by tickets (or for the
// player's desired tier); personal info is kept as hashes; tax info is needed once the year's winnings
// with the prize reach TAX_LIMIT.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// Each action is routed on core.php through add, which resolves the session token to an account
/// with CloudDataService.AccountOf, checks and uses up a nonce through AccountsService.use_nonce
/// for actions that start with "/" or end in submit_personal_information, and then runs the handler
/// under the one lock s_lock with that account's Player, created on first use. Draws, entrants and
/// players live only in these static collections, and entrant() adds an empty record whenever one
/// is looked up, so even read-only queries grow a draw's Entrants. Available entries are not stored
/// but worked out on each call from the entrant's claim count and last claim time, and an entry's
/// guid is the draw's guid, a dash and that count. A won prize moves through its claim state in
/// order: submit sets TaxAndPaymentInfoPending or ClaimPending, request_w9 then sets ClaimPending,
/// and claim_reward accepts only ClaimPending or Claimed, adding the prize to the year's winnings
/// only on the first of these.
/// </summary>
public static class SweepstakesService
{
    // The codes of SweepstakesApiRelay.ErrorCode and the server's claim states (ClaimState).
    private const int MISSING_NONCE = 2, INVALID_NONCE = 7, MISSING_DATA = 11, INVALID_DATA = 12, INVALID_OPERATION = 13, INVALID_USER = 15;
    private const int USED_ENTRY = 1001, MAXED_ENTRIES = 1002, EXPIRED_ENTRY = 1003, EXPIRED_SWEEPSTAKE = 1004;
    private const int NOTIFY_PENDING = 1, ACKNOWLEDGED = 2, TAX_INFO_PENDING = 5, TAX_AND_PAYMENT_INFO_PENDING = 6, CLAIM_PENDING = 7, CLAIMED = 8;
    public const double TAX_LIMIT = 600;
    private const string FORMAT = "yyyy-MM-dd HH:mm:ss";

    /// <summary> The prize tiers of every draw: tier, identifier, winners, cash amount. </summary>
    private static readonly (int Tier, string Name, int Winners, int Cash)[] TIERS = { (0, "grand_prize", 1, 1000), (1, "runner_up", 3, 50) };

    private class Draw
    {
        public string Guid, Type;
        public DateTime Start, End, DrawnAt;
        public int ExpireSeconds, Required, Reward, Max, Video, Between;
        public bool Disabled, Drawn;
        public readonly Dictionary<string, Entrant> Entrants = new Dictionary<string, Entrant>();
        public bool Running(DateTime now) { return !Disabled && !Drawn && End > now; }
    }

    private class Entrant
    {
        public int Tickets, Progress, Claims, Tier = -1, State;
        public DateTime LastClaim = DateTime.MinValue;
        public bool Acknowledged;
        public string EmailHash, NameHash;
    }

    private class Player
    {
        public int Year = DateTime.UtcNow.Year;
        public double Winnings;
        public bool TaxInfo;
        public readonly HashSet<string> Hashes = new HashSet<string>();
    }

    private static readonly object s_lock = new object();
    private static readonly Random s_random = new Random();
    private static readonly List<Draw> s_draws = new List<Draw>();
    private static readonly Dictionary<string, Player> s_players = new Dictionary<string, Player>();

    public static void add_routes()
    {
        add("sweepstakes/get_active_sweepstakes", (d, p, id) => reply("enabled", true, "active", running().Select(x => reply("sweepstakes_guid", x.Guid, "type", x.Type,
            "starts", x.Start.ToString(FORMAT), "ends", x.End.ToString(FORMAT), "auto_enter", auto_enter(x, null, "num_tickets", "award_tickets"))).ToList()));
        add("sweepstakes/get_promotion_info", promotion_info);
        add("sweepstakes/get_user_info", (d, p, id) => reply("user_info", running().Select(x => reply("sweepstakes_guid", x.Guid, "total_tickets", entrant(x, id).Tickets,
            "auto_enter_progress", auto_enter(x, entrant(x, id), "total_tickets_needed", "earned_tickets"))).ToList()));
        add("sweepstakes/get_available_entries", (d, p, id) => reply("entries", entries(id)));
        add("sweepstakes/claim_entry", claim_entry);
        add("sweepstakes/get_results", (d, p, id) => reply("results", s_draws.Where(x => x.Drawn && in_results(x, id)).Select(x => result(x, id)).ToList(),
            "unprocessed", s_draws.Where(x => !x.Drawn && x.End <= DateTime.UtcNow && entrant(x, id).Tickets > 0).Select(x => result(x, id)).ToList()));
        add("sweepstakes/acknowledge_results", acknowledge);
        add("sweepstakes/get_user_history", history);
        add("sweepstakes/submit_personal_information", submit);
        add("sweepstakes/verify_personal_information", verify);
        add("/sweepstakes/request_w9", request_w9);
        add("/sweepstakes/claim_reward", claim_reward);
        add("debug/sweepstakes/create_sweepstakes", create);
        add("debug/sweepstakes/add_fake_users", add_fake_users);
        add("debug/sweepstakes/claim_entry", (d, p, id) => { entrant(draw(d), id).Tickets += (int)number(d, "entry_tickets"); return reply(); });
        add("debug/sweepstakes/calculate_results", calculate);
        add("debug/sweepstakes/disable_sweepstakes", (d, p, id) => { draw(d).Disabled = true; return reply(); });
        add("debug/sweepstakes/modify_sweepstakes_winnings", (d, p, id) => { p.Winnings = number(d, "winning_amount", 0); return reply("amount", p.Winnings); });
        add("debug/sweepstakes/simulate_yearly_rollover", rollover);
    }

    private delegate Dictionary<string, object> Handler(Dictionary<string, object> data, Player player, string player_id);

    /// <summary> Routes the action on core.php for a signed-in player; the nonce actions use up their nonce first. </summary>
    private static void add(string action, Handler handler)
    {
        bool nonce = action.StartsWith("/") || action.EndsWith("submit_personal_information");
        HttpServer.route("core.php", action, (data) =>
        {
            string token = data.GetValueOrDefault("session_token") as string, id = CloudDataService.AccountOf(token ?? "");
            if (id == null) { throw new ServerError(INVALID_USER, "Not signed in"); }
            if (nonce && !(data.GetValueOrDefault("nonce") is string)) { throw new ServerError(MISSING_NONCE, "Missing nonce"); }
            if (nonce && !AccountsService.use_nonce(token, action, (string)data["nonce"])) { throw new ServerError(INVALID_NONCE, "Invalid nonce"); }
            lock (s_lock)
            {
                if (!s_players.ContainsKey(id)) { s_players[id] = new Player(); }
                return handler(data, s_players[id], id);
            }
        });
    }

    private static Dictionary<string, object> reply(params object[] pairs)
    {
        var result = new Dictionary<string, object>();
        for (int i = 0; i + 1 < pairs.Length; i += 2) { result[(string)pairs[i]] = pairs[i + 1]; }
        return result;
    }

    private static double number(Dictionary<string, object> data, string key, double? fallback = null)
    {
        object value = data.GetValueOrDefault(key);
        if (value == null && fallback.HasValue) { return fallback.Value; }
        try { return Convert.ToDouble(value, CultureInfo.InvariantCulture); }
        catch (Exception) { throw new ServerError(value == null ? MISSING_DATA : INVALID_DATA, "Bad " + key); }
    }

    private static string text(Dictionary<string, object> data, string key)
    {
        string value = data.GetValueOrDefault(key) as string;
        if (string.IsNullOrEmpty(value)) { throw new ServerError(MISSING_DATA, "Missing " + key); }
        return value;
    }

    private static DateTime date(Dictionary<string, object> data, string key)
    {
        DateTime value;
        if (!DateTime.TryParseExact(text(data, key), FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out value)) { throw new ServerError(INVALID_DATA, "Bad " + key); }
        return value;
    }

    private static Draw draw(Dictionary<string, object> data)
    {
        string guid = text(data, "sweepstakes_guid");
        return s_draws.FirstOrDefault(x => x.Guid == guid) ?? throw new ServerError(INVALID_DATA, "Unknown sweepstakes " + guid);
    }

    private static Entrant entrant(Draw draw, string id)
    {
        if (!draw.Entrants.ContainsKey(id)) { draw.Entrants[id] = new Entrant(); }
        return draw.Entrants[id];
    }

    private static IEnumerable<Draw> running() { return s_draws.Where(x => x.Running(DateTime.UtcNow)); }

    /// <summary> The draw's auto-entry rule under the given keys: tickets needed, and the award or (for an entrant) the progress. </summary>
    private static List<object> auto_enter(Draw draw, Entrant entrant, string needed_key, string value_key)
    {
        var list = new List<object>();
        if (draw.Required > 0) { list.Add(reply("sweepstakes_guid", draw.Guid, needed_key, draw.Required, value_key, entrant == null ? draw.Reward : entrant.Progress)); }
        return list;
    }

    /// <summary> Every draw's prize tiers and the promotion that runs them all (from the first start to the last end). </summary>
    private static Dictionary<string, object> promotion_info(Dictionary<string, object> data, Player player, string id)
    {
        var guids = (data.GetValueOrDefault("sweepstakes_guids") as List<object>) ?? throw new ServerError(MISSING_DATA, "Missing sweepstakes_guids");
        var list = new List<object>();
        foreach (Draw x in s_draws.Where(x => guids.Contains(x.Guid)))
        {
            list.Add(reply("sweepstakes_guid", x.Guid, "promotional_type", "promotion", "display_name", char.ToUpperInvariant(x.Type[0]) + x.Type.Substring(1),
                "promotional_rules_url", "https://studio.example/sweepstakes-rules", "disclosure_text", "No purchase necessary.",
                "promotional_start_date", s_draws.Min(y => y.Start).ToString(FORMAT), "promotional_end_date", s_draws.Max(y => y.End).ToString(FORMAT),
                "max_entries_per_drawing", x.Max, "rewards", TIERS.Select(t => reply("tier", t.Tier, "identifier", t.Name, "number_of_winners", t.Winners,
                    "rewards", new List<object> { reply("type", "cash", "amount", t.Cash) })).ToList()));
        }
        return reply("promotional_info", list);
    }

    /// <summary> The entry each running draw offers the player now: the next one once `seconds_between` has passed, while under the maximum. </summary>
    private static List<object> entries(string id)
    {
        DateTime now = DateTime.UtcNow;
        var list = new List<object>();
        foreach (Draw x in running())
        {
            Entrant e = entrant(x, id);
            DateTime from = e.Claims == 0 ? x.Start : e.LastClaim.AddSeconds(x.Between);
            if (from <= now && x.Start <= now && (x.Max <= 0 || e.Tickets < x.Max))
            {
                list.Add(reply("sweepstakes_guid", x.Guid, "entry_guid", x.Guid + "-" + e.Claims, "entry_type", "general", "video_multiply", (double)x.Video,
                    "start_date", from.ToString(FORMAT), "end_date", x.End.ToString(FORMAT), "entry_tickets", x.Reward));
            }
        }
        return list;
    }

    private static Dictionary<string, object> claim_entry(Dictionary<string, object> data, Player player, string id)
    {
        Draw x = draw(data);
        Entrant e = entrant(x, id);
        string guid = text(data, "entry_guid");
        if (!x.Running(DateTime.UtcNow)) { throw new ServerError(EXPIRED_SWEEPSTAKE, "The sweepstakes has ended"); }
        if (!entries(id).Any(y => ((Dictionary<string, object>)y)["entry_guid"] as string == guid))
        {
            int claimed;
            bool used = guid.StartsWith(x.Guid + "-") && int.TryParse(guid.Substring(x.Guid.Length + 1), out claimed) && claimed < e.Claims;
            if (x.Max > 0 && e.Tickets >= x.Max) { throw new ServerError(MAXED_ENTRIES, "Maximum entries reached"); }
            throw used ? new ServerError(USED_ENTRY, "Entry already claimed") : new ServerError(EXPIRED_ENTRY, "Entry not available");
        }
        int awarded = x.Reward * (true.Equals(data.GetValueOrDefault("video_multiply")) ? Math.Max(1, x.Video) : 1);
        if (x.Max > 0) { awarded = Math.Min(awarded, x.Max - e.Tickets); }
        e.Tickets += awarded;
        e.Claims++;
        e.LastClaim = DateTime.UtcNow;
        if (x.Required > 0)
        {
            e.Tickets += (e.Progress + awarded) / x.Required * x.Reward;
            e.Progress = (e.Progress + awarded) % x.Required;
        }
        Console.WriteLine("[sweepstakes] " + id + " claimed " + awarded + " tickets in " + x.Type + " " + x.Guid + ", now " + e.Tickets);
        return reply("claimed", new List<object> { reply("sweepstakes_guid", x.Guid, "entries_awarded", awarded) }, "available_entries", entries(id));
    }

    /// <summary> Draws the results: the player gets the desired tier if asked, the other places go by tickets. </summary>
    private static Dictionary<string, object> calculate(Dictionary<string, object> data, Player player, string id)
    {
        Draw x = draw(data);
        if (x.Drawn) { throw new ServerError(INVALID_OPERATION, "Already drawn"); }
        int desired = (int)number(data, "desired_winner_tier", -1);
        var pool = x.Entrants.Where(y => y.Value.Tickets > 0).ToDictionary(y => y.Key, y => y.Value);
        var places = TIERS.ToDictionary(t => t.Tier, t => t.Winners);
        void win(string winner, int tier) { pool[winner].Tier = tier; pool[winner].State = NOTIFY_PENDING; pool.Remove(winner); places[tier]--; }
        if (places.ContainsKey(desired) && pool.ContainsKey(id)) { win(id, desired); }
        foreach (var tier in TIERS)
        {
            while (places[tier.Tier] > 0 && pool.Count > 0)
            {
                int pick = s_random.Next(pool.Values.Sum(y => y.Tickets));
                win(pool.Keys.First(y => (pick -= pool[y].Tickets) < 0), tier.Tier);
            }
        }
        x.Drawn = true;
        x.DrawnAt = DateTime.UtcNow;
        if (x.End > x.DrawnAt) { x.End = x.DrawnAt; }
        return reply();
    }

    private static bool in_results(Draw x, string id)
    {
        Entrant e = entrant(x, id);
        return e.Tickets > 0 && !e.Acknowledged && DateTime.UtcNow < x.DrawnAt.AddSeconds(x.ExpireSeconds);
    }

    private static Dictionary<string, object> result(Draw x, string id)
    {
        Entrant e = entrant(x, id);
        var info = reply("sweepstakes_guid", x.Guid, "type", x.Type, "name", x.Type, "description", x.Type + " sweepstakes", "user_entries", e.Tickets,
            "ends", x.End.ToString(FORMAT), "expires", (x.Drawn ? x.DrawnAt : x.End).AddSeconds(x.ExpireSeconds).ToString(FORMAT));
        if (!x.Drawn) { return info; }
        info["list_of_winners"] = TIERS.Select(t => reply("tier", t.Tier, "identifier", t.Name, "rewards", new List<object> { reply("type", "cash", "amount", t.Cash) },
            "winners", x.Entrants.Where(y => y.Value.Tier == t.Tier).Select(y => (object)y.Key).ToList())).ToList();
        if (e.Tier >= 0) { info["winner_details"] = reply("tier", e.Tier, "rewards", new List<object> { reply("type", "cash", "amount", prize(e)) }); }
        return info;
    }

    private static int prize(Entrant e) { return TIERS.First(t => t.Tier == e.Tier).Cash; }

    private static Dictionary<string, object> acknowledge(Dictionary<string, object> data, Player player, string id)
    {
        var guids = (data.GetValueOrDefault("sweepstakes_guids") as List<object>) ?? throw new ServerError(MISSING_DATA, "Missing sweepstakes_guids");
        var done = new List<object>();
        foreach (Draw x in s_draws.Where(x => x.Drawn && guids.Contains(x.Guid) && in_results(x, id)))
        {
            Entrant e = entrant(x, id);
            e.Acknowledged = true;
            if (e.State == NOTIFY_PENDING) { e.State = ACKNOWLEDGED; }
            done.Add(x.Guid);
        }
        return reply("acknowledged", done, "failed", guids.Except(done).ToList());
    }

    private static Dictionary<string, object> history(Dictionary<string, object> data, Player player, string id)
    {
        var list = s_draws.Where(x => x.Drawn && entrant(x, id).Tier >= 0).Select(x =>
        {
            Entrant e = entrant(x, id);
            return (object)reply("sweepstakes_guid", x.Guid, "claim_state", e.State, "drawing_date", x.DrawnAt.ToString(FORMAT),
                "expire_date", x.DrawnAt.AddSeconds(x.ExpireSeconds).ToString(FORMAT), "award_type", "cash", "award_amount", prize(e),
                "hashed_email_address", e.EmailHash, "hashed_full_name", e.NameHash);
        }).ToList();
        return reply("sweepstakes", list, "yearly_winnings", reply("year", player.Year, "amount", player.Winnings, "amount_type", "cash"));
    }

    /// <summary> The player's prize in the draw, refused when the player did not win it or claimed it already. </summary>
    private static Entrant won(Dictionary<string, object> data, string id, bool claimed_too = false)
    {
        Entrant e = entrant(draw(data), id);
        if (e.Tier < 0 || (e.State == CLAIMED && !claimed_too)) { throw new ServerError(INVALID_OPERATION, "No prize to claim"); }
        return e;
    }

    private static bool over_tax_limit(Player player, Entrant e) { return player.Winnings + prize(e) >= TAX_LIMIT; }

    private static string hash(string value) { return CryptoUtilities.hash_sha256(value.Trim().ToLowerInvariant()); }

    private static Dictionary<string, object> submit(Dictionary<string, object> data, Player player, string id)
    {
        Entrant e = won(data, id);
        string email = data.GetValueOrDefault("hashed_email_address") as string ?? hash(text(data, "email_address"));
        if (!data.ContainsKey("email_address") && !player.Hashes.Contains(email)) { throw new ServerError(INVALID_DATA, "Unknown email hash"); }
        e.EmailHash = email;
        e.NameHash = hash(text(data, "full_name"));
        player.Hashes.Add(e.EmailHash);
        player.Hashes.Add(e.NameHash);
        e.State = over_tax_limit(player, e) && !player.TaxInfo ? TAX_AND_PAYMENT_INFO_PENDING : CLAIM_PENDING;
        return reply("hashed_email_address", e.EmailHash, "hashed_full_name", e.NameHash, "claim_state", e.State);
    }

    private static Dictionary<string, object> verify(Dictionary<string, object> data, Player player, string id)
    {
        Entrant e = won(data, id, true);
        bool over = over_tax_limit(player, e);
        return reply("verified_email_address", player.Hashes.Contains(text(data, "hashed_email_address")), "verified_full_name", player.Hashes.Contains(text(data, "hashed_full_name")),
            "over_w9_limit", over, "need_w9", over && !player.TaxInfo);
    }

    /// <summary>
    /// Sends the tax form: the answer is TaxInfoPending. This stand-in has no mail, so the filled form
    /// counts as returned at once and the claim moves on to ClaimPending.
    /// </summary>
    private static Dictionary<string, object> request_w9(Dictionary<string, object> data, Player player, string id)
    {
        Entrant e = won(data, id);
        if (e.EmailHash == null) { throw new ServerError(INVALID_OPERATION, "Personal info not submitted"); }
        player.TaxInfo = true;
        e.State = CLAIM_PENDING;
        return reply("claim_state", TAX_INFO_PENDING);
    }

    private static Dictionary<string, object> claim_reward(Dictionary<string, object> data, Player player, string id)
    {
        Entrant e = won(data, id, true);
        if (e.State != CLAIM_PENDING && e.State != CLAIMED) { throw new ServerError(INVALID_OPERATION, "Claim not pending"); }
        if (e.EmailHash != text(data, "hashed_email_address") || e.NameHash != text(data, "hashed_full_name")) { throw new ServerError(INVALID_DATA, "Personal info does not match"); }
        if (e.State == CLAIM_PENDING) { player.Winnings += prize(e); }
        e.State = CLAIMED;
        Console.WriteLine("[sweepstakes] " + id + " claimed a prize of " + prize(e) + " cash; winnings this year " + player.Winnings);
        return reply("claim_state", e.State);
    }

    private static Dictionary<string, object> create(Dictionary<string, object> data, Player player, string id)
    {
        var x = new Draw
        {
            Guid = Guid.NewGuid().ToString(), Type = text(data, "type"), Start = date(data, "start_date"), End = date(data, "end_date"),
            ExpireSeconds = (int)number(data, "results_expire_in_seconds"), Required = (int)number(data, "required_entries"), Reward = (int)number(data, "entry_reward"),
            Max = (int)number(data, "maximum_entries"), Video = (int)number(data, "video_multiplier"), Between = (int)number(data, "seconds_between")
        };
        if (x.End <= x.Start || x.Reward <= 0) { throw new ServerError(INVALID_DATA, "Bad dates or entry reward"); }
        s_draws.Add(x);
        Console.WriteLine("[sweepstakes] created " + x.Type + " " + x.Guid + " from " + x.Start.ToString(FORMAT) + " to " + x.End.ToString(FORMAT));
        return reply("sweepstakes_guid", x.Guid);
    }

    private static Dictionary<string, object> add_fake_users(Dictionary<string, object> data, Player player, string id)
    {
        Draw x = draw(data);
        int count = (int)number(data, "number_of_users");
        for (int i = 0; i < count; i++)
        {
            entrant(x, "fake_user_" + x.Entrants.Count).Tickets = 1 + s_random.Next(Math.Max(1, x.Max));
        }
        return reply("number_of_participants", x.Entrants.Count(y => y.Value.Tickets > 0));
    }

    /// <summary> A new tax year begins at start_date (none: today): its winnings start at zero and tax info is needed again. </summary>
    private static Dictionary<string, object> rollover(Dictionary<string, object> data, Player player, string id)
    {
        player.Year = data.GetValueOrDefault("start_date") == null ? DateTime.UtcNow.Year : date(data, "start_date").Year;
        player.Winnings = 0;
        player.TaxInfo = false;
        return reply("year", player.Year);
    }
}
