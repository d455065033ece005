/*
 * Collects a player's feedback message, checks it, and emails it over SMTP with device, module and
 * game diagnostics plus attached variable, log and manifest files. send_feedback checks the input
 * and stores it in instance fields, writes two variable snapshots to disk, and starts
 * send_coroutine. That coroutine builds the message through create_mail_message and
 * fetch_body_text, sends it asynchronously, and polls m_is_sending each frame until
 * send_completed_callback clears it. Every outcome, including rejected input, is reported through
 * handle_send_finished to the static on_send_complete_event. A running fail count, reset by a
 * successful send, makes IsAvailable false once it reaches the configured limit.
 */
using UnityEngine;
using System;
using System.Text;
using System.IO;
using System.Net;
using System.Net.Mime;
using System.Net.Mail;
using System.Net.Security;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;

public class UserFeedback : Singleton<UserFeedback>
{
    /// <summary>
    /// Valid is pinned to -1, so the remaining codes number from 0. Each code maps to player-facing
    /// text in SEND_RESULT_TEXT_VALUES.
    /// </summary>
    public enum ErrorCodes
    {
        Valid = -1,
        InvalidSubject,
        InvalidSenderEmail,
        InvalidFeedbackBody,
        SendFailed
    }

    /// <summary>
    /// A single WaitForSeconds instance is reused by every send. It is awaited after the result has
    /// been reported and before the message and its attachments are disposed.
    /// </summary>
    private static readonly YieldInstruction MAIL_DISPOSAL_DELAY = new WaitForSeconds(2.0f);

    public const string FILE_NAME_ABV = "ABVariables.json";
    public const string FILE_NAME_ABV_CACHED = "ABVariables.Cached.json";

    /// <summary>
    /// Incremented when create_mail_message throws, when the send fails to start, and when the
    /// callback reports an error or cancellation. It returns to zero only on a successful send. It
    /// lives only in memory, so each new instance starts at zero.
    /// </summary>
    private int m_fail_count = 0;           /// Keeps track of how many times the sending of the email has failed.  The UserFeedback is unavailable when this fails too many times

    /// <summary>
    /// Set only after the message has been built, and cleared by the callback or by a failed start.
    /// While it is true, send_feedback returns at once without raising any completion event.
    /// </summary>
    private bool m_is_sending = false;      /// Keeps track of whether or not the mail is in the process of being sent
    private string m_sender_email = string.Empty;
    private string m_feedback_subject = string.Empty;
    private string m_feedback_body = string.Empty;
    private string m_game_info = string.Empty;
    /// <summary>
    /// Empty after a successful callback. send_coroutine reads it once polling ends to choose
    /// between Valid and SendFailed.
    /// </summary>
    private string m_error_string = string.Empty;

    /// <summary>
    /// May be null. create_mail_message checks is_null_or_empty before attaching from it.
    /// </summary>
    private string[] m_extra_filepaths = null;

    /// ABVarialbes save locations
    private string m_file_path_abv = string.Empty;
    /// <summary>
    /// Both paths stay empty until cache_abv_filepaths fills them on the first read of ABVFilePath
    /// or CachedABVFilePath.
    /// </summary>
    private string m_file_path_abv_cached = string.Empty;

    /// <summary>
    /// get_target_email uses this only when running in the editor and the subject is not a routing
    /// address.
    /// </summary>
    public string TargetEditorEmail { get; set; }

    /// When running on a Debug Build or in the QAContext, allow the developer to specify which email address to send the feedback to
    public string TargetDeveloperEmail { get; set; }

    /// Accessor for path to where ABVariables are saved on disk
    public string ABVFilePath
    {
        get
        {
            // The first access fixes both paths. Later reads reuse them even if the storage path
            // changes.
            cache_abv_filepaths();
            return m_file_path_abv;
        }
    }

    /// Accessor for path to where cached ABVariables are saved on disk
    public string CachedABVFilePath
    {
        get
        {
            cache_abv_filepaths();
            return m_file_path_abv_cached;
        }
    }

