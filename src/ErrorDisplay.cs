using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CyleBex.NativeUtilities;

public class ErrorDisplay : MonoBehaviour
{
    public const string ASSET_FILE_NAME = "DebugManagerErrorDisplay";       //The name of the asset file.
    public const string ASSET_DIRECTORY_PATH = "Assets/Resources/";
    public const string ASSET_FILE_PATH = "Assets/Resources/DebugManagerErrorDisplay.prefab";       //The path to the asset prefab resource.

    public const string LOG_FILE_NAME = "GCErrorDisplay_Log.txt";

    private const string DISMISSABLE_DELAY_COROUTINE_NAME = "ErrorDisplayDismissable";
    private const float BANNER_HEIGHT                     = 80;    // Banner displays are a constant 80x512
    private const float BANNER_WIDTH                      = 512;   // Banner displays are a constant 80x512

    private const float FONT_SIZE_PER_PIXEL               = 19.0f / 1000.0f;

    private struct ErrorDisplayValue
    {
        public string Text;
        public LogLevel Level;

        public ErrorDisplayValue(string text, LogLevel level)
        {
            Text = text;
            Level = level;
        }
    }

    //==============================================================================
    // Private member variables
    //==============================================================================
    [SerializeField]
    private string[]       m_whitelist;
    [SerializeField]
    private Color          m_text_color                  = Color.white;                           // The color of the text.
    [SerializeField]
    private float          m_error_dismissable_delay     = -1;                                  // Time before an Error can be dismissed (Negative Values disables this feature).
    [SerializeField]
    private Color          m_error_background_color      = new Color(1.0f, 0.0f, 0.0f, 0.78f);    // Background color of error text.
    [SerializeField]
    private bool           m_pause_editor_on_error       = false;                                 // Should the editor pause if a debug error occurs.
    [SerializeField]
    private float          m_warning_dismissable_delay   = 1.0f;                                  // Time before a Warning can be dismissed (Negative Values disables this feature).
    [SerializeField]
    private Color          m_warning_background_color    = new Color(1.0f, 175.0f / 255.0f, 0.0f, 0.78f); // Background color of warning text.
    [SerializeField]
    private bool           m_show_warnings               = false;                                 // Should we display debug warnings.
    [SerializeField]
    private bool           m_output_to_file              = true;                                  // Should the errors output to a text file.
    [SerializeField]
    private bool           m_pause_editor_on_warning     = false;                                 // Should the editor pause if a debug warning occurs.

    private Texture2D               m_warning_background  = null;                  // Background image of warning text.
    private Texture2D               m_error_background    = null;                  // Background image of error text.
    private LogLevel                m_error_log_level     = LogLevel.LogNone;      // Is the text currently displayed a warning or an error.
    private GUIStyle                m_gui_style           = new GUIStyle();             // Style of the gui text

    private Vector2                 m_scrollview_current_position = Vector2.zero;
    private Rect                    m_text_rect                   = new Rect();
    private List<ErrorDisplayValue> m_text_strings                = new List<ErrorDisplayValue>();
    private string                  m_current_text                = string.Empty;
    private bool                    m_display_changed             = true;
    private bool                    m_display_dismissable         = false;
    private GUISkin                 m_scrollview_gui_skin         = null;
    private float                   m_scrollbar_size              = 0;
    private int                     m_current_text_index          = 0;
    private bool                    m_index_locked                = false;
    private bool                    m_minimized                   = false;
    private Rect                    m_arrow_rect                  = new Rect();           // Rect of the current arrow being drawn
    private GUIStyle                m_arrow_style                 = null;                 // Style of the arrows
    
    //==============================================================================
    // Properties
    //==============================================================================
    public static string SaveFilePath
    {
        get { return ErrorDisplay.SaveFileDirectory + "/" + ErrorDisplay.SaveFileName; }
    }

    private static string SaveFileDirectory
    {
        get
        {
            if(DeviceUtilities.is_permission_granted(AndroidDangerousPermissions.WRITE_EXTERNAL_STORAGE))
            {
                return DeviceUtilities.get_external_storage_path();
            }
            return DeviceUtilities.get_internal_storage_path();
        }
    }

    private static string SaveFileName
    {
        get { return LOG_FILE_NAME; }
    }

