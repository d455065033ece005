using System;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class DebugMenuOptions : ScriptableObject
{
	public static readonly string ASSET_FILE_PATH = "Assets/Resources/DebugMenuOptions.asset";
    public static readonly string ASSET_FILE_NAME = "DebugMenuOptions";
	
    /* Initialization */

	private static DebugMenuOptions s_instance;
	
    // These are all set in the editor as they are percentages of the screen size.
    // But we don't know what the screen size is until initialization.
    // I'm not ready to make the debug menu singleton initialization
    // to be contingent on this loading since I want this to be debug-only.
    // Having the two SOs basically might be redundant/confusing, but whatever.
    [SerializeField, HideInInspector]
    private float m_base_font_size_percentage = 0.04F;
    [SerializeField, HideInInspector]
    private Vector2 m_display_location_percentage = Vector2.zero;
    [SerializeField, HideInInspector]
    private float m_max_screen_width_percentage = 0.5f;

    [SerializeField, HideInInspector]
    private int m_max_line_items = 15;
    [SerializeField, HideInInspector]
	private Color m_text_color = new Color(1F, 0F, 0F);
    [SerializeField, HideInInspector]
    private Color m_background_color = new Color(0F, 0F, 0F, 0.8F);
    [SerializeField, HideInInspector]
    private Color m_highlight_color = new Color(1F, 1F, 1F, 0.8F);

    [SerializeField, HideInInspector]
    private  Vector2 m_debug_quick_display_percentage_position = new Vector2(0f,0f);
    [SerializeField, HideInInspector]
    private  Vector2 m_debug_quick_display_percentage_size = new Vector2(0.2f,0.1f);
	[SerializeField, HideInInspector]
	private Color m_debug_quick_text_color = new Color(1F, 0F, 0F);
    [SerializeField, HideInInspector]
    private Color m_debug_quick_background_color = new Color(0F, 0F, 0F, 0.8F);
	
	// Exclusively for runtime
    private int m_base_font_size = 0;
    private Vector2 m_display_location = Vector2.zero;
    private float m_max_width = 0;

    private bool m_ascending = true;
    private bool m_left_hand_oriented = true;
    
    private Vector2 m_debug_quick_display_screen_quadrant = Vector2.zero;
    private Rect m_debug_quick_display_rect = new Rect();

    public static event Action on_editor_options_changed_event;

    public static DebugMenuOptions Instance
    {
    	get 
    	{		
    		if (s_instance == null)
    		{			
                s_instance = Resources.Load(ASSET_FILE_NAME) as DebugMenuOptions;
		
                if (s_instance) 
                {			
                    s_instance.initialize ();   			
                }
            }
		return s_instance;
        }
    }

    // Percentages to persist after builds
    public float BaseFontSizePercentage { get { return m_base_font_size_percentage; } }
    public Vector2 DisplayLocationPercentage { get { return m_display_location_percentage; } }
    public float MaxScreenWidthPercentage { get { return m_max_screen_width_percentage; } }

    public int BaseFontSize { get { return m_base_font_size; } }
    public Vector2 DisplayLocation { get { return m_display_location; } }
    public float MaxLineWidth { get { return m_max_width; } }

    public int MaxLines { get { return m_max_line_items; } }
    public Color TextColor { get { return m_text_color; } }
    public Color BackgroundColor { get { return m_background_color; } }
    public Color HighlightColor { get { return m_highlight_color; } }

    public bool Ascending { get { return m_ascending; } }
    public bool LeftHandOriented { get { return m_left_hand_oriented; } }

    public Vector2 DebugQuickDisplayPercentagePosition { get { return m_debug_quick_display_percentage_position; } }
    public Vector2 DebugQuickDisplayPercentageSize { get { return m_debug_quick_display_percentage_size; } }

    public Rect DebugQuickDisplayRect { get { return m_debug_quick_display_rect; } }
    public Color DebugQuickTextColor { get { return m_debug_quick_text_color; } }
    public Color DebugQuickBackgroundColor { get { return m_debug_quick_background_color; } }
    public Vector2 DebugQuickDisplayScreenQuadrant { get { return m_debug_quick_display_screen_quadrant; } }

    private void initialize()
    {
    	Vector2 screen_size;
    	screen_size.x = Screen.width;
    	screen_size.y = Screen.height;

    	m_display_location.x = screen_size.x * m_display_location_percentage.x;
    	m_display_location.y = screen_size.y * m_display_location_percentage.y;

        m_ascending = (screen_size.y / 2f) < m_display_location.y;
        m_left_hand_oriented = (screen_size.x / 2f) > m_display_location.x;

        m_base_font_size = (int) (screen_size.y * m_base_font_size_percentage);

        m_max_width = screen_size.x * m_max_screen_width_percentage;

        m_debug_quick_display_rect.x = screen_size.x * m_debug_quick_display_percentage_position.x;
        m_debug_quick_display_rect.y = screen_size.y * m_debug_quick_display_percentage_position.y;
        m_debug_quick_display_rect.width = screen_size.x * m_debug_quick_display_percentage_size.x;
        m_debug_quick_display_rect.height = screen_size.y * m_debug_quick_display_percentage_size.y;
        m_debug_quick_display_screen_quadrant = new Vector2(((screen_size.x / 2f) > m_debug_quick_display_rect.x) ? -1 : 1, (((screen_size.y / 2f) < m_debug_quick_display_rect.y) ? -1 : 1));
    }
}