    /// Indicates if the UserFeedback class is available to send feedback
    public bool IsAvailable
    {
        get
        {
            // All five string settings must be non-empty, the port must be positive, and the fail
            // count must be below the limit. With a limit of 3, three failures in a row make this
            // false until a success resets the count. send_feedback does not consult this
            // property.
            return
                string.IsNullOrEmpty(ABVariables.FEEDBACK_RECIPIENT_EMAIL.Value) == false &&
                string.IsNullOrEmpty(ABVariables.FEEDBACK_SENDER_EMAIL.Value) == false &&
                string.IsNullOrEmpty(ABVariables.FEEDBACK_SENDER_HOST.Value) == false &&
                string.IsNullOrEmpty(ABVariables.FEEDBACK_SENDER_PASSWORD.Value) == false &&
                string.IsNullOrEmpty(ABVariables.FEEDBACK_SENDER_USER_NAME.Value) == false &&
                ABVariables.FEEDBACK_SENDER_PORT.Value > 0 &&
                m_fail_count < ABVariables.FEEDBACK_FAIL_LIMIT.Value;
        }
    }

    /// Keeps track of how many feedback emails the user has sent
    public int NumEmailSent
    {
        // PlayerPrefs keeps the count across sessions. GetInt returns 0 while the key is absent.
        get { return PlayerPrefs.GetInt(NUM_EMAIL_SENT_SAVE_KEY); }
        private set { PlayerPrefs.SetInt(NUM_EMAIL_SENT_SAVE_KEY, value); }
    }

    /// Callback for when the feedback email has completed (either success or failure)
    public static event Action<ErrorCodes, string> on_send_complete_event = null;
    /// <summary>
    /// The text for each code is passed with that code to on_send_complete_event.
    /// handle_send_finished falls back to DEFAULT_RESULT_TEXT for any code not listed here.
    /// </summary>
    public static readonly Dictionary<ErrorCodes, string> SEND_RESULT_TEXT_VALUES = new Dictionary<ErrorCodes, string>()
    {
        {ErrorCodes.Valid, "Thank you for the feedback"},
        {ErrorCodes.InvalidSubject, "Invalid Subject.\nPlease try again."},
        {ErrorCodes.InvalidSenderEmail, "Invalid Email Address.\nPlease try again."},
        {ErrorCodes.InvalidFeedbackBody, "Invalid Message.\nPlease try again."},
        {ErrorCodes.SendFailed, "Feedback failed to be sent.\nPlease try again later."},
    };
    private const string DEFAULT_RESULT_TEXT = "Feedback failed to be sent.\nPlease try again later.";

    /// <summary>
    /// Placeholder address; is_email_format_valid rejects it case-insensitively.
    /// </summary>
    public const string GENERIC_EMAIL = "user@mail.com";
    public const string GENERIC_SUBJECT = "Game Feedback";
    /// <summary>
    /// Placeholder body; send_feedback rejects it case-insensitively.
    /// </summary>
    public const string GENERIC_BODY = "Type feedback here...";
    /// <summary>
    /// Written as HTML because the body is sent with IsBodyHtml set.
    /// </summary>
    public const string SEPARATOR = "<br/>--------------------<br/><br/>";
    public const string NOT_INSTALLED_MODULE_TEXT = "\tModule Not Installed";

    private const string NUM_EMAIL_SENT_SAVE_KEY = "ScreenSendFeedback::NumEmailSent";

    /// Gets the read/write directory used to store log files.
    public static string get_save_file_directory()
    {
        // Prefers the device's internal storage path and falls back to persistentDataPath when
        // that path is null or empty.
        string path = DeviceUtilities.get_internal_storage_path();
        path = (string.IsNullOrEmpty(path) == false) ? path : Application.persistentDataPath;
        return path;
    }

    /// Checks format on the email address
    public static bool is_email_format_valid(string email)
    {
        // This is only a loose shape check. It rejects null or empty input, any space, the
        // placeholder address, or a missing '.' or '@'. The positions of these characters are not
        // checked: "a@b" fails for lack of a dot, while "a.b@" passes.
        if(string.IsNullOrEmpty(email) ||
            email.Contains(" ") ||
            email.ToLower() == GENERIC_EMAIL ||
            email.Contains(".") == false ||
            email.Contains("@") == false)
        {
            return false;
        }

        return true;
    }

