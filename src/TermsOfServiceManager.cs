/*
 * Keeps a player's GDPR consent in PlayerPrefs as the message version they last approved, and
 * treats it as granted only while that matches the current A/B message version. Subscribing to
 * OnGDPRPermissionObtained either answers at once or queues the handler and opens a native dialog.
 * The dialog's button callbacks store the result, flush the queued handlers and track a metric.
 * The static constructor first converts the older yes/no flag and withdraws a stored answer when
 * the device's advertiser ID differs from the one saved at approval.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TermsOfServiceManager
{
    #region Parameters

    private const string m_gdpr_title_text = "";
    private const string m_gdpr_button_positive_text = "Accept";
    private const string m_gdpr_button_negative_text = "Decline";
    private const bool m_should_negative_be_bold = false;

    #endregion Parameters

    #region Constants

    private const string TERMS_OF_SERVICE_MANAGER_GDPR_PERMISSION = "CyleBex.TermsOfServiceManager.GDPRPermission";
    private const string TERMS_OF_SERVICE_MANAGER_GDPR_TOTAL_REQUESTS = "CyleBex.TermsOfServiceManager.GDPRPermissionTotalRequests";
    private const string TERMS_OF_SERVICE_MANAGER_LAST_APPROVAL_AD_ID = "CyleBex.TermsOfServiceManager.GDPRPermissionApprovalAdID";
    private const string TERMS_OF_SERVICE_MANAGER_LAST_APPROVAL_VERSION = "CyleBex.TermsOfServiceManager.GDPRPermissionApprovalVersion";

    #endregion Constants

    #region Variables

    private static Action<bool> s_on_gdpr_permission_response;

    /// <summary>
    /// While this stays negative the attempt cap in the add accessor is off, so a subscription made
    /// with no prompt open may always request a new dialog.
    /// </summary>
    private static int TOTAL_GDPR_PERMISSION_ATTEMPTS = -1;

    #endregion Variables

    #region Properties

    public static event Action<bool> OnGDPRPermissionObtained
    {
        add
        {
            // Answers without queuing when consent is already granted, or when a cap is set, no
            // prompt is open and the stored request count has reached it; with a cap of 3 and 3
            // past requests, the handler is called once with false and never stored.
            if (IsGDPRPermissionGranted || (!IsGDPRPromptPending && (TOTAL_GDPR_PERMISSION_ATTEMPTS >= 0) && (TotalGDPRRequests >= TOTAL_GDPR_PERMISSION_ATTEMPTS)))
            {
                value.Invoke(IsGDPRPermissionGranted);
                return;
            }

            s_on_gdpr_permission_response += value;

            // If a prompt is already open, the handler just waits for its answer;
            // request_gdpr_permission can also return without showing anything, which leaves the
            // handler queued until a later request succeeds.
            if (!IsGDPRPromptPending)
            {
                request_gdpr_permission();
            }
        }
        remove
        {
            s_on_gdpr_permission_response -= value;
        }
    }

    public static bool IsGDPRPermissionGranted
    {
        get
        {
            // With the prompt disabled, the default equals the current version, so a player with
            // nothing stored counts as granted. A stored -1 from a decline or withdrawal still
            // reads as not granted. For version 2, no key gives 2 == 2, which is true; a stored 1
            // gives false until the player approves again.
            int default_value = -1;

            if (!ABVariables.GDPR_PROMPT_ENABLED.Value)
            {
                default_value = ABVariables.GDPR_MESSAGE_VERSION.Value;
            }

            return (PlayerPrefs.GetInt(TERMS_OF_SERVICE_MANAGER_LAST_APPROVAL_VERSION, default_value) == ABVariables.GDPR_MESSAGE_VERSION.Value);
        }
    }

    private static int TotalGDPRRequests
    {
        get { return (PlayerPrefs.GetInt(TERMS_OF_SERVICE_MANAGER_GDPR_TOTAL_REQUESTS, 0)); }
        set { PlayerPrefs.SetInt(TERMS_OF_SERVICE_MANAGER_GDPR_TOTAL_REQUESTS, value); }
    }

    private static string AdIDAtTimeOfApproval
    {
        get { return (PlayerPrefs.GetString(TERMS_OF_SERVICE_MANAGER_LAST_APPROVAL_AD_ID, string.Empty)); }
        set { PlayerPrefs.SetString(TERMS_OF_SERVICE_MANAGER_LAST_APPROVAL_AD_ID, value); }
    }

    public static bool IsGDPRPromptPending { get; private set; }

    #endregion Properties

    #region Methods

    static TermsOfServiceManager()
    {
        //Migration from old to new system for GDPR approval.
        if (PlayerPrefs.GetInt(TERMS_OF_SERVICE_MANAGER_GDPR_PERMISSION, 0) == 1)
        {
            // The old flag is deleted after conversion, so this migration runs once per install.
            set_gdpr_approval_version(true);
            AdIDAtTimeOfApproval = DeviceUtilities.AdvertiserID;
            PlayerPrefs.DeleteKey(TERMS_OF_SERVICE_MANAGER_GDPR_PERMISSION);
        }

        // Only a stored answer is withdrawn; with nothing stored the prompt-disabled default applies.
        if (PlayerPrefs.HasKey(TERMS_OF_SERVICE_MANAGER_LAST_APPROVAL_VERSION) && !AdIDAtTimeOfApproval.Equals(DeviceUtilities.AdvertiserID))
        {
            Dictionary<string, string> event_data = new Dictionary<string, string>();
            event_data["Type"] = "GDPR";
            event_data["PreviousAdID"] = AdIDAtTimeOfApproval;
            event_data["CurrentAdID"] = DeviceUtilities.AdvertiserID;

            Metrics.track_event(new MetricEventData("Invalidated", "CyleBex", "TermsOfService", "Dialogs", event_data), MetricsLevel.Normal, false);

            // The saved ad ID is left as it was, so this withdrawal repeats on later launches
            // until a new approval stores the current ID.
            set_gdpr_approval_version(false);
        }
    }

    /// <summary>
    /// -1 is the not-approved marker; request_gdpr_permission also reads it to choose the
    /// first-time message over the update text.
    /// </summary>
    private static void set_gdpr_approval_version(bool is_approved)
    {
        if (is_approved)
        {
            PlayerPrefs.SetInt(TERMS_OF_SERVICE_MANAGER_LAST_APPROVAL_VERSION, ABVariables.GDPR_MESSAGE_VERSION.Value);
        }
        else
        {
            PlayerPrefs.SetInt(TERMS_OF_SERVICE_MANAGER_LAST_APPROVAL_VERSION, -1);
        }
    }

    private static void on_gdpr_permission_positive()
    {
        set_gdpr_approval_version(true);

        Dictionary<string, string> event_data = new Dictionary<string, string>();
        // Logged before the stored ad ID is overwritten below, so the event keeps both the old and
        // the new value.
        event_data["LastAdID"] = AdIDAtTimeOfApproval;
        event_data["CurrentAdID"] = DeviceUtilities.AdvertiserID;
        event_data["Button"] = m_gdpr_button_positive_text;
        event_data["TotalRequests"] = TotalGDPRRequests.ToString();

        AdIDAtTimeOfApproval = DeviceUtilities.AdvertiserID;

        relay_gdpr_permission_response(ref event_data);
    }

    private static void on_gdpr_permission_negative()
    {
        set_gdpr_approval_version(false);

        Dictionary<string, string> event_data = new Dictionary<string, string>();
        event_data["Button"] = m_gdpr_button_negative_text;

        relay_gdpr_permission_response(ref event_data);
    }

    private static void relay_gdpr_permission_response(ref Dictionary<string, string> additional_data)
    {
        // Cleared before the handlers run, so the prompt reads as closed to them; the handler list
        // is then emptied, so each queued handler hears one answer per prompt.
        IsGDPRPromptPending = false;

        if (s_on_gdpr_permission_response != null)
        {
            s_on_gdpr_permission_response.Invoke(IsGDPRPermissionGranted);
            s_on_gdpr_permission_response = null;
        }

        additional_data["Type"] = "GDPR";
        Metrics.track_event(new MetricEventData("Pressed", "CyleBex", "TermsOfService", "Dialogs", additional_data), MetricsLevel.Normal, false);
    }

    private static void request_gdpr_permission()
    {
        if (!IsGDPRPromptPending)
        {
            // Returns without counting or showing anything until the callback manager, metrics and
            // A/B test manager are all ready.
            if (NativeUtilitiesCallbackManager.Instance == null)
                return;
            else if (!Singleton<Metrics>.Instance.Initialized)
                return;
            else if (!Singleton<ABTestManager>.Instance.Initialized)
                return;

            // Counted before the dialog opens, so the cap in the add accessor counts prompts
            // shown, not prompts answered.
            TotalGDPRRequests++;
            IsGDPRPromptPending = true;

            Dictionary<string, string> event_data = new Dictionary<string, string>();
            event_data["Type"] = "GDPR";
            event_data["TotalRequests"] = TotalGDPRRequests.ToString();
            Metrics.track_event(new MetricEventData("Displayed", "CyleBex", "TermsOfService", "Dialogs", event_data), MetricsLevel.Normal, false);

            string message;

            // A missing key or a -1 (never approved, declined or withdrawn) gets the full message
            // built with the product name parts; a stored older version gets the update text
            // instead.
            if (PlayerPrefs.GetInt(TERMS_OF_SERVICE_MANAGER_LAST_APPROVAL_VERSION, -1) == -1)
            {
                message = AppInfo.Instance.ProductNameSuffix + (!string.IsNullOrEmpty(AppInfo.Instance.ProductName) ? AppInfo.Instance.ProductName : string.Empty) + ABVariables.GDPR_MESSAGE_TEXT.Value;
            }
            else
            {
                message = ABVariables.GDPR_UPDATE_TEXT.Value;
            }

            // The decline label is passed only when the A/B flag enables declining; the two
            // handlers above receive the button presses.
            DeviceUtilities.show_native_dialog(string.Empty, message,
                m_gdpr_button_positive_text,
                ABVariables.GDPR_DECLINE_BUTTON_ENABLED.Value ? m_gdpr_button_negative_text : string.Empty,
                m_should_negative_be_bold,
                on_gdpr_permission_positive,
                on_gdpr_permission_negative);
        }
    }

    #endregion Methods
}
