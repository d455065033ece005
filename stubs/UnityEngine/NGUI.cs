// Engine-side UI plugin stand-in (NGUI): the UI root's manual size, the popup list, event delegates
// and the localization language, plain and drawing nothing.
using System.Collections.Generic;

public class UIRoot : UnityEngine.MonoBehaviour
{
    public int manualWidth = 1280;
    public int manualHeight = 720;
}

public class EventDelegate
{
    public delegate void Callback();
    private readonly Callback m_callback;
    public EventDelegate(Callback callback) { m_callback = callback; }
    public void Execute() { m_callback(); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var d = new EventDelegate(callback);
        list.Add(d);
        return d;
    }
    public static void Execute(List<EventDelegate> list) { foreach (var d in list.ToArray()) { d.Execute(); } }
}

public class UIPopupList : UnityEngine.MonoBehaviour
{
    /// <summary>The list whose onChange callbacks are running.</summary>
    public static UIPopupList current;
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    private string m_selected;

    /// <summary>Selecting another item runs the onChange callbacks.</summary>
    public string value
    {
        get { return m_selected; }
        set
        {
            if (m_selected == value) { return; }
            m_selected = value;
            var previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }
    public void Clear() { items.Clear(); }
}

public static class Localization
{
    /// <summary>The languages the game's localization data holds (the host sets them: stand-in only).</summary>
    public static string[] knownLanguages { get; set; } = { "English" };
    /// <summary>The selected language, kept in PlayerPrefs under "Language".</summary>
    public static string language
    {
        get { return UnityEngine.PlayerPrefs.GetString("Language", knownLanguages[0]); }
        set { UnityEngine.PlayerPrefs.SetString("Language", value); }
    }
}