    /// Prepares to send the feedback email.
    public void send_feedback(string sender_email, string subject_text, string body_text, string game_info, params string[] additional_file_paths)
    {
        // A second call during a send is dropped silently, and no completion event is raised for
        // it.
        if(m_is_sending)
        {
            return;
        }

        // sender_email, subject_text, body_text and game_info must be non-null, because each is
        // trimmed before anything else is done with it.
        m_sender_email = sender_email.Trim();
        if(is_email_format_valid(m_sender_email) == false)
        {
            // Checks run in this order: email, then subject, then body. The first failure is
            // reported, and nothing is written or sent.
            handle_send_finished(ErrorCodes.InvalidSenderEmail);
            return;
        }

        m_feedback_subject = subject_text.Trim();
        if(string.IsNullOrEmpty(m_feedback_subject))
        {
            handle_send_finished(ErrorCodes.InvalidSubject);
            return;
        }

        m_feedback_body = body_text.Trim();
        // The comparison ignores case, so an untouched placeholder in the text field is rejected.
        if(string.IsNullOrEmpty(m_feedback_body) || m_feedback_body.ToLower() == GENERIC_BODY.ToLower())
        {
            handle_send_finished(ErrorCodes.InvalidFeedbackBody);
            return;
        }

        m_game_info = game_info.Trim();
        m_extra_filepaths = additional_file_paths;

        // Dashboard values go to ABVFilePath and local values to CachedABVFilePath.
        // create_mail_message attaches both files, and clear_files deletes them after the send.
        save_ab_variables(ABVFilePath, ABTestManager.VariableValueType.Dashboard);
        save_ab_variables(CachedABVFilePath, ABTestManager.VariableValueType.Local);
        // Models are saved under the same QA condition that create_mail_message uses to attach the
        // .txt files from their directory.
        if(Singleton<QAToolkit>.Instance.IsAvailable)
        {
            RealTimePredictionManager.Instance.save_active_models();
        }

        CoroutineManager.Instance.start_coroutine(this, "send_feedback_message", send_coroutine());
    }

    /// Prepares the system info portions of the Feedback Message
    public string fetch_system_info()
    {
        // Each entry ends in a newline and most start with a tab. fetch_body_text later turns
        // these into HTML breaks and indents. The final Trim drops the trailing newline.
        StringBuilder mesg_builder = new StringBuilder(1024);
        mesg_builder.AppendLine("<b>Device Info:</b>");
        mesg_builder.AppendLine("\tDevice Model: " + SystemInfo.deviceModel);
        mesg_builder.AppendLine("\tDevice Name: " + SystemInfo.deviceName);
        mesg_builder.AppendLine("\tDevice Type: " + SystemInfo.deviceType);
        // Times use a day-first dd.MM.yyyy format followed by an offset.
        mesg_builder.AppendLine(string.Format("\tDevice Time: {0:dd.MM.yyyy HH:mm:ss zzz}", DateTime.UtcNow));
        mesg_builder.AppendLine(string.Format("\tNetwork Time(Projected): {0:dd.MM.yyyy HH:mm:ss zzz}", NetworkTime.ProjectedDate));
        // The override clock values are reported only while GCDateTime is enabled.
        if(GCDateTime.IsEnabled)
        {
            mesg_builder.AppendLine(string.Format("\tOverride File Time: {0:dd.MM.yyyy HH:mm:ss zzz}", GCDateTime.UtcNow));
            mesg_builder.AppendLine(string.Format("\tOverride File Network Time: {0:dd.MM.yyyy HH:mm:ss zzz}", GCDateTime.NetworkProjectedDate));
        }
        mesg_builder.AppendLine("\tGraphics Device ID: " + SystemInfo.graphicsDeviceID);
        mesg_builder.AppendLine("\tGraphics Device Name: " + SystemInfo.graphicsDeviceName);
        mesg_builder.AppendLine("\tGraphics Device Type: " + SystemInfo.graphicsDeviceType);
        mesg_builder.AppendLine("\tGraphics Device Vendor: " + SystemInfo.graphicsDeviceVendor);
        mesg_builder.AppendLine("\tGraphics Memory Size: " + SystemInfo.graphicsMemorySize);
        mesg_builder.AppendLine("\tGraphics Multi Threaded: " + SystemInfo.graphicsMultiThreaded);
        mesg_builder.AppendLine("\tGraphics Shader Level: " + SystemInfo.graphicsShaderLevel);
        mesg_builder.AppendLine("\tMax Texture Size: " + SystemInfo.maxTextureSize);
        mesg_builder.AppendLine("\tOperating System: " + SystemInfo.operatingSystem);
        mesg_builder.AppendLine("\tProcessor Count: " + SystemInfo.processorCount);
        mesg_builder.AppendLine("\tProcessor Frequency: " + SystemInfo.processorFrequency);
        mesg_builder.AppendLine("\tProcessor Type: " + SystemInfo.processorType);
        mesg_builder.AppendLine("\tSupports Accelerometer: " + SystemInfo.supportsAccelerometer);
        mesg_builder.AppendLine("\tSystem Memory Size: " + SystemInfo.systemMemorySize);

        mesg_builder.AppendLine("\tData Path: " + Application.dataPath);
        // Each figure from DeviceUtilities is printed with a "b" suffix appended.
        mesg_builder.AppendLine("\tExternal Available Space: " + DeviceUtilities.get_available_space(DeviceUtilities.get_external_storage_path()) + "b");
        mesg_builder.AppendLine("\tExternal Total Space: " + DeviceUtilities.get_total_space(DeviceUtilities.get_external_storage_path()) + "b");
        mesg_builder.AppendLine("\tInternal Available Space: " + DeviceUtilities.get_available_space(DeviceUtilities.get_internal_storage_path()) + "b");
        mesg_builder.AppendLine("\tInternal Total Space: " + DeviceUtilities.get_total_space(DeviceUtilities.get_internal_storage_path()) + "b");

        return mesg_builder.ToString().Trim();
    }