    /// <summary>
    /// Get the unique instance of this class
    /// </summary>
    /// <value>The error display instance.</value>
    public static ErrorDisplay Instance
    {
        get
        {
            // If the instance has not been initialized yet, do it.
            if (s_instance == null)
            {
                GameObject display_object = GameObject.Find(ErrorDisplay.ASSET_FILE_NAME);
                if (display_object == null)
                {
                    UnityEngine.Object resource = Resources.Load(ErrorDisplay.ASSET_FILE_NAME);
                    // Create an instance of the prefab.
                    display_object = Instantiate(resource) as GameObject;
                    display_object.name = ErrorDisplay.ASSET_FILE_NAME;
                }
                s_instance = display_object.GetComponent<ErrorDisplay>();
                DontDestroyOnLoad(display_object);
            }
            
            return s_instance;
        }
    }
    //==============================================================================

    /// <summary>
    /// Initialize
    /// </summary>
    public void initialize()
    {
        m_gui_style.wordWrap  = true;
        m_gui_style.fontSize  = Mathf.FloorToInt(Math.Max(Screen.height, Screen.width) * FONT_SIZE_PER_PIXEL);
        m_gui_style.alignment = TextAnchor.LowerLeft;
        m_gui_style.normal.textColor = m_text_color;

        // Listen for any unhandled Debug.Logs for the lifetime of this object.
        Application.logMessageReceived += handle_log;

        #if !NO_QA_TOOLS
        if(!Application.isEditor)
        {
            DebugManager.OnLogEvent += on_debug_log_listener;
        }
        else
        {
            m_output_to_file = false;
        }
        #endif

        m_arrow_rect = new Rect(0, 0, Screen.width / 9, Screen.height / 28);

        // Append a session header to the log file.
        if(m_output_to_file)
        {
            var save_file_directory = ErrorDisplay.SaveFileDirectory;
            if(!System.IO.Directory.Exists(save_file_directory))
            {
                System.IO.Directory.CreateDirectory(save_file_directory);
            }
            string initial_string =
                "//===========================================================================\n" +
                "Device: " + DateTime.Now.ToShortDateString() + "_" + DateTime.Now.ToShortTimeString() + "\n" +
                "Override: " + GCDateTime.Now.ToShortDateString() + "_" + GCDateTime.Now.ToShortTimeString() + "\n" +
                "//===========================================================================\n";

            try
            {
                System.IO.File.AppendAllText(save_file_directory + "/" + SaveFileName, initial_string);
            }
            catch(Exception)
            {
                // The log file could not be written.
            }
        }
    }
    

    /// <summary>
    /// Listens for unhandled log exceptions and then displays them on this object.
    /// </summary>
    /// <param name="log_level">Log type.</param>
    /// <param name="message">Error message.</param>
    private void on_debug_log_listener(LogLevel log_level, string message)
    {
        if(log_level == LogLevel.LogNone || log_level == LogLevel.LogDebug)
        {
            return;
        }
        if(log_level == LogLevel.LogWarning && !m_show_warnings)
        {
            return;
        }

        debug_display_error(log_level, message);
    }

    /// <summary>
    /// Raises the log event.
    /// </summary>
    /// <param name="message">Message.</param>
    /// <param name="stack_trace">Stack trace.</param>
    /// <param name="log_type">Type.</param>
    private void handle_log(string message, string stack_trace, LogType log_type)
    {
        if(log_type == LogType.Log)
        {
            return;
        }
        if(log_type == LogType.Warning && !m_show_warnings)
        {
            return;
        }

        debug_display_error(log_type, message + "\n\n" + stack_trace);
    }

    private void debug_display_error(LogType log_type, string error_message)
    {
        LogLevel level = LogLevel.LogError;
        switch(log_type)
        {
            case LogType.Assert:
            case LogType.Error:
            case LogType.Exception:
                level = LogLevel.LogError;
                break;
            case LogType.Warning:
                level = LogLevel.LogWarning;
                break;
            case LogType.Log:
                level = LogLevel.LogVerbose;
                break;
        }
        debug_display_error(level, error_message);
    }

