using UnityEngine;
using System;

#if !NO_QA_TOOLS
/// <summary>
/// Adds a QuickButton to the Debug menu
/// </summary>
public class DebugMenuQuickContextButton : MonoBehaviour
{
    #region Private member variables:
    private const float HEIGHT_BUFFER = 4f;
    private const float WIDTH_BUFFER = 6f;
    
    //==============================================================================
    // Private member variables
    //==============================================================================
    private bool        m_system_enabled     = false;   // Is the system currently enabled?
    private bool        m_display_changed    = false;
    private GUIStyle    m_gui_style          = new GUIStyle();
    private Rect        m_button_rect        = new Rect();
    //==============================================================================
    #endregion

    public string       CurrentButtonText    { get; private set; }
    public Action       CurrentButtonAction  { get; private set; }
    /// <summary>
    /// Get the unique instance of this class
    /// </summary>
    /// <value>This components instance.</value>
    public static DebugMenuQuickContextButton Instance
    {
        get
        {
            // If the instance has not been initialized yet, do it.
            if (s_instance == null)
            {
                GameObject button_object = GameObject.Find("DebugMenuQuickContextButton");
                if (button_object == null)
                {
                    button_object = new GameObject("DebugMenuQuickContextButton", typeof(DebugMenuQuickContextButton));
                }
                s_instance = button_object.GetComponent<DebugMenuQuickContextButton>();
                s_instance.initialize();
                // Finally, attach the gameobject to be persistent.
                if (Application.isPlaying)
                {
                    DontDestroyOnLoad(button_object);
                }
            }
            
            return s_instance;
        }
    }
    /// <summary>
    /// Sets the quick button.
    /// </summary>
    /// <param name="label">Text on the button.</param>
    /// <param name="action">Action run when the button is pressed.</param>
    public void set_quick_button_action(string label, Action action){
        if(string.IsNullOrEmpty(label)){
            return;
        }
        if(action == null){
            return;
        }
        CurrentButtonText = label;
        CurrentButtonAction = action;
        m_display_changed = true;
    }
    public void clear_quick_button(){
        CurrentButtonText = string.Empty;
        CurrentButtonAction = null;
        m_display_changed = true;
    }
    /// <summary>
    /// Initializes if the system is enabled.
    /// </summary>
    private void initialize()
    {
        // Only enabled in debug builds.
        m_system_enabled = Debug.isDebugBuild;
        
        if (!m_system_enabled)
        {
            return;
        }
        
        
        m_gui_style.alignment = TextAnchor.MiddleCenter;
		m_gui_style.richText = true;
        m_gui_style.wordWrap = true;
        
        // Display options are updated here.
        on_display_options_changed_listener();
    }
    //--------------------------------------------------------------------------
    
    //--------------------------------------------------------------------------
    /// <summary>
    /// Applies the display options to the button style and rectangle.
    /// </summary>
    private void on_display_options_changed_listener()
    {
        m_gui_style.normal.textColor = DebugMenuOptions.Instance.DebugQuickTextColor;
        m_gui_style.normal.background = make_colored_texture(DebugMenuOptions.Instance.DebugQuickBackgroundColor);
        
        // Reset the button rectangle.
        m_button_rect = new Rect(0, 0, DebugMenuOptions.Instance.DebugQuickDisplayRect.width, DebugMenuOptions.Instance.DebugQuickDisplayRect.height);
        m_button_rect.x = DebugMenuOptions.Instance.DebugQuickDisplayRect.x - (DebugMenuOptions.Instance.DebugQuickDisplayScreenQuadrant.x == -1 ? 0: DebugMenuOptions.Instance.DebugQuickDisplayRect.width);
        m_button_rect.y = DebugMenuOptions.Instance.DebugQuickDisplayRect.y - (DebugMenuOptions.Instance.DebugQuickDisplayScreenQuadrant.y == 1 ? 0: DebugMenuOptions.Instance.DebugQuickDisplayRect.height);
    }
    //--------------------------------------------------------------------------
    
    //==========================================================================
    #region All other OnGUI Render Content
    /// <summary>
    /// OnGUI is called for rendering and handling GUI events.
    /// </summary>
    private void OnGUI()
    {
        if (!m_system_enabled)
        {
            return;
        }
        if (m_gui_style == null)
        {
            return;
        }
        
        bool invalid_bounds_changed = m_display_changed;
        m_display_changed = false;
        
        if(string.IsNullOrEmpty(CurrentButtonText) || CurrentButtonAction == null){
            if(invalid_bounds_changed)
            {
                InputManager.Instance.remove_invalid_rect("DebugMenuQuickContext.Button");
            }
            return;
        }
        
        float guiHeight = m_gui_style.CalcHeight(new GUIContent(CurrentButtonText), DebugMenuOptions.Instance.DebugQuickDisplayRect.width);
        if(guiHeight > DebugMenuOptions.Instance.DebugQuickDisplayRect.height)
        {
            m_gui_style.fontSize = Mathf.FloorToInt(m_gui_style.fontSize/(guiHeight/DebugMenuOptions.Instance.DebugQuickDisplayRect.height));
        }
        while(guiHeight < DebugMenuOptions.Instance.DebugQuickDisplayRect.height)
        {
            m_gui_style.fontSize++;
            guiHeight = m_gui_style.CalcHeight(new GUIContent(CurrentButtonText), DebugMenuOptions.Instance.DebugQuickDisplayRect.width);
        }
                
        if(GUI.Button(m_button_rect, CurrentButtonText, m_gui_style))
        {
            CurrentButtonAction();
        }
        
        if(invalid_bounds_changed)
        {
            InputManager.Instance.set_invalid_bounds("DebugMenuQuickContext.Button", m_button_rect);
        }
    }
    #endregion //REGION -------- End All other OnGUI Render Content
    //==========================================================================
    
    //--------------------------------------------------------------------------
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
    //--------------------------------------------------------------------------
    #region Variable References
    // This component is a singleton class.  Therefore, have to maintain a callback to the prefab in memory.
    private static DebugMenuQuickContextButton s_instance = null;
    #endregion //REGION -------- End Variable References
}
#endif
//=== End of File.