    /// Prepares the cylebex info portions of the Feedback Message
    public string fetch_cylebex_module_info()
    {
        // Sections are divided by SEPARATOR. Each history list skips null or empty entries.
        StringBuilder mesg_builder = new StringBuilder(1024);

        mesg_builder.AppendLine("<b>CyleBex Modules:</b>");
        mesg_builder.AppendLine();

        mesg_builder.AppendLine("<b>UserIDs:</b>");
        mesg_builder.AppendLine("\tAvailable IDs:");
        Dictionary<string, string> available_ids = UserIDs.get_all_available_ids();
        foreach(KeyValuePair<string, string> info in available_ids)
        {
            mesg_builder.AppendLine(string.Format("\t\t{0}: {1}", info.Key, info.Value));
        }
        mesg_builder.AppendLine();
        mesg_builder.AppendLine("\tAdTrackingEnabled: " + DeviceUtilities.IsAdTrackingEnabled);

        mesg_builder.AppendLine("\tAdvertiserID Change History:");
        foreach(string history in Singleton<AdvertiserIdChangeTracker>.Instance.ChangeHistory)
        {
            if(string.IsNullOrEmpty(history) == false)
            {
                mesg_builder.AppendLine(string.Format("\t\t{0}", history));
            }
        }

        mesg_builder.Append(SEPARATOR);

        mesg_builder.AppendLine("<b>NetworkStateManager:</b>");
        mesg_builder.AppendLine("\tNetwork Time History:");
        foreach(string history in NetworkTime.NetworkDateHistory)
        {
            if(string.IsNullOrEmpty(history) == false)
            {
                mesg_builder.AppendLine(string.Format("\t\t{0}", history));
            }
        }

        mesg_builder.Append(SEPARATOR);

        mesg_builder.AppendLine("<b>IAP:</b>");
        mesg_builder.AppendLine("\tPurchase History:");
        foreach(string history in IAPManager.Instance.IAPHistory)
        {
            if(string.IsNullOrEmpty(history) == false)
            {
                mesg_builder.AppendLine(string.Format("\t\t{0}", history));
            }
        }

        mesg_builder.Append(SEPARATOR);

        mesg_builder.AppendLine("<b>AccountsManager:</b>");
        // The account section and the cloud save section are filled only when logged in with no
        // token renewal pending. Otherwise each shows "Not Logged In".
        if(AccountsManager.Instance.IsLoggedIn && AccountsManager.Instance.RenewTokenPending == false)
        {
            mesg_builder.AppendLine(string.Format("\tGC SessionToken: {0}", AccountsManager.Instance.SessionToken));
            mesg_builder.AppendLine(string.Format("\tUserName: {0}", AccountsManager.Instance.GCUsername));
            mesg_builder.AppendLine(string.Format("\tDisplayName: {0}", AccountsManager.Instance.GCDisplayName));
        }
        else
        {
            mesg_builder.AppendLine("\tNot Logged In");
        }

        mesg_builder.Append(SEPARATOR);

        mesg_builder.AppendLine("<b>CloudSave:</b>");
        if(AccountsManager.Instance.IsLoggedIn && AccountsManager.Instance.RenewTokenPending == false)
        {
            Dictionary<string, List<CloudSaveInfo>> header = GCCloudSaveManager.get_header();
            foreach(var pair in header)
            {
                // Only the first entry of each save type is reported, labelled as last posted.
                // Null or empty lists are skipped.
                if(pair.Value.is_null_or_empty() == false)
                {
                    mesg_builder.AppendLine("\tCloud Save Type: " + pair.Value[0].SaveType);
                    // Timestamp is read as seconds since the Unix epoch. For example, 86400 prints
                    // a time one day after the epoch.
                    mesg_builder.AppendLine("\t\tSave Timestamp (Last Posted): " + DateTimeUtilities.UNIX_EPOCH.AddSeconds(pair.Value[0].Timestamp));
                    mesg_builder.AppendLine("\t\tSave ID (Last Posted): " + pair.Value[0].SaveId);
                    mesg_builder.AppendLine("\t\tSave AppVersion (Last Posted): " + pair.Value[0].AppVersion);
                }
            }
        }
        else
        {
            mesg_builder.AppendLine("\tNot Logged In");
        }

        mesg_builder.Append(SEPARATOR);

        mesg_builder.AppendLine("<b>Sweepstakes:</b>");
        mesg_builder.AppendLine(SweepstakesManager.Instance.get_sweepstakes_info());

        mesg_builder.Append(SEPARATOR);

        mesg_builder.AppendLine("<b>DLC:</b>");
        mesg_builder.AppendLine("\tCurrent Manifest Version: " + DownloadManager.Instance.CurrentManifestVersion);

        mesg_builder.AppendLine("\tCache Directory Files:");
        // Any exception while listing the cache directory leaves this list empty, and the rest of
        // the report is still built.
        try
        {
            DirectoryInfo directory_info = new DirectoryInfo(DownloadManager.Instance.CacheDirectory);
            FileInfo[] files = directory_info.GetFiles();
            foreach(FileInfo file in files)
            {
                mesg_builder.AppendLine("\t\t" + file.Name + " - " + file.Length + "b");
            }
        }
        catch(Exception)
        {
        }

        mesg_builder.Append(SEPARATOR);

        mesg_builder.AppendLine("<b>TermsOfService:</b>");
        mesg_builder.AppendLine("\tGDPR Prompt Enabled: " + ABVariables.GDPR_PROMPT_ENABLED.Value);
        mesg_builder.AppendLine("\tIsGDPRPermissionGranted: " + TermsOfServiceManager.IsGDPRPermissionGranted);
        
        return mesg_builder.ToString().Trim();
    }

