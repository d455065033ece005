/*
 * Draws self-hosted banner ads from texture atlases as an in-game overlay and turns taps on them
 * into app-store launches. enable picks a random enabled banner and starts two coroutines: one
 * draws the current banner at the end of each frame while it is shown, and the other waits for the
 * refresh time and then asks AdSystem to restart its banner priority cycle. show and hide add and
 * remove this object as an input layer, so taps are checked only while the banner is visible.
 * initialize must run first because it sets the draw rectangles and the callback object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public sealed class InternalBanner : AdWrapperBase, IBanner, IInputLayer
{
    private const string BANNER_ID = "INTERNAL_AD_BANNER";
    /// <summary>
    /// Each atlas holds NUM_BANNERS_PER_ATLAS strips. BANNER_HEIGHT over BANNER_WIDTH sets the
    /// on-screen aspect: on a 1080-pixel-wide screen, 80/512 gives a banner 168.75 pixels tall.
    /// </summary>
    private const float BANNER_HEIGHT = 80.0f;
    private const float BANNER_WIDTH = 512.0f;
    private const float ATLAS_HEIGHT = 256.0f;
    private const float BANNER_SEPARATION = 5.0f;
    private const int NUM_BANNERS_PER_ATLAS = 3;
    
    #region Banner Object
    
    [System.Serializable]
    public class Banner
    {
        public string m_name;
        public int m_texture_id;
        public bool m_is_enabled;
        public AppType m_url_type;
        
        public Banner(string name, int texture_id, AppType type, bool enabled)
        {
            m_name = name;
            m_is_enabled = enabled;
            m_texture_id = texture_id;
            m_url_type = type;
        }
    }
    
    #endregion
    
    #region Private Variables
    
    private float m_banner_display_time;
    private bool m_ads_enabled;
    private bool m_is_showing;
    private int m_current_banner;
    private float m_normalized_banner_height;
    private float m_normalized_true_height;
    private GameObject m_callback_object;
    private Rect m_display_rect;
    private Rect m_source_rect;

    [SerializeField]
    private List<Banner> m_banner_list = new List<Banner>();
    [SerializeField]
    private List<Texture> m_banner_atlas = new List<Texture>();
    #endregion

    #region Event
    public static event Action<AppType> OnTouchedBannerEvent;
    #endregion

    #region AdWrapperBase
    public override string get_identity()
    {
        return "InternalBanner";
    }
    #endregion
    
    public override void initialize(string callback_handler)
    {
        // Gives 80/255 ≈ 0.314 of the texture height, the strip height sampled from the atlas. The
        // slot pitch set on the next line is 1/3 ≈ 0.333.
        m_normalized_banner_height = BANNER_HEIGHT / 255.0f;
        m_normalized_true_height = 1.0f / NUM_BANNERS_PER_ATLAS;

        m_display_rect.width = Screen.width;
        m_display_rect.height = (BANNER_HEIGHT / BANNER_WIDTH) * Screen.width;
        m_display_rect.x = 0;

        m_source_rect = new Rect();
        m_source_rect.width = 1;
        // The negative height pairs with display_banner adding the strip height to y, so the
        // sampled region runs from y back down to the strip's base offset.
        m_source_rect.height = (-m_normalized_banner_height);
        m_source_rect.x = 0;
        
        // GameObject.Find returns null if no active object has this name. The tap handler later
        // sends messages to this object.
        m_callback_object = GameObject.Find(callback_handler);
    }

    public override void shutdown()
    {

        ((IBanner)this).disable();
        m_banner_list.Clear();
    }

    #region Platform Test Mode Stubs
    public override void enable_test_mode() {}
    #endregion Platform Test Mode Stubs

    public override void create_platform_banner(Dictionary<string, object> value_table) {}

    public override void create_platform_interstitial(Dictionary<string, object> value_table) {}

    #region IBanner
    bool IBanner.enable(int refresh_frequency_in_sec, AdSystemBannerPosition position, string params_in)
    {
        // params_in acts as a network condition: "HasInternet" requires a connection, "NoInternet"
        // requires none, and any other value skips the check.
        if (params_in == "HasInternet")
        {
            if (!NetworkStateManager.isConnected)
                return false;
        }
        else if (params_in == "NoInternet")
        {
            if (NetworkStateManager.isConnected)
                return false;
        }

        // Stored even when the banner is already enabled. The update coroutine reads it only when
        // it begins its wait, so a wait already running keeps the old length.
        m_banner_display_time = (float)refresh_frequency_in_sec;
        if (m_ads_enabled)
            return true;

        // With no enabled banner the search below would never end, so this guard is what keeps the
        // while loop finite.
        if (m_banner_list.Find(x => x.m_is_enabled) == null)
            return false;

        m_ads_enabled = true;

        System.Random rng = new System.Random();
        // Starts at a random index and then steps forward with wrap-around to the first enabled
        // banner. For example, with 4 banners where only index 1 is enabled and the draw is 2, it
        // visits 3 and 0, then stops at 1.
        m_current_banner = rng.Next(0, m_banner_list.Count);
        while (!m_banner_list[m_current_banner].m_is_enabled)
            m_current_banner = (m_current_banner + 1) % m_banner_list.Count;


        // Under GL.LoadPixelMatrix, y = 0 is the bottom edge, so Top places the rectangle at
        // Screen.height minus its height.
        if (position == AdSystemBannerPosition.Top)
            m_display_rect.y = Screen.height - m_display_rect.height;
        else
            m_display_rect.y = 0;
        

        // The coroutines are keyed by this object and a name, so disable can stop exactly these
        // two.
        CoroutineManager.Instance.start_coroutine(this, "internal_banner_display_coroutine", display_banner());
        CoroutineManager.Instance.start_coroutine(this, "internal_banner_update_coroutine", update_banner());

        return true;
    }

    void IBanner.disable()
    {
        // Returns early when not enabled, so shutdown and repeated disable calls do nothing extra.
        if (!m_ads_enabled)
            return;

        m_ads_enabled = false;

        // Removing the input layer here keeps taps from being handled for a banner that is no
        // longer drawn.
        if (m_is_showing)
        {
            m_is_showing = false;
            InputManager.remove_input_layer(this);
        }

        CoroutineManager.Instance.stop_coroutine(this, "internal_banner_display_coroutine");
        CoroutineManager.Instance.stop_coroutine(this, "internal_banner_update_coroutine");

    }

    void IBanner.show()
    {
        if (!m_is_showing)
        {
            m_is_showing = true;
            InputManager.add_input_layer(this);
        }
    }

    void IBanner.hide()
    {
        if (m_is_showing)
        {
            m_is_showing = false;
            InputManager.remove_input_layer(this);
        }
    }
    
    void IBanner.next()
    {
        // Same guard as in enable: without an enabled banner the do-while would loop forever. The
        // do-while always moves at least one step, so with a single enabled banner it wraps back
        // to that same banner.
        if (m_banner_list.Find(x => x.m_is_enabled) != null)
        {
            do
            {
                m_current_banner = (m_current_banner + 1) % m_banner_list.Count;
            }
            while (!m_banner_list[m_current_banner].m_is_enabled);
        }
    }
    #endregion
    
    #region Coroutines
    
    public IEnumerator display_banner()
    {
        while (m_ads_enabled)
        {
            if (m_is_showing && m_banner_atlas.Count > 0)
            {
                GL.PushMatrix();
                GL.LoadPixelMatrix();
                // Picks the strip by its position within the atlas. Index 4 gives 4 % 3 = 1, so y
                // = 0.333 + 0.314 ≈ 0.647, and the negative height covers 0.333 to 0.647.
                m_source_rect.y = (m_normalized_true_height * (m_current_banner % NUM_BANNERS_PER_ATLAS)) + m_normalized_banner_height;
                // The atlas comes from the banner's m_texture_id while the strip comes from the
                // list index, so the list order must match each atlas's strip order.
                Graphics.DrawTexture(m_display_rect, m_banner_atlas[m_banner_list[m_current_banner].m_texture_id], m_source_rect, 0, 0, 0, 0);
                GL.PopMatrix();
            }

            // Drawing after the frame has rendered puts the banner over the scene. The loop ends
            // on the first frame after m_ads_enabled turns false.
            yield return new WaitForEndOfFrame();
        }
    }

    public IEnumerator update_banner()
    {
        while (m_ads_enabled)
        {
            // After the wait, a still-enabled banner hands control back to AdSystem and the loop
            // exits, so each call to enable yields at most one reset.
            yield return new WaitForSeconds(m_banner_display_time);
            if (m_ads_enabled)
            {
                AdSystem.reset_banner_priority_cycle();
                break;
            }
        }
    }
    
    /// <summary>
    /// Draws the given texture's first strip along the bottom of the screen every frame, and stops
    /// only when its caller stops the coroutine.
    /// </summary>
    public static IEnumerator debug_display_placeholder_banner(Texture texture)
    {
        float normalized_banner_height = BANNER_HEIGHT / 255.0f;

        Rect source_rect = new Rect();
        source_rect.width = 1.0f;
        source_rect.height = (-normalized_banner_height);
        source_rect.x = 0;
        source_rect.y = normalized_banner_height;
        
        Rect display_rect = new Rect();
        display_rect.width = Screen.width;
        display_rect.height = (BANNER_HEIGHT / BANNER_WIDTH) * Screen.width;
        display_rect.x = 0;
        
        while (true)
        {
            GL.PushMatrix();
            GL.LoadPixelMatrix();
            Graphics.DrawTexture(display_rect, texture, source_rect, 0, 0, 0, 0);
            GL.PopMatrix();
            
            yield return new WaitForEndOfFrame();
        }
    }
    #endregion
    
    #region InputUpdate
    bool IInputLayer.should_continue_processing(List<TouchResult> touches)
    {
        // Only the first touch is examined. It counts as a tap only if it ends inside the banner
        // rectangle, and every other case returns true.
        if (touches.Count < 1)
            return true;
        
        if (!m_display_rect.Contains(touches[0].ScreenTouchPosition))
            return true;

        if (touches[0].Phase != TouchPhase.Ended)
            return true;
        
        // Listeners and the callback object are notified before the network check, so taps are
        // reported even while offline.
        var app_type = m_banner_list[m_current_banner].m_url_type;

        if (OnTouchedBannerEvent != null)
            OnTouchedBannerEvent(app_type);

        m_callback_object.SendMessage("banner_clicked_listener", "InternalBanner", SendMessageOptions.DontRequireReceiver);
        m_callback_object.SendMessage("track_banner_clicked_listener", "InternalBanner", SendMessageOptions.DontRequireReceiver);

		// An offline tap still returns false after the notifications, without launching anything.
		if (!NetworkStateManager.isConnected)
        	return false;

		string app_package = URLData.Instance.get_package_by_app_type(app_type);
		string app_url = URLData.Instance.get_url_by_app_type(app_type);
		// The session flag is changed and the app is launched only when both the package and the
		// url are non-empty.
		if (!string.IsNullOrEmpty(app_package) && !string.IsNullOrEmpty(app_url))
		{
			SessionManager.set_start_new_session_on_resume (false);
			MarketUtilities.launch_application(app_package, app_url);
		}
        
        return false;
    }
    #endregion
}