    /// <summary>
    /// Shows error text on the screen.
    /// </summary>
    /// <param name="error_message">Error message.</param>
    private void debug_display_error(LogLevel log_level, string error_message)
    {
        if(!Application.isPlaying || log_level == LogLevel.LogNone)
        {
            return;
        }
        if(is_whitelisted(error_message))
        {
            return;
        }

        if(m_output_to_file)
        {
            string file_string = "\n\n//========================================\n\n";
            try
            {
                System.IO.File.AppendAllText(ErrorDisplay.SaveFileDirectory + "/" + SaveFileName, error_message + file_string);
            }
            catch(Exception)
            {
                // The log file could not be written.
            }
        }
        if(!Debug.isDebugBuild)
        {
            return;
        }

        // Determine which fields to update.
        m_text_strings.Add(new ErrorDisplayValue(error_message, log_level));
        if(!m_index_locked)
        {
            m_current_text_index = m_text_strings.Count - 1;
        }
        else
        {
            if(m_text_strings.Count == 1)
            {
                m_current_text_index = 0;
            }
        }
        update_current_display_text();

        // Delay before enabling the X button.
        m_display_dismissable = false;
        StartCoroutine(dismissable_delay_coroutine(m_error_log_level == LogLevel.LogError ? m_error_dismissable_delay : m_warning_dismissable_delay));

        // Should we pause the editor?
        if((Application.isEditor && m_error_log_level == LogLevel.LogWarning && m_pause_editor_on_warning) ||
           (m_error_log_level == LogLevel.LogError && m_pause_editor_on_error))
        {
            Debug.Break();
        }
    }

	public bool is_whitelisted(string message)
	{
        foreach(var white_listed_message in m_whitelist)
        {
            if(message.Contains(white_listed_message))
            {
                return true;
            }
        }
		return false;
	}
    //--------------------------------------------------------------------------

    //==========================================================================
    #region All other OnGUI Render Content
    
