/*
 * Tracks achievement progress in a static in-memory list, persists it to PlayerPrefs as JSON and
 * mirrors changes to the adapters listed in AchievementsAdapterConfig. initialize must run first:
 * it loads saved data, hooks the shared achievement update event, fetches the adapters and can
 * pick one receiver adapter whose fetched progress is merged back into local state. Callers add
 * achievements, then update or complete them. Each change clamps the local value, forwards
 * non-hidden achievements to the adapters and saves when send_immediate is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using UnityEngine;

using P31.Extensions.Collections;

// Keeps the local state of all achievements and forwards progress to every configured adapter.
public class AchievementsManager : Singleton<AchievementsManager>
{
    /// <summary>
    /// Persistence has two levels. This key holds a JSON array of identifiers, and each achievement
    /// is stored under the prefix followed by its identifier, so load_data finds only entries whose
    /// identifier is in that array.
    /// </summary>
    private const string ACHIEVEMENTS_IDS_SAVE_KEY = "AchievementsManager::AchievementIDs";
    private const string ACHIEVEMENT_SAVE_KEY_PREFIX = "AchievementsManager::AchievementData:";
    private const string ACHIEVEMENT_DATA_IDENTIFIER_KEY = "identifier";
    private const string ACHIEVEMENT_DATA_CURRENT_AMOUNT_KEY = "current_amount";
    private const string ACHIEVEMENT_DATA_TARGET_AMOUNT_KEY = "target_amount";
    private const string ACHIEVEMENT_DATA_DISPLAY_NAME_KEY = "display_name";
    private const string ACHIEVEMENT_DATA_DESCRIPTION_KEY = "description";
    private const string ACHIEVEMENT_DATA_HIDDEN_KEY = "is_hidden";
    private const string ACHIEVEMENT_DATA_HAS_CLAIMED_KEY = "has_claimed";
    private const string ACHIEVEMENT_DATA_ADDITIONAL_DATA_KEY = "additional_data";

    /// <summary>
    /// The update and completion events carry copies of stored achievements. The progress-received
    /// event instead passes the receiver's name and the adapter's own objects that differed from
    /// local state.
    /// </summary>
    public static Action<AchievementBase, float> on_achievement_updated_event;
    public static Action<AchievementBase> on_achievement_completed_event;
    public static Action<string, List<AchievementBase>> on_achievement_progress_received_event;

    /// <summary>
    /// Loads saved data before anything else, so later add_achievement calls find existing entries
    /// instead of creating new ones. Removing the listener before adding it keeps a single
    /// subscription if initialize runs again, and load_data skips identifiers already in memory.
    /// </summary>
    public void initialize(string receiver_adapter_name = "")
    {
        load_data();
        CyleBex.Achievement.on_achievement_updated_event -= on_achievement_updated_listener;
        CyleBex.Achievement.on_achievement_updated_event += on_achievement_updated_listener;
        s_achievements_adapters = AchievementsAdapterConfig.AchievementsAdapters;

        // This must follow the adapter assignment above, because the setter returns without effect
        // while the adapter collection is still null.
        if(!string.IsNullOrEmpty(receiver_adapter_name))
        {
            set_achievement_data_receiver_adapter(receiver_adapter_name);
        }

        foreach(IAchievementsAdapter adapter in s_achievements_adapters)
        {
            adapter.init();
        }
    }

    /// <summary>
    /// Switches which adapter's fetched progress is merged locally. Each of these leaves the
    /// receiver unchanged: a null adapter list, an empty name, the current receiver's name, or a
    /// name that no adapter has. Otherwise the old receiver is unsubscribed, so only one adapter
    /// feeds the listener.
    /// </summary>
    public void set_achievement_data_receiver_adapter(string receiver_adapter_name)
    {
        if(s_achievements_adapters == null)
            return;

        if(string.IsNullOrEmpty(receiver_adapter_name))
            return;

        if(s_achievement_receiver != null && s_achievement_receiver.AdapterName == receiver_adapter_name)
            return;

        AchievementsAdapterBase receiver = s_achievements_adapters.FirstOrDefault(x => x.AdapterName == receiver_adapter_name);
        if(receiver == null)
            return;

        if(s_achievement_receiver != null)
        {
            s_achievement_receiver.OnAchievementProgressReceivedEvent -= on_achievement_progress_received_listener;
        }

        s_achievement_receiver = receiver;
        s_achievement_receiver.OnAchievementProgressReceivedEvent += on_achievement_progress_received_listener;
    }

    public void add_achievement(string id, int target_amount, string display_name = "", bool send_immediate = true)
    {
        add_achievement(id, (float)target_amount, display_name, send_immediate);
    }

    public void add_achievement(string id, float target_amount, string display_name = "", bool send_immediate = true)
    {
        add_achievement(id, target_amount, 0f, display_name, send_immediate);
    }

    public void add_achievement(string id, int target_amount, int initial_amount, string display_name = "", bool send_immediate = true)
    {
        add_achievement(id, (float)target_amount, (float)initial_amount, display_name, send_immediate);
    }

    /// <summary>
    /// For a known identifier, only a differing initial_amount matters. It goes through
    /// update_progress, which can also lower the amount, and the stored target and name are kept. A
    /// new achievement falls back to its identifier as display name, and the identifier list is
    /// saved even when send_immediate is false.
    /// </summary>
    public void add_achievement(string id, float target_amount, float initial_amount, string display_name = "", bool send_immediate = true)
    {
        CyleBex.Achievement achievement = s_achievements.Find(x => x.Identifier == id);
        if(achievement != null)
        {
            if(achievement.CurrentAmount != initial_amount)
            {
                update_progress(id, initial_amount, send_immediate);
            }
            return;
        }

        achievement = new CyleBex.Achievement(id, target_amount, initial_amount, string.IsNullOrEmpty(display_name) ? id : display_name, string.Empty, false, false, string.Empty);
        s_achievements.Add(achievement);
        save_achievement_identifiers();

        // An initial amount at or above the target completes at once; for example, target 5 with
        // initial 5 gives 1.0. Otherwise a new achievement reaches the adapters only after its
        // progress is updated.
        if(achievement.HasCompleted)
        {
            complete_achievement(achievement, send_immediate);
        }
        else if(send_immediate)
        {
            save_achievement(achievement);
        }
    }

    public void complete_achievement(string id, bool send_immediate = true)
    {
        CyleBex.Achievement achievement = s_achievements.Find(x => x.Identifier == id);
        if(achievement == null)
            return;

        complete_achievement(achievement, send_immediate);
    }

    /// <summary>
    /// Sets the amount to the target, informs the adapters unless the achievement is hidden, raises
    /// the completion event with a copy and saves when send_immediate is set. When reached from
    /// update_progress, the amount already equals the target, so no second update event fires.
    /// </summary>
    private void complete_achievement(CyleBex.Achievement achievement, bool send_immediate = true)
    {
        achievement.update_current_amount(achievement.TargetAmount);

        // Hidden achievements stay local: the adapters hear nothing, but the event and the save
        // below still happen.
        if(!achievement.IsHidden)
        {
            foreach(IAchievementsAdapter adapter in s_achievements_adapters)
            {
                adapter.complete_achievement(achievement.Identifier, achievement.TargetAmount, send_immediate);
            }
        }

        if(on_achievement_completed_event != null)
        {
            on_achievement_completed_event(new CyleBex.Achievement(achievement));
        }

        if(send_immediate)
        {
            save_achievement(achievement);
        }
    }

    /// <summary>
    /// Unknown identifiers are ignored. was_completed is read before the update, so completion runs
    /// only on the step that crosses the target. For example, target 10, current 4 and new 12
    /// stores 10, sends 10 to the adapters and then completes. An update while already complete
    /// only saves.
    /// </summary>
    public void update_progress(string id, float new_amount, bool send_immediate = true)
    {
        CyleBex.Achievement achievement = s_achievements.Find(x => x.Identifier == id);
        if(achievement == null)
            return;

        bool was_completed = achievement.HasCompleted;
        achievement.update_current_amount(new_amount);

        if(!achievement.IsHidden)
        {
            foreach(IAchievementsAdapter adapter in s_achievements_adapters)
            {
                adapter.update_achievement_progress(achievement.Identifier, achievement.TargetAmount, achievement.CurrentAmount, send_immediate);
            }
        }

        if(!was_completed && achievement.HasCompleted)
        {
            complete_achievement(achievement, send_immediate);
        }
        else if(send_immediate)
        {
            save_achievement(achievement);
        }
    }

    /// <summary>
    /// An empty name posts through every adapter. Otherwise only the first adapter with that name
    /// posts, and an unknown name posts nothing. All local achievements are saved in either case.
    /// </summary>
    public void post_data(string adapter_name = "")
    {
        if(string.IsNullOrEmpty(adapter_name))
        {
            foreach(IAchievementsAdapter adapter in s_achievements_adapters)
            {
                adapter.post_data();
            }
        }
        else
        {
            IAchievementsAdapter adapter = s_achievements_adapters.FirstOrDefault(x => x.AdapterName == adapter_name);
            if(adapter != null)
            {
                adapter.post_data();
            }
        }

        save_data(s_achievements);
    }

    /// <summary>
    /// Only the receiver is asked, and its results arrive through
    /// on_achievement_progress_received_listener.
    /// </summary>
    public void refresh_data()
    {
        if(s_achievement_receiver != null)
        {
            s_achievement_receiver.refresh_data();
        }
    }

    /// <summary>
    /// Returns a copy so callers cannot change the stored achievement; an unknown identifier gives
    /// null.
    /// </summary>
    public AchievementBase get_current_achievement_status(string id)
    {
        CyleBex.Achievement achievement = s_achievements.Find(x => x.Identifier == id);
        if(achievement == null)
            return null;

        return new CyleBex.Achievement(achievement);
    }

    public List<AchievementBase> get_current_achievement_status()
    {
        return new List<AchievementBase>(s_achievements.Select(x => (AchievementBase)new CyleBex.Achievement(x)));
    }

    public bool is_achievement_completed(string id)
    {
        CyleBex.Achievement achievement = s_achievements.Find(x => x.Identifier == id);
        if(achievement == null)
            return false;

        return achievement.HasCompleted;
    }

    public void show_achievements(string adapter_name)
    {
        AchievementsAdapterBase adapter = s_achievements_adapters.ToList().Find(x => x.AdapterName == adapter_name);
        if(adapter == null)
            return;

        adapter.show_achievements();
    }

    /// <summary>
    /// The event is static on CyleBex.Achievement, so this relays updates from any instance, not
    /// only stored ones.
    /// </summary>
    private static void on_achievement_updated_listener(CyleBex.Achievement achievement, float delta_amount)
    {
        if(on_achievement_updated_event != null)
        {
            on_achievement_updated_event(new CyleBex.Achievement(achievement), delta_amount);
        }
    }

    /// <summary>
    /// Non-hidden entries are first forwarded to every adapter except the receiver, matched by
    /// AdapterName and with send_immediate false, so nothing echoes back to the receiver. An entry
    /// that differs overwrites the local one, and an unknown entry is added as a copy. The
    /// identifier list is saved once after the loop, and the event fires only when something
    /// changed.
    /// </summary>
    private void on_achievement_progress_received_listener(List<AchievementBase> updated_achievements)
    {
        List<AchievementBase> changed_achievements = new List<AchievementBase>();

        foreach(AchievementBase achievement in updated_achievements)
        {
            if(!achievement.IsHidden)
            {
                foreach(IAchievementsAdapter adapter in s_achievements_adapters)
                {
                    if(adapter.AdapterName != s_achievement_receiver.AdapterName)
                    {
                        adapter.update_achievement_progress(achievement.Identifier, achievement.TargetAmount, achievement.CurrentAmount, false);
                    }
                }
            }

            CyleBex.Achievement local_achievement = s_achievements.Find(x => x.Identifier == achievement.Identifier);
            if(local_achievement != null)
            {
                // Only these three fields are compared. An entry differing only in target, name,
                // description or additional data counts as unchanged, is not merged and is not
                // saved.
                if(local_achievement.CurrentAmount == achievement.CurrentAmount && local_achievement.IsHidden == achievement.IsHidden && local_achievement.HasClaimed == achievement.HasClaimed)
                    continue;

                changed_achievements.Add(achievement);
                // Copies every field as given, without clamping to the target, and raises the
                // update event for a nonzero delta; the completion event is not raised on this
                // path.
                local_achievement.update_from_achievement(achievement);
            }
            else
            {
                local_achievement = new CyleBex.Achievement(achievement);
                changed_achievements.Add(achievement);
                s_achievements.Add(local_achievement);
            }

            save_achievement(local_achievement);
        }

        save_achievement_identifiers();

        if(changed_achievements.Count > 0 && on_achievement_progress_received_event != null)
        {
            on_achievement_progress_received_event(s_achievement_receiver.AdapterName, changed_achievements);
        }
    }

    private void save_achievement_identifiers()
    {
        List<string> identifiers = s_achievements.Select(x => x.Identifier).ToList();
        PlayerPrefs.SetString(ACHIEVEMENTS_IDS_SAVE_KEY, MiniJsonExtensions.to_json((IList)identifiers));
    }

    private void save_data(List<CyleBex.Achievement> achievements)
    {
        foreach(CyleBex.Achievement achievement in achievements)
        {
            save_achievement(achievement);
        }
    }

    /// <summary>
    /// Field keys must stay in step with the ones load_data reads back.
    /// </summary>
    private void save_achievement(CyleBex.Achievement achievement)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data[ACHIEVEMENT_DATA_IDENTIFIER_KEY]       = achievement.Identifier;
        data[ACHIEVEMENT_DATA_CURRENT_AMOUNT_KEY]   = achievement.CurrentAmount;
        data[ACHIEVEMENT_DATA_TARGET_AMOUNT_KEY]    = achievement.TargetAmount;
        data[ACHIEVEMENT_DATA_DISPLAY_NAME_KEY]     = achievement.DisplayName;
        data[ACHIEVEMENT_DATA_DESCRIPTION_KEY]      = achievement.Description;
        data[ACHIEVEMENT_DATA_HIDDEN_KEY]           = achievement.IsHidden;
        data[ACHIEVEMENT_DATA_HAS_CLAIMED_KEY]      = achievement.HasClaimed;
        data[ACHIEVEMENT_DATA_ADDITIONAL_DATA_KEY]  = achievement.AdditionalData;

        PlayerPrefs.SetString(ACHIEVEMENT_SAVE_KEY_PREFIX + achievement.Identifier, MiniJsonExtensions.to_json((IDictionary)data));
    }

    /// <summary>
    /// Per-achievement entries stay in PlayerPrefs, but with an empty identifier list, load_data no
    /// longer reaches them.
    /// </summary>
    public void clear_achievements()
    {
        s_achievements = new List<CyleBex.Achievement>();
        save_achievement_identifiers();
    }

    /// <summary>
    /// Skips empty or non-string identifiers, missing entries and identifiers already in memory. An
    /// exception while reading an entry drops only that entry.
    /// </summary>
    private void load_data()
    {
        string identifiers_json = PlayerPrefs.GetString(ACHIEVEMENTS_IDS_SAVE_KEY, string.Empty);
        if(string.IsNullOrEmpty(identifiers_json))
            return;

        ArrayList identifiers = MiniJsonExtensions.array_list_from_json(identifiers_json);
        foreach(object item in identifiers)
        {
            string identifier = item as string;
            if(string.IsNullOrEmpty(identifier))
                continue;

            string achievement_json = PlayerPrefs.GetString(ACHIEVEMENT_SAVE_KEY_PREFIX + identifier, string.Empty);
            if(string.IsNullOrEmpty(achievement_json))
                continue;

            if(s_achievements.Find(x => x.Identifier == identifier) != null)
                continue;

            try
            {
                Dictionary<string, object> data = MiniJsonExtensions.dictionary_from_json(achievement_json);
                object value;

                float current_amount = 0f;
                // Amounts are accepted only as double values; anything else leaves the current
                // amount at zero.
                if(data.TryGetValue(ACHIEVEMENT_DATA_CURRENT_AMOUNT_KEY, out value) && value is double)
                {
                    current_amount = (float)(double)value;
                }

                float target_amount;
                // An entry without a numeric target above zero is dropped; for example, a stored
                // target of 0 skips the whole achievement.
                if(data.TryGetValue(ACHIEVEMENT_DATA_TARGET_AMOUNT_KEY, out value) && value is double)
                {
                    target_amount = (float)(double)value;
                    if(target_amount <= 0f)
                        continue;
                }
                else
                {
                    continue;
                }

                string display_name = string.Empty;
                if(data.TryGetValue(ACHIEVEMENT_DATA_DISPLAY_NAME_KEY, out value))
                {
                    display_name = value as string;
                }

                string description = string.Empty;
                if(data.TryGetValue(ACHIEVEMENT_DATA_DESCRIPTION_KEY, out value))
                {
                    description = value as string;
                }

                bool is_hidden = false;
                if(data.TryGetValue(ACHIEVEMENT_DATA_HIDDEN_KEY, out value) && value is bool)
                {
                    is_hidden = (bool)value;
                }

                bool has_claimed = false;
                if(data.TryGetValue(ACHIEVEMENT_DATA_HAS_CLAIMED_KEY, out value) && value is bool)
                {
                    has_claimed = (bool)value;
                }

                string additional_data = string.Empty;
                if(data.TryGetValue(ACHIEVEMENT_DATA_ADDITIONAL_DATA_KEY, out value))
                {
                    additional_data = value as string;
                }

                s_achievements.Add(new CyleBex.Achievement(identifier, target_amount, current_amount, display_name, description, is_hidden, has_claimed, additional_data));
            }
            catch(Exception) {}
        }
    }

    private static List<CyleBex.Achievement> s_achievements = new List<CyleBex.Achievement>();
    private static ReadOnlyCollection<AchievementsAdapterBase> s_achievements_adapters = null;
    private static AchievementsAdapterBase s_achievement_receiver = null;
}
