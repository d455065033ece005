using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class TextAlertDisplay : MonoBehaviour
{
    private const float DISPLAY_TIME = 5f;
    private const float FLASH_TIME = 0.5f;
    private const float FONT_SIZE_PER_PIXEL = 19.0f / 1000.0f;

    private readonly Color DEFAULT_TEXT_COLOR = new Color(1f, 0f, 0f); // RED,
    private readonly YieldInstruction COROUTINE_YIELD_INSTRUCTION = new WaitForSeconds(0.1f);

    private struct DisplayInfo
    {
        #region Properties
        public string m_text;
        public bool m_flashing_enabled;
        public Color m_text_color;
        public Color m_inverted_text_color;
        #endregion //REGION -------- End Properties

        #region Methods
        public DisplayInfo(string text, bool flashing_enabled, Color text_color, Color inverted_text_color)
        {
            m_text = text;
            m_flashing_enabled = flashing_enabled;
            m_text_color = text_color;
            m_inverted_text_color = inverted_text_color;
        }
        #endregion //REGION -------- End Methods
    }

    //==============================================================================
    // Private member variables
    //==============================================================================
    private bool m_system_enabled = false;
    private string m_current_text = string.Empty;
    /// <summary>
    /// Alerts waiting to be displayed.
    /// </summary>
    private Queue<DisplayInfo> m_current_text_queue = new Queue<DisplayInfo>();
    private bool m_color_inverted = false;
    private GUIStyle m_gui_style = new GUIStyle();
    private Rect m_text_rect = new Rect();
    private bool m_display_changed = false;
    
    //==============================================================================
    // Methods
    //==============================================================================
    /// <summary>
    /// Get the unique instance of this class
    /// </summary>
    /// <value>This components instance.</value>
    public static TextAlertDisplay Instance
    {
        get
        {
            // If the instance has not been initialized yet, do it.
            if (s_instance == null)
            {
                GameObject debugManager = GameObject.Find("DebugManagerTextAlertDisplay");
                if (debugManager == null)
                {
                    debugManager = new GameObject("DebugManagerTextAlertDisplay", typeof(TextAlertDisplay));
                }


                s_instance = debugManager.GetComponent<TextAlertDisplay>();
                s_instance.initialize();
                // Finally, attach the gameobject to be persistent.
                if (Application.isPlaying)
                {
                    DontDestroyOnLoad(debugManager);
                }
            }
            
            return s_instance;
        }
    }
    
    /// <summary>
    /// Initialize.
    /// </summary>
    private void initialize()
    {
        // Enabled when the QA toolkit is available or in debug builds.
        #if !NO_QA_TOOLS
        m_system_enabled = QAToolkit.Instance.IsAvailable;
        #endif
        m_system_enabled = m_system_enabled || Debug.isDebugBuild;
        
        if (!m_system_enabled)
        {
            return;
        }
        
        
        // DEFAULT:  option settings.
        m_gui_style.wordWrap = true;
        m_gui_style.fontSize  = Mathf.FloorToInt(Math.Max(Screen.height, Screen.width) * FONT_SIZE_PER_PIXEL);
        m_gui_style.alignment = TextAnchor.MiddleCenter;
        m_gui_style.normal.background = make_colored_texture(new Color(0, 0, 0, 0.8f));
        // Recalculate size of text.
        m_gui_style.fontSize = Screen.height / 30;
        StartCoroutine(display_text_timer_coroutine());
    }
    //--------------------------------------------------------------------------
    
    //--------------------------------------------------------------------------
    /// <summary>
    /// Queues an alert message to show on the Screen
    /// </summary>
    /// <param name="alert_text">Text to show on the Screen.</param>
    /// <param name="flashing_enabled">Should the text flash.</param>
    /// <param name="text_color">Text color; red if not given.</param>
    public void display_debug_alert(string alert_text, bool flashing_enabled = false, Color? text_color = null)
    {
        if (!m_system_enabled)
        {
            return;
        }

        Color final_text_color = (text_color != null) ? text_color.Value : DEFAULT_TEXT_COLOR;
        m_current_text_queue.Enqueue(
                new DisplayInfo(alert_text, flashing_enabled, final_text_color, invert_color(final_text_color)));
    }
    
    /// <summary>
    /// Coroutine that times how long our debug display stays up on the screen.
    /// </summary>
    /// <returns>A functor for the coroutine.</returns>
    private IEnumerator display_text_timer_coroutine()
    {
        while (true)
        {
            // Check to see if the queue is empty or not.
            if (m_current_text_queue.Count > 0)
            {
                float display_time = 0.0f;
                float flashing_time = 0.0f;

                // Get an item out of the queue.
                DisplayInfo info = m_current_text_queue.Dequeue();

                // Apply it to the alert display.
                m_current_text = info.m_text;
                m_gui_style.normal.textColor = info.m_text_color;

                // Calculate the content area of the new text.
                m_text_rect = new Rect(Vector2.zero, m_gui_style.CalcSize(new GUIContent(m_current_text)));
                m_display_changed = true;

                while (display_time < DISPLAY_TIME && !string.IsNullOrEmpty(m_current_text))
                {
                    if (info.m_flashing_enabled)
                    {
                        if (flashing_time > FLASH_TIME)
                        {
                            m_color_inverted = !m_color_inverted;
                            m_gui_style.normal.textColor = (m_color_inverted) ? info.m_inverted_text_color : info.m_text_color;
                            flashing_time = 0.0f;
                        }
                        flashing_time += 0.1f;
                    }
                    display_time += 0.1f;
                    yield return COROUTINE_YIELD_INSTRUCTION;
                }
                dismiss();
            }
            yield return COROUTINE_YIELD_INSTRUCTION;
        }
    }

    
    #region Render Content
    /// <summary>
    /// OnGUI's rendering.
    /// </summary>
    private void OnGUI()
    {
        if (string.IsNullOrEmpty(m_current_text))
        {
            return;
        }
        if (m_gui_style == null)
        {
            return;
        }

        Rect content_area = new Rect(Screen.width / 10, Screen.height / 2, Screen.width * 0.8f, Math.Min(Screen.height * 0.2f, m_text_rect.height + m_gui_style.fontSize));
        if (m_display_changed)
        {
            InputManager.Instance.set_invalid_bounds("TextAlertDisplay", content_area);
            m_display_changed = false;
        }
        if (GUI.Button(content_area, m_current_text, m_gui_style))
        {
            dismiss();
        }
    }

    /// <summary>
    /// Dismiss event.
    /// </summary>
    private void dismiss()
    {
        m_current_text = string.Empty;
        m_color_inverted = false;
        InputManager.Instance.remove_invalid_rect("TextAlertDisplay");
        m_display_changed = true;
    }
    #endregion //REGION -------- End Render Content
    
    /// <summary>
    /// Makes a solid color 2x2 texture.
    /// </summary>
    /// <returns>The texture.</returns>
    /// <param name="color">Color.</param>
    private Texture2D make_colored_texture(Color color)
    {
        Color[] colors = new Color[4];
        for(int i = 0; i < colors.Length; i++)
        {
            colors[i] = color;
        }
        
        Texture2D return_texture = new Texture2D(2, 2);
        return_texture.SetPixels(colors);
        return_texture.Apply();
        return return_texture;
    }
    
    /// <summary>
    /// Inverts the color.
    /// </summary>
    /// <returns>The color.</returns>
    /// <param name="color">Color.</param>
    private Color invert_color(Color color)
    {
        // Convert the color to HSV.
        float h, s, v;
        Color.RGBToHSV(color, out h, out s, out v);
        
        // If the values aren't large enough to see, set it to the default alert color of red.
        if (h <= 0.0001f && s <= 0.0001f)
        {
            return DEFAULT_TEXT_COLOR;
        }
        
        // Inverting the color means shifting the hue by half, whether the value is incremented or
        // decremented depends on the original value.
        h = (h > 0.5f) ? h - 0.5f : h + 0.5f;
        
        return Color.HSVToRGB(h, s, v);
    }
    //==============================================================================

    #region Variable References
    // This component is a singleton class.  Therefore, have to maintain a callback to the prefab in memory.
    private static TextAlertDisplay s_instance = null;
    #endregion //REGION -------- End Variable References
}