    /// Prepares the Feedback Message
    private string fetch_body_text()
    {
        // Sections are assembled in this order: sender, app version, user message, system info,
        // module info, game info. The builder starts with 8 KB of capacity.
        StringBuilder mesg_builder = new StringBuilder(1024 * 8);
        // The typed email and the message body go through SecurityElement.Escape, so characters
        // such as < and & appear as text in the HTML body.
        mesg_builder.Append("Email: " + SecurityElement.Escape(m_sender_email.Trim()));

        mesg_builder.Append(SEPARATOR);

        mesg_builder.AppendLine("App Version: " + AppInfo.Instance.Version);
        mesg_builder.AppendLine("App Revision: " + AppInfo.Instance.Revision);

        mesg_builder.Append(SEPARATOR);

        mesg_builder.AppendLine("<b>User Message:</b>");
        mesg_builder.Append(SecurityElement.Escape(m_feedback_body));

        mesg_builder.Append(SEPARATOR);

        mesg_builder.Append(fetch_system_info());

        mesg_builder.Append(SEPARATOR);

        mesg_builder.Append(fetch_cylebex_module_info());

        mesg_builder.Append(SEPARATOR);

        mesg_builder.AppendLine("<b>Game Info:</b>");
        mesg_builder.Append(m_game_info);

        // Conversion happens after every section is assembled, so each newline becomes a break.
        // Each tab becomes an opening span with a 1em left margin.
        mesg_builder.Replace("\n", "<br/>");
        mesg_builder.Replace("\t", "<span style=\"margin-left: 1em;\">");

        return mesg_builder.ToString().Trim();
    }