    /// <summary>
    /// OnGUI is called for rendering and handling GUI events.
    /// </summary>
    private void OnGUI()
    {
        if(!Debug.isDebugBuild)
        {
            return;
        }
        if(m_gui_style == null)
        {
            return;
        }
        
        bool invalid_bounds_changed = m_display_changed;
        m_display_changed = false;

        if(string.IsNullOrEmpty(m_current_text))
        {
            if(invalid_bounds_changed)
            {
                InputManager.Instance.remove_invalid_rect("ErrorDisplay.Previous");
                InputManager.Instance.remove_invalid_rect("ErrorDisplay.Next");
                InputManager.Instance.remove_invalid_rect("ErrorDisplay.Dismiss");
                InputManager.Instance.remove_invalid_rect("ErrorDisplay.Minimize");
                InputManager.Instance.remove_invalid_rect("ErrorDisplay.LockToggle");
                InputManager.Instance.remove_invalid_rect("ErrorDisplay.Display");
            }
            return;
        }

        if(m_arrow_style == null)
        {
            m_arrow_style = new GUIStyle(GUI.skin.button);
            m_arrow_style.fontSize = m_gui_style.fontSize;
        }

        m_gui_style.normal.background = (m_error_log_level == LogLevel.LogError) ? get_error_background() : get_warning_background();

        // SKIN.
        GUISkin skin_backup = GUI.skin;
        GUI.skin = get_scrollview_gui_skin();

        // Calculate BANNER offset.
        float ad_offset_height = 0.0f;
        if(AdSystem.BannerVisible && AdSystem.BannerPosition == AdSystem.AdPosition.TOP)
        {
            ad_offset_height = (BANNER_HEIGHT / BANNER_WIDTH) * Screen.width;
        }

        // POSITIONING.
        float rect_height = Math.Min(Screen.height / 3, m_text_rect.height) + m_scrollbar_size;
        Rect view_rect = new Rect(0f, Screen.height - ad_offset_height - rect_height, Screen.width, rect_height);

        Rect arrow_rect = m_arrow_rect;

        arrow_rect.y = Screen.height - ad_offset_height - arrow_rect.height - (m_minimized ? 0 : rect_height);
        
        string arrow_text;
        // PREVIOUS ARROW.
        if(m_text_strings.Count <= 1 || m_current_text_index == 0)
        {
            GUI.enabled = false;
            arrow_text = string.Empty;
        }
        else
        {
            arrow_text = m_current_text_index.ToString();
        }
        if(GUI.Button(arrow_rect, arrow_text + " <--", m_arrow_style))
        {
            cycle_displayed_text(-1);
        }
        if(invalid_bounds_changed)
        {
            InputManager.Instance.set_invalid_bounds("ErrorDisplay.Previous", arrow_rect);
        }
        GUI.enabled = true;

        // NEXT ARROW.
        arrow_rect.x = Screen.width - arrow_rect.width;
        if(m_text_strings.Count <= 1 || m_current_text_index == m_text_strings.Count - 1)
        {
            GUI.enabled = false;
            arrow_text = string.Empty;
        }
        else
        {
            arrow_text = (m_text_strings.Count - 1 - m_current_text_index).ToString();
        }
        if(GUI.Button(arrow_rect, "--> " + arrow_text, m_arrow_style))
        {
            cycle_displayed_text(1);
        }
        if(invalid_bounds_changed)
        {
            InputManager.Instance.set_invalid_bounds("ErrorDisplay.Next", arrow_rect);
        }

        GUI.enabled = true;
        GUI.enabled = m_display_dismissable;
        
        // DISMISS BUTTON.
        arrow_rect.x = Screen.width * 0.78f - arrow_rect.width;
        if(GUI.Button(arrow_rect, "X", m_arrow_style))
        {
            dismiss_all_tapped();
        }
        if(invalid_bounds_changed)
        {
            InputManager.Instance.set_invalid_bounds("ErrorDisplay.Dismiss", arrow_rect);
        }
        GUI.enabled = true;

        // MINIMIZE BUTTON.
        arrow_rect.x = Screen.width * 0.60f - arrow_rect.width;
        if(GUI.Button(arrow_rect, "-", m_arrow_style))
        {
            m_minimized = !m_minimized;
            m_display_changed = true;
        }
        if(invalid_bounds_changed)
        {
            InputManager.Instance.set_invalid_bounds("ErrorDisplay.Minimize", arrow_rect);
        }

        // INDEX LOCKED.
        arrow_rect.x = Screen.width * 0.22f;
        arrow_rect.width += arrow_rect.width / 2;
        m_index_locked = GUI.Toggle(arrow_rect, m_index_locked, m_index_locked ? "Locked" : "Unlocked", m_arrow_style);
        if(invalid_bounds_changed)
        {
            InputManager.Instance.set_invalid_bounds("ErrorDisplay.LockToggle", arrow_rect);
        }

        if(!m_minimized)
        {
            // TEXT
            m_scrollview_current_position = GUI.BeginScrollView(view_rect, m_scrollview_current_position, m_text_rect);
            if(GUI.Button(m_text_rect, m_current_text, m_gui_style))
            {
                dismiss_tapped();
            }
            GUI.EndScrollView();
            if(invalid_bounds_changed)
            {
                InputManager.Instance.set_invalid_bounds("ErrorDisplay.Display", view_rect);
            }
        }

        // SKIN.
        GUI.skin = skin_backup;
    }

    /// <summary>
    /// Lazily get the warning background texture.
    /// </summary>
    /// <returns>The warning background texture.</returns>
    private Texture2D get_warning_background()
    {
        if(m_warning_background == null)
        {
            m_warning_background = make_colored_texture(m_warning_background_color);
        }
        return m_warning_background;
    }

    /// <summary>
    /// Lazily get the error background texture.
    /// </summary>
    /// <returns>The error background texture.</returns>
    private Texture2D get_error_background()
    {
        if(m_error_background == null)
        {
            m_error_background = make_colored_texture(m_error_background_color);
        }
        return m_error_background;
    }

