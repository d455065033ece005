/*
 * Draws an IMGUI debug menu in debug builds: a "Debug" toggle button and, when it is open, the
 * lines of the current DebugMenuFunction, with a [Go Back] line and +/- paging buttons. Menus are
 * built by reflection from classes tagged DebugMenuMainFunctionClass or
 * DebugMenuCyleBexFunctionClass whose public methods carry DebugMenuMainFunction. Submenus opened
 * through open_sub_menu sit on a stack that go_back_a_menu pops. Update handles mouse-wheel
 * paging, timed auto-refresh and highlight fade, while OnGUI lays everything out from
 * DebugMenuOptions and, on the pass after a change, reports the button and menu rectangles to
 * InputManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Display logic to show the on-screen debug GUI.
/// </summary>
public class DebugMenuDisplay : MonoBehaviour
{
    #region CLASS DATA

	/// <summary>
	/// Singleton instance of the debug menu display class. Never terminates.
	/// </summary>
	public static DebugMenuDisplay Instance
	{
		get
		{
			// Created lazily: it reuses a scene object named DebugMenuDisplay if one exists,
			// otherwise it makes one with this component, then initializes it; the object is kept
			// across scene loads only in play mode.
			if (s_instance == null)
			{
				GameObject persistent_object = GameObject.Find("DebugMenuDisplay");
				if (persistent_object == null)
				{
					persistent_object = new GameObject("DebugMenuDisplay", typeof(DebugMenuDisplay));
				}

				s_instance = persistent_object.GetComponent<DebugMenuDisplay>();
				s_instance.initialize();

				if (UnityEngine.Application.isPlaying)
				{
					DontDestroyOnLoad(persistent_object);
				}
			}
			return s_instance;
		}
	}

	/// <summary>
	/// Initializes the Debug Menu in-game.
	/// </summary>
	public void initialize(float global_auto_refresh_interval = -1)
	{
		// Runs once; a second call, even with another interval, changes nothing.
		if (m_initialized) { return; }
		m_initialized = true;

        // Outside debug builds the flag stays false, so Update and OnGUI return at once and no
        // menu is built.
        m_system_enabled = UnityEngine.Debug.isDebugBuild;
        if (!m_system_enabled) { return; }

		StopwatchHelper.Start(string.Empty);
		DebugMenuFunction.DefaultAutoRefreshInterval = global_auto_refresh_interval;
		// Text hugs the side of the screen the menu is anchored to, since LeftHandOriented comes
		// from the anchor's horizontal half.
		m_gui_style.alignment = (DebugMenuOptions.Instance.LeftHandOriented ? TextAnchor.MiddleLeft : TextAnchor.MiddleRight);
		m_gui_style.normal.background = make_colored_texture(DebugMenuOptions.Instance.BackgroundColor);
		m_gui_style.fontSize = DebugMenuOptions.Instance.BaseFontSize;
        m_gui_style.richText = true;
        m_gui_style.normal.textColor = DebugMenuOptions.Instance.TextColor;

		// The highlight style copies every setting of the normal style and differs only in its
		// background.
		m_gui_highlight_style = new GUIStyle(m_gui_style);
		m_gui_highlight_style.normal.background = make_colored_texture(DebugMenuOptions.Instance.HighlightColor);

        // A square paging button whose side is a tenth of the screen height, e.g. 108 px on a 1080
        // px screen.
        m_up_down_button_rect = new Rect(0, 0, Screen.height * 0.1f, Screen.height * 0.1f);
        
		load_main_menu();
		StopwatchHelper.Stop(string.Empty);
	}

    /// <summary>
    /// Returns a colored string to be used within the unity gui.
    /// </summary>
    public static string get_colored_string(string color_code, string text)
    {
        // E.g. ("#FF0000", "Hi") gives "<color=#FF0000>Hi</color>", which shows as red because the
        // styles enable rich text.
        return string.Format(COLOR_STRING_FORMAT, color_code, text);
    }

    /// <summary>
    /// Returns a colored string to be used within the unity gui.
    /// </summary>
    public static string get_colored_string(Color color, string text)
    {
        Color32 color32 = color;
        // Alpha is dropped; e.g. Color.green becomes Color32 (0, 255, 0) and gives "#00FF00".
        string string_color = "#" + color32.r.ToString("X2") + color32.g.ToString("X2") + color32.b.ToString("X2");
        return get_colored_string(string_color, text);
    }

	private void load_main_menu()
	{
		if (m_main_menu != null) { return; }

		// The main menu gets an interval of 0, so Update never auto-refreshes it; it becomes the
		// bottom of the stack and is populated here.
		m_main_menu = new DebugMenuFunction(populate_main_menu, 0f);
		open_sub_menu(m_main_menu);
		refresh_menu();
	}

    private void on_display_options_changed_listener()
    {
        // Rebuilds both styles from the current options, the same way initialize does.
        m_gui_style.alignment = (DebugMenuOptions.Instance.LeftHandOriented ? TextAnchor.MiddleLeft : TextAnchor.MiddleRight);
		m_gui_style.normal.textColor = DebugMenuOptions.Instance.TextColor;
		m_gui_style.normal.background = make_colored_texture(DebugMenuOptions.Instance.BackgroundColor);
		m_gui_style.fontSize = DebugMenuOptions.Instance.BaseFontSize;

		m_gui_highlight_style = new GUIStyle(m_gui_style);
		m_gui_highlight_style.normal.background = make_colored_texture(DebugMenuOptions.Instance.HighlightColor);
    }

    public void add_current_state(string state_type, string state)
    {
        // One value per state type; setting an existing type overwrites it.
        m_current_states[state_type] = state;
    }

    public void remove_current_state(string state_type)
    {
        m_current_states.Remove(state_type);
    }

    private bool is_function_state_requirement_valid(DebugMenuFunction.MenuFunction function)
    {
        // With no states set, or no requirements, the line shows; otherwise at least one required
        // pair must equal a current state, e.g. requirement ("mode","menu") passes only while
        // state "mode" is "menu".
        if (m_current_states.is_null_or_empty()) { return true; }
        if (function.AllowedStates.is_null_or_empty()) { return true; }

        return function.AllowedStates.Exists
        (
            x => m_current_states.ContainsKey(x.Key) && m_current_states[x.Key] == x.Value
        );
    }

    public void open_sub_menu(DebugMenuFunction menu)
    {
        // A menu with the same Identifier as the top one replaces what is shown without a new
        // stack entry; only a real push resets paging and the highlight.
        if (m_menu_stack.Count == 0 || m_menu_stack.Peek().Identifier != menu.Identifier)
        {
            m_function_index = 0;
            m_current_highlighted_item_id = int.MinValue;
            m_menu_stack.Push(menu);
        }

        set_current_menu(menu);
    }

    #endregion



    #region MENU POPULATION

    private void populate_main_menu()
    {
		// Reflection population is skipped outside play mode.
		if (!Application.isPlaying) { return; }

        
        List<Type> main_menu_class_types = get_tagged_classes(typeof(DebugMenuMainFunctionClass));
		foreach (Type class_type in main_menu_class_types)
        {
            // Both helpers add to the same object and return it, so m_main_menu keeps its
            // identity.
            m_main_menu = add_tagged_static_methods(class_type, m_main_menu);
            m_main_menu = add_tagged_instanced_methods(class_type, m_main_menu);
		}

        //Adding cylebex section (everything will be merged into the cylebex section)
        //  Note: No tags at the moment. Any item added here should be stateless or stateless aware.
        m_main_menu.insert("[CyleBex]", populate_cylebex_menu, -1);
    }

    private void populate_cylebex_menu()
    {
        if (!Application.isPlaying) { return; }

		// Its Identifier is this method's name, which lets open_sub_menu recognise the rebuilt
		// menu as the one already on top.
		DebugMenuFunction menu = new DebugMenuFunction(populate_cylebex_menu);
		List<Type> main_menu_class_types = get_tagged_classes(typeof(DebugMenuCyleBexFunctionClass));
        foreach (Type class_type in main_menu_class_types)
        {
            menu = add_tagged_static_methods(class_type, menu);
            menu = add_tagged_instanced_methods(class_type, menu);
		}
		// populate_cylebex_menu builds a new menu each time and opens it, which is also how a
		// refresh of this submenu replaces its contents.
		Instance.open_sub_menu(menu);
    }

    #endregion



    #region LINE HIGHLIGHT HANDLING

    private void on_up_click()
    {
		// Pages back by a full page of lines, clamped at 0; e.g. index 25 with MaxLines 15 goes to
		// 10.
		m_function_index = Math.Max(0, m_function_index - DebugMenuOptions.Instance.MaxLines);
        // Every menu except the main one is re-populated after paging; the main menu's populate
        // adds onto its existing list.
        if (m_current_menu != m_main_menu) { refresh_menu(); }
    }

    private void on_down_click()
    {
		// Pages forward but never past the last full page; e.g. 40 lines with MaxLines 15 take
		// index 15 to min(25, 30) = 25, and with fewer lines than a page the index stays at 0.
		m_function_index = Math.Min(Mathf.Max(0, m_current_menu.FunctionList.Count - DebugMenuOptions.Instance.MaxLines), m_function_index + DebugMenuOptions.Instance.MaxLines);
        if (m_current_menu != m_main_menu) { refresh_menu(); }
    }

    #endregion



    #region HELPER FUNCTIONS

    private void set_current_menu(DebugMenuFunction menu)
    {
        m_current_menu = menu;
    }

    public void refresh_menu()
    {
        if (m_current_menu == null) { return; }
        // Populate either fills the current menu's list or, for self-opening menus, swaps in a new
        // current menu; the flag makes OnGUI resend input bounds on its next pass.
        m_current_menu.Populate();
		m_last_refresh_time = Time.time;
        m_display_changed = true;
    }

    public void close_menu()
    {
        m_menu_open = false;
        m_display_changed = true;
    }

    private void go_back_a_menu()
	{
        m_function_index = 0;

        // The main menu stays at the bottom; going back from it only resets paging.
        if (m_menu_stack.Count > 1)
        {
		    // After the pop, reopening the new top matches its own Identifier, so nothing is
		    // pushed and its existing list is shown without re-populating.
		    m_menu_stack.Pop();
            m_current_highlighted_item_id = int.MinValue;
            open_sub_menu(m_menu_stack.Peek());
        }
    }

    private void Update()
    {
        if (!m_system_enabled || !m_menu_open) { return; }

		// A wheel turn pages, and a frame that pages skips the auto-refresh check; e.g. with an
		// interval of 2, a refresh fires on the first idle frame at least 2 s after the last one.
		float scroll = Input.GetAxis("Mouse ScrollWheel");
		if (scroll > 0f)
		{
			on_up_click();
		}
		else if (scroll < 0f)
		{
			on_down_click();
		}
		else if (m_current_menu.AutoRefreshInterval > 0f)
		{
			if ((Time.time - m_last_refresh_time) >= m_current_menu.AutoRefreshInterval)
			{
				refresh_menu();
			}
		}

        // Only positive IDs, which insert hands out from 1, fade: a clicked line stays highlighted
        // for LINE_HIGHLIGHT_TIME seconds.
        if (m_current_highlighted_item_id > 0)
        {
            m_highlight_time += Time.deltaTime;
            if (m_highlight_time > LINE_HIGHLIGHT_TIME)
            { 
                m_current_highlighted_item_id = int.MinValue;
            }
        }
    }

    #endregion



    #region DRAWING

    private void OnGUI()
    {
        if (!m_system_enabled) { return; }
        if (m_gui_style == null) 
        { 

            return; }

        // The change flag is read and cleared at the start, so a change made during this pass,
        // such as the toggle below, is acted on by the next OnGUI call.
        bool display_changed = m_display_changed;
        m_display_changed = false;

        float current_y = (int)DebugMenuOptions.Instance.DisplayLocation.y;

		Vector2 size = m_gui_style.CalcSize(new GUIContent("Debug"));
        // The button extends right from the anchor when left-handed and left from it otherwise,
        // padded by WIDTH_BUFFER and HEIGHT_BUFFER.
        Rect open_button_rect = new Rect(DebugMenuOptions.Instance.DisplayLocation.x - (DebugMenuOptions.Instance.LeftHandOriented ? 0 : (size.x + WIDTH_BUFFER)), current_y, size.x + WIDTH_BUFFER, size.y + HEIGHT_BUFFER);
		if (GUI.Button(open_button_rect, "Debug", m_gui_style))
		{
            m_display_changed = true;
            m_menu_open = !m_menu_open;
		}

        if (display_changed)
        {
            InputManager.Instance.set_invalid_bounds("DebugMenu.Button", open_button_rect);
        }

        // Lines stack upward from the button when Ascending, downward otherwise.
        current_y = DebugMenuOptions.Instance.Ascending ? current_y - (size.y + HEIGHT_BUFFER) : current_y + (size.y + HEIGHT_BUFFER);

        if (!m_menu_open) 
        { 
            // A closed menu removes its registered menu rect once, on the pass after the change.
            if (display_changed) { InputManager.Instance.remove_invalid_rect("DebugMenu.Menu"); }
            return; 
        }

        current_y = draw_function_menu(current_y, display_changed);
        draw_up_and_down_options(current_y, display_changed);

	}

    private float draw_function_menu(float current_y, bool display_changed)
    {
        float max_width = 0;
        float width = 0;
        float start_y = current_y;

        // The back line is shown in any submenu; its ID of -1 never matches an inserted line.
        if (m_menu_stack.Count > 1)
        {
            current_y = draw_line(current_y, new DebugMenuFunction.MenuFunction(BACK_SELECTION, -1, go_back_a_menu, -1), out width);
            max_width = Math.Max(max_width, width);
        }
		
		List<DebugMenuFunction.MenuFunction> function_list = m_current_menu.FunctionList;

		// Index of the last visible line; e.g. 40 lines, MaxLines 15 and index 25 give min(39, 39)
		// = 39, while 10 lines give 9.
		int last_function_index = 
            (function_list.Count < DebugMenuOptions.Instance.MaxLines) ? 
                function_list.Count - 1 : 
                Math.Min(function_list.Count - 1, m_function_index + DebugMenuOptions.Instance.MaxLines - 1);

		// When Ascending, the page is walked backwards, so with y moving up the first line ends up
		// topmost.
		if (DebugMenuOptions.Instance.Ascending)
		{
			for (int function_index = last_function_index; function_index >= m_function_index; --function_index)
			{
                // Hidden lines are skipped but still use a slot of the page, so a page can show
                // fewer than MaxLines lines.
                if (!is_function_state_requirement_valid(function_list[function_index])) { continue; }

                current_y = draw_line(current_y, function_list[function_index], out width);
                max_width = Math.Max(max_width, width);
			}
        }
		else
		{
			for (int function_index = m_function_index; function_index <= last_function_index; ++function_index)
			{
                if (!is_function_state_requirement_valid(function_list[function_index])) { continue; }

                current_y = draw_line(current_y, function_list[function_index], out width);
                max_width = Math.Max(max_width, width);
			}
        }
    
        // The widest line sets the row width draw_line uses on the next pass, so all rows share
        // one width a frame later.
        m_current_max_width = max_width;
        if (display_changed)
        {
            float height = m_gui_style.CalcSize(new GUIContent("Debug")).y;
            // The box runs from the anchor across the widest line and over the drawn lines; when
            // Ascending, one line height is added to both y values because each y is the top of a
            // line.
            float lower_y = DebugMenuOptions.Instance.Ascending ? start_y + height : current_y;
            float higher_y = DebugMenuOptions.Instance.Ascending ? current_y + height : start_y;
            float lower_x = DebugMenuOptions.Instance.LeftHandOriented ? DebugMenuOptions.Instance.DisplayLocation.x : DebugMenuOptions.Instance.DisplayLocation.x - m_current_max_width;
            float higher_x = DebugMenuOptions.Instance.LeftHandOriented ? DebugMenuOptions.Instance.DisplayLocation.x + m_current_max_width : DebugMenuOptions.Instance.DisplayLocation.x;

            InputManager.Instance.set_invalid_bounds("DebugMenu.Menu", new Vector2(lower_x, lower_y), new Vector2(higher_x, higher_y));
        }
		return current_y;
    }

    private float draw_line(float current_y, DebugMenuFunction.MenuFunction line_item, out float width)
    {
		Vector2 size = m_gui_style.CalcSize(new GUIContent(line_item.Name));
        // Over-wide labels get a proportionally smaller font; e.g. a label 600 px wide with
        // MaxLineWidth 300 halves a 20 pt font to 10, while the row keeps the full-size height.
        if (size.x > DebugMenuOptions.Instance.MaxLineWidth)
        {
            float prev_height = size.y;
            m_gui_style.fontSize = Mathf.FloorToInt(m_gui_style.fontSize / (size.x / DebugMenuOptions.Instance.MaxLineWidth));
			m_gui_highlight_style.fontSize = m_gui_style.fontSize;
            size = m_gui_style.CalcSize(new GUIContent(line_item.Name));
            size.y = prev_height;
        }
        width = size.x;

        // Rows use the widest-line width from the previous pass, not this label's own width.
        Rect button_rect = new Rect(DebugMenuOptions.Instance.DisplayLocation.x - (DebugMenuOptions.Instance.LeftHandOriented ? 0 : (m_current_max_width + WIDTH_BUFFER)), current_y, m_current_max_width + WIDTH_BUFFER, size.y + HEIGHT_BUFFER);
        bool highlighted = m_current_highlighted_item_id == line_item.ID;
        if (GUI.Button(button_rect, line_item.Name, highlighted ? m_gui_highlight_style : m_gui_style))
        {
            m_current_highlighted_item_id = line_item.ID;
            m_highlight_time = 0F;
            // A click highlights the line, restarts the fade timer and then runs its action, which
            // may open another menu.
            line_item.Function();
        }
        // The base font size is restored for the next line, whether or not this one was shrunk.
        m_gui_style.fontSize = DebugMenuOptions.Instance.BaseFontSize;
        m_gui_highlight_style.fontSize = m_gui_style.fontSize;
        return DebugMenuOptions.Instance.Ascending ? current_y - (size.y + HEIGHT_BUFFER) : current_y + (size.y + HEIGHT_BUFFER);
    }

    private void draw_up_and_down_options(float current_y, bool display_changed)
    {
        // With fewer lines than a page there is no paging; exactly MaxLines lines still goes on to
        // the block below, though neither direction can scroll.
        if (m_current_menu.FunctionList.Count < DebugMenuOptions.Instance.MaxLines)
        {
            if (display_changed)
            {
                InputManager.Instance.remove_invalid_rect("DebugMenu.Next");
                InputManager.Instance.remove_invalid_rect("DebugMenu.Previous");
            }
            return; 
        }

        // Up needs an index above 0; down needs room before the last full page, the same limit
        // on_down_click clamps to.
        bool can_scroll_up = (m_current_menu.FunctionList.Count > DebugMenuOptions.Instance.MaxLines && m_function_index > 0);
		bool can_scroll_down = (m_current_menu.FunctionList.Count > DebugMenuOptions.Instance.MaxLines && m_function_index < (m_current_menu.FunctionList.Count - DebugMenuOptions.Instance.MaxLines));

        m_gui_style.alignment = TextAnchor.MiddleCenter;
        float height = m_gui_style.CalcSize(new GUIContent("Debug")).y;

        if (DebugMenuOptions.Instance.Ascending)
        {
            // The first button lines up with the far end of the lines, and horizontally it sits
            // just outside the widest line on the side away from the anchor.
            m_up_down_button_rect.y = current_y + height;
        }
        else
        {
            m_up_down_button_rect.y = current_y - m_up_down_button_rect.height;
        }
        
        if (DebugMenuOptions.Instance.LeftHandOriented)
        {
            m_up_down_button_rect.x = DebugMenuOptions.Instance.DisplayLocation.x + m_current_max_width + WIDTH_BUFFER;
        }
        else
        {
            m_up_down_button_rect.x = DebugMenuOptions.Instance.DisplayLocation.x - m_current_max_width - m_up_down_button_rect.width - WIDTH_BUFFER;
        }

        // The far-end button pages toward the end of the list it sits at: up ('+') when Ascending,
        // down ('-') otherwise, and it is drawn only if that direction can scroll.
        if ((DebugMenuOptions.Instance.Ascending && can_scroll_up) || (!DebugMenuOptions.Instance.Ascending && can_scroll_down))
        {
            if (GUI.Button(m_up_down_button_rect, DebugMenuOptions.Instance.Ascending ? "+" : "-", m_gui_style))
            {
                if (DebugMenuOptions.Instance.Ascending) 
                {
                    on_up_click();
                }
                else
                {
                    on_down_click();
                }
            }

            if (display_changed)
            {
                InputManager.Instance.set_invalid_bounds("DebugMenu.Next", m_up_down_button_rect);
            }
        }
        else if (display_changed)
        {
            InputManager.Instance.remove_invalid_rect("DebugMenu.Next");
        }
        
        // The second button moves back near the anchor and pages the other way.
        if (DebugMenuOptions.Instance.Ascending)
        {
            m_up_down_button_rect.y = DebugMenuOptions.Instance.DisplayLocation.y - m_up_down_button_rect.height;
        }
        else
        {
            m_up_down_button_rect.y = DebugMenuOptions.Instance.DisplayLocation.y + height;
        }
        if ((DebugMenuOptions.Instance.Ascending && can_scroll_down) || (!DebugMenuOptions.Instance.Ascending && can_scroll_up))
        {
            if (GUI.Button(m_up_down_button_rect, DebugMenuOptions.Instance.Ascending ? "-" : "+", m_gui_style))
            {
                if (DebugMenuOptions.Instance.Ascending) 
                {
                    on_down_click();
                }
                else
                {
                    on_up_click();
                }
            }

            if (display_changed)
            {
                InputManager.Instance.set_invalid_bounds("DebugMenu.Previous", m_up_down_button_rect);
            }
        }
        else if (display_changed)
        {
            InputManager.Instance.remove_invalid_rect("DebugMenu.Previous");
        }

        // Alignment was centred for the buttons and is restored here to match the orientation.
        m_gui_style.alignment = DebugMenuOptions.Instance.LeftHandOriented ? TextAnchor.MiddleLeft : TextAnchor.MiddleRight;
    }

	private Texture2D make_colored_texture(Color color)
	{
		// A 2x2 texture filled with one colour serves as a flat GUIStyle background.
		Color[] pix = new Color[4];
		for (int i = 0; i < pix.Length; i++)
		{
			pix[i] = color;
		}
		Texture2D result = new Texture2D(2,2);
		result.SetPixels(pix);
		result.Apply();
		return result;
	}

	#endregion



	#region REFLECTION HELPER FUNCTIONS

	/// <summary>
	/// Gets all classes in memory with the specified Attribute tag.
	/// </summary>
	private List<Type> get_tagged_classes(Type tag_type)
	{
		List<Type> result = new List<Type>();

		// Every loaded assembly is scanned, counting attributes inherited from base classes; an
		// assembly whose types can't be listed is skipped without error.
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			try
			{
				result.AddRange
                (
					(from type in assembly.GetTypes() ?? new Type[]{}
					where type.GetCustomAttributes(tag_type, true).is_null_or_empty() == false
					select type).ToList ()
				);
			}
			catch (Exception)
			{ }
		}

		return result;
	}

	/// <summary>
	/// Adds all tagged static methods of the class and subclases of the given type to the menu.
	/// </summary>
	private DebugMenuFunction add_tagged_static_methods(Type class_type, DebugMenuFunction menu)
	{
		if (menu == null) { return menu; }
		// Only public static methods declared on the class itself are taken.
		MethodInfo[] static_methods = (from method in class_type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly) ?? new MethodInfo[]{}
		where (method.GetCustomAttributes(typeof(DebugMenuMainFunction), false).is_null_or_empty() == false)
		select method).ToArray();


		foreach (MethodInfo static_method in static_methods)
		{
			DebugMenuMainFunction main_function_attribute = static_method.GetCustomAttributes(typeof(DebugMenuMainFunction), false)[0] as DebugMenuMainFunction;

			if (main_function_attribute != null)
			{
				// CreateDelegate throws unless the method is parameterless and returns void.
				Action method_action = (Action)Delegate.CreateDelegate(typeof(Action), static_method);
				// If an equal delegate is already listed, the new line gets " Cont'd" appended to
				// its label.
				string line_label = menu.FunctionList.Exists(x => x.Function == method_action) ? main_function_attribute.Label + " Cont'd" : main_function_attribute.Label;
				menu.insert(line_label, method_action, main_function_attribute.Priority, main_function_attribute.AllowedStates);
			}
		}
		return menu;
	}

	/// <summary>
	/// Adds all tagged instanced methods of the class and subclases of the given type to the menu.
	/// </summary>
	private DebugMenuFunction add_tagged_instanced_methods(Type class_type, DebugMenuFunction menu)
	{
		if (menu == null) { return menu; }
		MethodInfo[] methods = (from method in class_type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly) ?? new MethodInfo[]{}
		where (method.GetCustomAttributes(typeof(DebugMenuMainFunction), false).is_null_or_empty() == false)
		select method).ToArray();
		
		// Instance methods need an object, so without any tagged ones the Instance lookup is
		// skipped.
		if (methods.is_null_or_empty()) { return menu; }

		object instance = null;
		Type parent_type = class_type;
		PropertyInfo instance_property = null;
		// Walks from the class through its base types to the first public static property named
		// Instance; its value becomes the target of every delegate.
		do
		{
			instance_property = parent_type.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
			if (instance_property != null) { break; }

			parent_type = parent_type.BaseType;
		} while (parent_type != null);

		if (instance_property != null)
		{
			instance = instance_property.GetValue(null, null);
		}

		foreach (MethodInfo method in methods)
		{
			DebugMenuMainFunction main_function_attribute = (method.GetCustomAttributes(typeof(DebugMenuMainFunction), false)[0] as DebugMenuMainFunction);

			if (main_function_attribute != null)
			{
                // If there is no Instance property, or it returns null, this class's instance
                // methods are left out.
                if (instance == null) { continue; }
				Action method_action = (Action)Delegate.CreateDelegate(typeof(Action), instance, method.Name);
				string line_label = menu.FunctionList.Exists(x => x.Function == method_action) ? main_function_attribute.Label + " Cont'd" : main_function_attribute.Label;
				menu.insert(line_label, method_action, main_function_attribute.Priority, main_function_attribute.AllowedStates);
			}
		}
		return menu;
	}

    #endregion



    #region DATA

    private const string BACK_SELECTION = "[Go Back]";

    private const string COLOR_STRING_FORMAT = "<color={0}>{1}</color>";
    private const float HEIGHT_BUFFER = 4F;
    private const float WIDTH_BUFFER = 6F;
    /// <summary>
    /// Seconds a clicked line stays highlighted.
    /// </summary>
    private const float LINE_HIGHLIGHT_TIME = 0.25f;

    //Singleton
    private static DebugMenuDisplay s_instance = null;

    //Feature Management
    private bool m_system_enabled = false;

    //Appearance
    private GUIStyle m_gui_style = new GUIStyle();
    private GUIStyle m_gui_highlight_style = new GUIStyle();
    private float m_current_max_width = 0;
    /// <summary>
    /// Reused for both paging buttons; only its position changes between them.
    /// </summary>
    private Rect m_up_down_button_rect = new Rect();

    //Structure
    private bool m_menu_open = false;
    private DebugMenuFunction m_main_menu = null;
    private DebugMenuFunction m_current_menu = null;
    /// <summary>
    /// The bottom entry is the main menu; the top is the menu last pushed by open_sub_menu.
    /// </summary>
    private Stack<DebugMenuFunction> m_menu_stack = new Stack<DebugMenuFunction>();
    
    //Menu Content
	private float m_last_refresh_time = 0;
	/// <summary>
	/// Index in FunctionList of the first line on the current page.
	/// </summary>
	private int m_function_index = 0;

    //Animation
    private int m_current_highlighted_item_id = int.MinValue;
    private float m_highlight_time = 0;

    //Other
    private bool m_display_changed = false;
    private bool m_initialized = false;

    //State-aware data
    private Dictionary<string, string> m_current_states = new Dictionary<string, string>();

    #endregion
}