    /// Handles writing the ABVariables and cached values to disk.
    public void save_ab_variables(string file_path, ABTestManager.VariableValueType value_type = ABTestManager.VariableValueType.Local)
    {
        int capacity = int.MaxValue;

        // Only the first JSON string returned is formatted and written.
        List<string> ab_variables_list = ABTestManager.get_all_variables_as_json(capacity, value_type);
        // An empty result, or empty formatted text, returns without writing, so any file already
        // on disk keeps its contents.
        if(ab_variables_list.Count == 0)
        {
            return;
        }

        string formatted_mesg = JSONFormatter.format(ab_variables_list[0], "    ");
        if(string.IsNullOrEmpty(formatted_mesg))
        {
            return;
        }

        try
        {
            // Write errors are swallowed. create_mail_message then simply skips a file that does
            // not exist.
            File.WriteAllText(file_path, formatted_mesg);
        }
        catch(Exception)
        {
        }
    }

    /// Handles attaching files to Mail Messages
    private void add_file(string file_name, MailMessage mail)
    {
        // Missing files are skipped silently, so attachments such as the error log or the manifest
        // may be absent from a given mail.
        if(File.Exists(file_name) == false)
        {
            return;
        }

        // Attachment opens the file, and it stays open until the attachment is disposed at the end
        // of send_coroutine.
        Attachment attachment = new Attachment(file_name, MediaTypeNames.Application.Octet);
        ContentDisposition disposition = attachment.ContentDisposition;
        disposition.CreationDate = File.GetCreationTime(file_name);
        disposition.ModificationDate = File.GetLastWriteTime(file_name);
        disposition.ReadDate = File.GetLastAccessTime(file_name);
        mail.Attachments.Add(attachment);
    }

