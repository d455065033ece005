/*
 * Records each change of the device's advertiser ID. initialize reads the last known ID and a
 * '|'-joined history of timestamped entries from PlayerPrefs, then subscribes to the ID-obtained
 * and app-resume events. Both events lead to handle_advertiser_id_change, which writes the new ID
 * and the whole updated history back to PlayerPrefs. initialize must run before either event
 * fires, because the handler uses m_change_history, which only initialize creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AdvertiserIdChangeTracker : Singleton<AdvertiserIdChangeTracker>
{
    private const string LAST_ADVERTISER_ID_SAVE_KEY = "CyleBex.UserIDs.LastAdvertiserID";
    private const string ADVERTISER_ID_CHANGE_HISTORY_SAVE_KEY = "CyleBex.UserIDs.AdvertiserIDChangeDateHistory";
    private const int MAX_NUM_HISTORY = 10;

    private CircularBuffer<string> m_change_history;
    private string m_last_advertiser_id = string.Empty;

    public IEnumerable<string> ChangeHistory
    {
        get { return m_change_history ?? Enumerable.Empty<string>(); }
    }

    public void initialize()
    {
        string history = PlayerPrefs.GetString(ADVERTISER_ID_CHANGE_HISTORY_SAVE_KEY);
        string[] historyParts = history.Split(new []{'|'}, StringSplitOptions.RemoveEmptyEntries);
        string[] newest_entries;
        // Only the newest MAX_NUM_HISTORY pieces are kept. With 13 stored entries, Array.Copy
        // starts at index 13 - 10 = 3 and copies entries 3 to 12.
        if (historyParts.Length > MAX_NUM_HISTORY)
        {
            newest_entries = new string[MAX_NUM_HISTORY];
            Array.Copy(historyParts, historyParts.Length - MAX_NUM_HISTORY, newest_entries, 0, MAX_NUM_HISTORY);
        }
        else
        {
            newest_entries = historyParts;
        }

        m_change_history = new CircularBuffer<string>(MAX_NUM_HISTORY, newest_entries);
        m_last_advertiser_id = PlayerPrefs.GetString(LAST_ADVERTISER_ID_SAVE_KEY, string.Empty);

        DeviceUtilities.OnAdvertiserIDObtained += on_advertiser_id_obtained_listener;
        SessionManager.OnApplicationResumeEvent += on_application_resume_listener;
    }

    private void on_advertiser_id_obtained_listener(string id)
    {
        handle_advertiser_id_change(id);
    }

    private void on_application_resume_listener(bool should_start_new_session)
    {
        // On resume the current ID is compared again, but only once DeviceUtilities reports that
        // it has been obtained.
        if(!DeviceUtilities.IsAdvertiserIDObtained)
        {
            return;
        }

        handle_advertiser_id_change(DeviceUtilities.AdvertiserID);
    }

    private void handle_advertiser_id_change(string id)
    {
        // The saved ID defaults to empty, so the first ID obtained on a device counts as a change
        // and is logged too.
        if(id == m_last_advertiser_id)
        {
            return;
        }

        m_last_advertiser_id = id;
        PlayerPrefs.SetString(LAST_ADVERTISER_ID_SAVE_KEY, m_last_advertiser_id);

        // Each entry is a round-trip ("o") timestamp, then " : ", then the ID. The history is
        // rewritten in full on each change, using the '|' separator that initialize splits on.
        m_change_history.Add(DateTime.Now.ToString("o") + " : " + m_last_advertiser_id);
        PlayerPrefs.SetString(ADVERTISER_ID_CHANGE_HISTORY_SAVE_KEY, String.Join("|", m_change_history.ToArray()));
    }
}