    /// <summary>
    /// Lazily get the scrollview gui skin texture.
    /// </summary>
    /// <returns>The scrollview gui skin texture.</returns>
    private GUISkin get_scrollview_gui_skin()
    {
        if(m_scrollview_gui_skin == null)
        {
            // Set the scrollbar size depending on the Screen.
            m_scrollbar_size = Math.Min((Screen.width * 0.05f), (Screen.height * 0.05f));
            
            GUIStyle vertical_scrollbar_style = GUI.skin.verticalScrollbarThumb;
            vertical_scrollbar_style.fixedWidth = m_scrollbar_size;
            vertical_scrollbar_style.normal.background = make_colored_texture(Color.white);
            GUIStyle horizontal_scrollbar_style = GUI.skin.horizontalScrollbarThumb;
            horizontal_scrollbar_style.fixedHeight = m_scrollbar_size;
            horizontal_scrollbar_style.normal.background = make_colored_texture(Color.white);
            
            // Create the Scrollview skin.
            m_scrollview_gui_skin = GUI.skin;
            m_scrollview_gui_skin.verticalScrollbar.fixedWidth = m_scrollbar_size;
            m_scrollview_gui_skin.horizontalScrollbar.fixedHeight = m_scrollbar_size;
            
            m_scrollview_gui_skin.verticalScrollbarThumb = vertical_scrollbar_style;
            m_scrollview_gui_skin.horizontalScrollbarThumb = horizontal_scrollbar_style;
        }
        return m_scrollview_gui_skin;
    }

    /// <summary>
    /// Makes a solid color 2x2 texture.
    /// </summary>
    /// <returns><see cref="Texture2D"/></returns>
    /// <param name="color">Color to make texture.</param>
    private Texture2D make_colored_texture(Color color)
    {
        var pixels = new Color[4];
        for(var i = 0; i < pixels.Length; ++i)
        {
            pixels[i] = color;
        }

        var return_texture = new Texture2D(2, 2);
        return_texture.SetPixels(pixels);
        return_texture.Apply();
        return return_texture;
    }

    /// <summary>
    /// Coroutine that delays the display of the X. Stops if this component is destroyed.
    /// </summary>
    /// <returns>Coroutine functor.</returns>
    /// <param name="seconds">Seconds to wait before allowing tap of X; negative never allows it.</param>
    private IEnumerator dismissable_delay_coroutine(float seconds)
    {
        if(seconds < 0)
        {
            yield break;
        }
        yield return new WaitForSeconds(seconds);
        m_display_dismissable = true;
        yield break;
    }

    /// <summary>
    /// Event listener for when the text is tapped.
    /// </summary>
    private void dismiss_tapped()
    {
        if(!m_display_dismissable)
        {
            return;
        }

        m_text_strings.RemoveAt(m_current_text_index);

        // Determine which fields to update.
        m_current_text_index = Math.Min(m_current_text_index, m_text_strings.Count - 1);

        update_current_display_text();
        m_scrollview_current_position = Vector2.zero;
    }

    private void dismiss_all_tapped()
    {
        if(!m_display_dismissable)
        {
            return;
        }

        m_text_strings.Clear();  // Clear all.
        m_current_text_index = 0;  // return to index 0.
        update_current_display_text();
        m_scrollview_current_position = Vector2.zero;
    }

    private void cycle_displayed_text(int index_shift)
    {
        m_current_text_index += index_shift;

        m_current_text_index = Math.Max(0, Math.Min(m_current_text_index, m_text_strings.Count - 1));
        update_current_display_text();
    }

    private void update_current_display_text()
    {
        // Ensure that we are within bounds.
        m_current_text_index = Math.Max(0, Math.Min(m_current_text_index, m_text_strings.Count - 1));

        if(m_text_strings.Count == 0)
        {
            m_current_text = string.Empty;
            m_error_log_level = LogLevel.LogNone;
        }
        else
        {
            m_current_text = m_text_strings[m_current_text_index].Text;
            m_error_log_level = m_text_strings[m_current_text_index].Level;

            // Calculate the content area of the new text.
            m_text_rect = new Rect(Vector2.zero, m_gui_style.CalcSize(new GUIContent(m_current_text)));
        }
        m_display_changed = true;
    }

    #endregion //REGION -------- End All other OnGUI Render Content
    //==========================================================================

    #region Variable References
    // This component is a singleton class.  Therefore, have to maintain a callback to the prefab in memory.
    private static ErrorDisplay s_instance = null;
    #endregion //REGION -------- End Variable References
}
//--------------------------------------------------------------------------
public static class FileLogger
{
    private const string LOG_FILE_EXTENSION     = ".txt";
    private const string LOG_FILE_PREV_POSTFIX  = "Prev";
    private const string LOG_FILE_PREV_EXTENSION = LOG_FILE_PREV_POSTFIX + LOG_FILE_EXTENSION;
    private const string SAVE_KEY_IS_ENABLED    = "CyleBex::FileLogger::IsEnabled";
    private const string DEFAULT_FILE_NAME      = "CyleBex.FileLog";