    /// Handles the email sending coroutine
    private IEnumerator send_coroutine()
    {
        // The message is built before the sending flag is set, so a build failure reports
        // SendFailed without marking a send as in progress.
        MailMessage mail = create_mail_message();
        if(mail == null)
        {
            handle_send_finished(ErrorCodes.SendFailed);
            yield break;
        }

        m_is_sending = true;
        // Waits one frame after marking the send before creating the client.
        yield return null;

        try
        {
            SmtpClient client = new SmtpClient();
            client.DeliveryMethod = SmtpDeliveryMethod.Network;
            client.Host = ABVariables.FEEDBACK_SENDER_HOST.Value;
            client.Port = ABVariables.FEEDBACK_SENDER_PORT.Value;
            client.Credentials = new NetworkCredential(ABVariables.FEEDBACK_SENDER_USER_NAME.Value, ABVariables.FEEDBACK_SENDER_PASSWORD.Value);
            // SSL is required. The completion is routed to send_completed_callback, which sets the
            // error state and clears m_is_sending.
            client.EnableSsl = true;
            client.SendCompleted += send_completed_callback;

            // Replaces the process-wide certificate check with one that accepts a certificate only
            // when there are no SSL policy errors.
            ServicePointManager.ServerCertificateValidationCallback = delegate(object s, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
            {
                return sslPolicyErrors == SslPolicyErrors.None;
            };

            // The token travels as UserState and appears in the callback's error strings.
            const string token = "send_message";
            client.SendAsync(mail, token);
        }
        catch(Exception)
        {
            // If setup or SendAsync throws synchronously, the failure is counted, an error string
            // is set, and the flag is cleared so the polling loop below ends at once.
            ++m_fail_count;
            m_error_string = "UserFeedback: send_coroutine: Send failed to start";
            m_is_sending = false;
        }

        // Polls once per frame until the callback or the catch above clears the flag.
        while(m_is_sending)
        {
            yield return null;
        }

        handle_send_finished((string.IsNullOrEmpty(m_error_string)) ? ErrorCodes.Valid : ErrorCodes.SendFailed);

        // The result has already been reported by this point. Disposal afterwards releases the
        // attachment file handles before clear_files deletes the variable files.
        yield return MAIL_DISPOSAL_DELAY;

        mail.Attachments.Dispose();
        mail.Dispose();
        mail = null;

        clear_files();
        // The count is incremented after both successful and failed sends, but not when the
        // message could not be built.
        ++NumEmailSent;
    }

    /// Prepares a mock email.  This allows us to check to make sure emails are being constructed properly
    public MailMessage create_mock_mail_message(string sender, string subject, string body, params string[] extra_filepaths)
    {
        // Returns null unless unit testing is active.
        if(UnitTest.UnitTestManager.IsUnitTestingActive == false)
        {
            return null;
        }

        // Sets the fields only for the duration of the build, then resets them to empty.
        // m_game_info is not set here, so the body uses whatever value it last held. A failed
        // build still increments m_fail_count.
        m_sender_email = sender;
        m_feedback_subject = subject;
        m_feedback_body = body;
        m_extra_filepaths = extra_filepaths;
        MailMessage mail = create_mail_message();

        m_sender_email = string.Empty;
        m_feedback_subject = string.Empty;
        m_feedback_body = string.Empty;
        m_extra_filepaths = null;

        return mail;
    }

    //Prepares an email mesg to be sent
    private MailMessage create_mail_message()
    {
        // The sender name is the part before the first '@', upper-cased: for name@host it becomes
        // NAME. If '@' is missing or at index 0, the whole string is kept.
        MailMessage mail = new MailMessage();
        string sender_name = m_sender_email;
        int at_sign_idx = sender_name.IndexOf('@');
        if(at_sign_idx > 0)
        {
            sender_name = sender_name.Substring(0, at_sign_idx);
        }
        sender_name = sender_name.ToUpper();

        // Any exception during construction counts as a failure and returns null instead of the
        // message.
        try
        {
            mail.From = new MailAddress(ABVariables.FEEDBACK_SENDER_EMAIL.Value);
            mail.To.Add(get_target_email(m_feedback_subject));
            // Format: product suffix and product name, then "::", the sender name, " || ", and the
            // subject.
            mail.Subject = string.Format("{0}{1}::{2} || {3}", AppInfo.Instance.ProductNameSuffix, AppInfo.Instance.ProductName, sender_name, m_feedback_subject);
            mail.Body = fetch_body_text();
            mail.IsBodyHtml = true;

            // Fixed attachments are the two variable snapshots, the error display log and the DLC
            // manifest. add_file skips each one that is missing.
            add_file(ABVFilePath, mail);
            add_file(CachedABVFilePath, mail);
            add_file(ErrorDisplay.SaveFilePath, mail);
            add_file(Path.Combine(DownloadManager.Instance.CacheDirectory, "manifest.json"), mail);

            // The .txt files from the prediction save directory are attached only when the QA
            // toolkit is available. An error while listing them is ignored, and the attachments
            // already added are kept.
            if(Singleton<QAToolkit>.Instance.IsAvailable && Directory.Exists(RealTimePredictionManager.SaveDirectory))
            {
                string[] filepaths = null;
                try
                {
                    filepaths = Directory.GetFiles(RealTimePredictionManager.SaveDirectory);
                    foreach(string filepath in filepaths)
                    {
                        if(filepath.EndsWith(".txt")){ add_file(filepath, mail); }
                    }
                }
                catch(Exception)
                {
                }
            }

            /// Add extra email attachments here.  This param is an optional param array
            if(m_extra_filepaths.is_null_or_empty() == false)
            {
                foreach(string filepath in m_extra_filepaths)
                {
                    add_file(filepath, mail);
                }
            }
        }
        catch(Exception)
        {
            ++m_fail_count;
            return null;
        }

        return mail;
    }

    /// Provides the ability to override the target email for debugging purposes
    public string get_target_email(string feedback_subject)
    {
        // The configured recipient is the default. A routing subject takes precedence over it,
        // then the editor override, then the developer override.
        string target_email = ABVariables.FEEDBACK_RECIPIENT_EMAIL.Value;
        string lowercase_subject = feedback_subject.ToLower();

        // is_dev is true in debug builds, or when the QA toolkit is available.
        bool is_dev = Debug.isDebugBuild;
        if(is_dev == false)
        {
            is_dev = Singleton<QAToolkit>.Instance.IsAvailable;
        }

        // The subject acts as a routing address when it has no space or comma, its first and last
        // '@' coincide, and it ends with one fixed domain suffix. In that case the lowercased
        // subject becomes the recipient.
        if(lowercase_subject.Contains(" ") == false &&
            lowercase_subject.Contains(",") == false &&
            lowercase_subject.IndexOf('@') == lowercase_subject.LastIndexOf('@') &&
            lowercase_subject.EndsWith("@dalratec.com"))
        {
            target_email = lowercase_subject;
        }
        else if(Application.isEditor && string.IsNullOrEmpty(TargetEditorEmail) == false)
        {
            target_email = TargetEditorEmail;
        }
        else if(is_dev && string.IsNullOrEmpty(TargetDeveloperEmail) == false)
        {
            target_email = TargetDeveloperEmail;
        }

        return target_email;
    }

    /// Clean up the ABVariables files once the email is sent
    public void clear_files()
    {
        // Each delete has its own try, so a failure on the first file does not skip the second.
        try
        {
            if(File.Exists(ABVFilePath)) { File.Delete(ABVFilePath); }
        }
        catch(Exception)
        {
        }

        try
        {
            if(File.Exists(CachedABVFilePath)) { File.Delete(CachedABVFilePath); }
        }
        catch(Exception)
        {
        }
    }

    /// Cleanup after the email completes (either success or failure)
    private void handle_send_finished(ErrorCodes error)
    {
        string text = string.Empty;
        // Codes missing from the table fall back to DEFAULT_RESULT_TEXT.
        if(SEND_RESULT_TEXT_VALUES.TryGetValue(error, out text) == false)
        {
            text = DEFAULT_RESULT_TEXT;
        }

        // The event is static, so subscribers receive results from any instance. The null check
        // covers the case with no subscribers.
        if(on_send_complete_event != null)
        {
            on_send_complete_event(error, text);
        }
    }

    /// Async callback that is used to track if the email sent or not
    public void send_completed_callback(object sender, AsyncCompletedEventArgs e)
    {
        // UserState holds the string token passed to SendAsync in send_coroutine.
        string token = (string)e.UserState;

        if(e.Error != null)
        {
            m_error_string = string.Format("UserFeedback: send_completed_callback: [{0}] {1}", token, e.Error.ToString());
            ++m_fail_count;
        }
        else if(e.Cancelled)
        {
            m_error_string = string.Format("UserFeedback: send_completed_callback: [{0}] Send canceled", token);
            ++m_fail_count;
        }
        else
        {
            // Success clears the error and resets the fail count, which makes IsAvailable true
            // again if the limit had blocked it.
            m_error_string = string.Empty;
            m_fail_count = 0;
        }

        // The flag is cleared last, after the error state is set, so send_coroutine sees the final
        // m_error_string once its polling loop ends.
        m_is_sending = false;
    }

    /// Cache the paths to the ABVariables files
    private void cache_abv_filepaths()
    {
        // Only the cached path is tested, since both paths are always assigned together. Each path
        // joins the save directory and its file name with '/'.
        if(string.IsNullOrEmpty(m_file_path_abv_cached))
        {
            string save_directory = get_save_file_directory();
            m_file_path_abv = save_directory + '/' + FILE_NAME_ABV;
            m_file_path_abv_cached = save_directory + '/' + FILE_NAME_ABV_CACHED;
        }
    }
}
