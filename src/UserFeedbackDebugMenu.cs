/// <summary>
/// The debug menu's "[CyleBex] > Send Feedback": QA sends a feedback mail from a build (to the FEEDBACK_* mail
/// settings, e.g. those of the A/B override file); its result shows as an alert.
/// </summary>
[DebugMenuCyleBexFunctionClass]
public static class UserFeedbackDebugMenu
{
    [DebugMenuMainFunction("Send Feedback", 1)]
    public static void send_feedback_from_menu()
    {
        UserFeedback.on_send_complete_event += show_result;
        UserFeedback.Instance.send_feedback("qa@studio.example", "Debug menu feedback", "Sent from the debug menu.", "Session: " + SessionManager.get_num_sessions_played());
    }

    private static void show_result(UserFeedback.ErrorCodes error, string text)
    {
        UserFeedback.on_send_complete_event -= show_result;
        TextAlertDisplay.Instance.display_debug_alert(text);
    }
}
