/*
 * Abstract base for self-hosted interstitials. Subclasses supply an identifier, a show-eligibility
 * check and a debug dismiss, and they call the base show, dismiss, on_click and on_fail, which
 * update the placement data and one static flag and then raise static events. Because the flag and
 * the events are static, every subclass and instance shares them.
 */
using UnityEngine;
using System;

public abstract class InternalInterstitial
{
    public abstract string Identifier { get; }
    public string PlacementAlias { get; protected set; }
    public string PlacementID { get; protected set; }
    /// <summary>
    /// Shared across all instances: any dismiss, click or failure clears it, even one from an
    /// interstitial other than the one that set it.
    /// </summary>
    public static bool IsShowingAny { get; protected set; }
    protected string m_current_placement_id = string.Empty;

    protected InternalInterstitial() {}

    public static event Action<InternalInterstitial> on_show_event;
    public static event Action<InternalInterstitial, string> on_click_event;
    public static event Action<InternalInterstitial> on_dismiss_event;
    public static event Action<InternalInterstitial> on_fail_event;

    public virtual void show (string placement_alias, string placement_id)
    {
        IsShowingAny = true;
        PlacementAlias = placement_alias;
        PlacementID = placement_id;
        
        if (on_show_event != null)
            on_show_event(this);
    }

    public virtual void dismiss()
    {
        IsShowingAny = false;
        
        if (on_dismiss_event != null)
            on_dismiss_event(this);
    }

    protected virtual void on_click (string button_identifier)
    {
        // A click clears the showing flag without raising on_dismiss_event.
        IsShowingAny = false;
        
        if (on_click_event != null)
            on_click_event(this, button_identifier);
    }

    protected virtual void on_fail(string placement_alias, string placement_id)
    {
        IsShowingAny = false;
        PlacementAlias = placement_alias;
        PlacementID = placement_id;
        
        if (on_fail_event != null)
            on_fail_event(this);
    }
    
    /// <summary>
    /// The Conditional attributes drop call sites unless UNITY_EDITOR or DEBUG is defined. They are
    /// allowed here only because the method returns void.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    [System.Diagnostics.Conditional("DEBUG")]
    public abstract void debug_force_dismiss();
    public abstract bool can_show();
}