    public static string LogPath
    {
        get 
        { 
            string unit_test_dir_path = string.Empty;
            if(UnitTest.UnitTestManager.IsUnitTestingActive)
            {
                unit_test_dir_path = "UnitTests/";
            }

            if(Application.platform == RuntimePlatform.Android)
            {
                return "/sdcard/DalraTec/" + Application.productName + "/FileLogs/" + unit_test_dir_path;
            }
            // Since ios app sandbox creates a folder, we dont have to split it into different products.
            if(Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return Application.persistentDataPath + "/FileLogs/" + unit_test_dir_path;
            }
            return "/FileLogs/" + unit_test_dir_path;
        }
    }

    //--------------------------------------------------------------------------
    /// <summary>
    /// Writes the given file. This will fail silently if we cannot create a file/folder for any reason.
    /// This intentionally always writes to android external storage.
    /// </summary>
    /// <param name="message">Message to be written.</param>
    /// <param name="file_type">File name.</param>
    [System.Diagnostics.Conditional("DEBUG")]
    public static void log(string message, string file_type = DEFAULT_FILE_NAME)
    {
        if(Application.platform == RuntimePlatform.Android && !DeviceUtilities.is_permission_granted(AndroidDangerousPermissions.WRITE_EXTERNAL_STORAGE))
        {
            return;
        }
        if(file_type.EndsWith(LOG_FILE_PREV_POSTFIX))
        {
            return;
        }

        try
        {
            if(!string.IsNullOrEmpty(LogPath) && !System.IO.Directory.Exists(LogPath))
            {
                System.IO.Directory.CreateDirectory(LogPath);
            }
            using(System.IO.StreamWriter stream = new System.IO.StreamWriter(LogPath + file_type + LOG_FILE_EXTENSION, true))
            {
                message = string.Format("[{0}]  {1}\n\n", System.DateTime.Now.ToString("G"), message);
                stream.Write(message);
            }
        }
        catch(Exception)
        {
            // Anything that happens here means that we cannot save a file. Punt.
        }
    }

    /// <summary>
    /// Rotates the given logs. If no file_types are supplied, it rotates all logs in the log directory.
    /// </summary>
    /// <param name="file_types">File names of logs to be rotated.</param>
    [System.Diagnostics.Conditional("DEBUG")]
    public static void rotate_logs(params string[] file_types)
    {
        if(file_types.is_null_or_empty())
        {
            try
            {
                file_types = Array.ConvertAll(System.IO.Directory.GetFiles(LogPath, "*" + LOG_FILE_EXTENSION), System.IO.Path.GetFileNameWithoutExtension);
            }
            catch(Exception)
            {
                // The log directory could not be read.
            }
        }
        foreach(var file_type in file_types ?? new string[0])
        {
            rotate_log(file_type);
        }
    }
   
    /// <summary>
    /// Rotates the log into a *Prev.txt file. Fails silently if the log file or "previous log" does not exist.
    /// Will invalidate any references to the previous log.
    /// In most cases there are only two "source of truth": Current log and Prev log.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    public static void rotate_log(string file_type = DEFAULT_FILE_NAME)
    {
        if(Application.platform == RuntimePlatform.Android && !DeviceUtilities.is_permission_granted(AndroidDangerousPermissions.WRITE_EXTERNAL_STORAGE))
        {
            return;
        }
        if(file_type.EndsWith(LOG_FILE_PREV_POSTFIX))
        {
            return;
        }

        var file_path      = LogPath + file_type + LOG_FILE_EXTENSION;
        var prev_file_path = LogPath + file_type + LOG_FILE_PREV_EXTENSION;

        try
        {
            // Delete the Prev file if it exists.
            if(System.IO.File.Exists(prev_file_path))
            {
                System.IO.File.Delete(prev_file_path);
            }

            // Move the log to Prev.
            if(System.IO.File.Exists(file_path))
            {
                System.IO.File.Move(file_path, prev_file_path);
            }
        }
        catch(Exception)
        {
            // Anything that happens here means that we cannot move a file. Punt.
        }
    }
    //--------------------------------------------------------------------------
}
