/*
 * Holds one level of the debug menu: a populate callback that fills FunctionList through insert,
 * plus the refresh interval and identifier that DebugMenuDisplay uses to auto-refresh the menu and
 * to avoid pushing it twice. Inserted lines get running IDs and are ordered by priority.
 */
using System;
using System.Collections.Generic;

public class DebugMenuFunction
{
    #region DATA STRUCTURE

    /*
        Data structure for the debug menu.

        A DebugMenuFunction acts as a submenu down in the structure.

        Clicking function X in DebugMenuFunction Y is what opens up Z (a new DebugMenuFunction object).

        When data in a DebugMenuFunction changes, calling refresh_menu() on the debug menu display will update the on-screen list.
    */

    private const float DISABLED_AUTO_REFRESH_INTERVAL = -1f;



    #region CLASS DATA
    
    public float AutoRefreshInterval { get; private set; }

    public string Identifier { get; private set; }

    #endregion



    #region INITIALIZATION

    public DebugMenuFunction(Action populate, float auto_refresh_interval = DISABLED_AUTO_REFRESH_INTERVAL, string function_identifier = null)
    {
        Populate = populate;
        FunctionList = new List<MenuFunction>();
        // Passing -1, the default, takes the global DefaultAutoRefreshInterval; the display
        // auto-refreshes only when the result is above zero.
        AutoRefreshInterval = (auto_refresh_interval == DISABLED_AUTO_REFRESH_INTERVAL) ? DefaultAutoRefreshInterval : auto_refresh_interval;
        Identifier = function_identifier ?? populate.Method.Name;
    }

    #endregion



    #region ACTION NODE STRUCTURE

    public static float DefaultAutoRefreshInterval { get; set; }

    public List<MenuFunction> FunctionList { get; private set; }

    public Action Populate { get; private set; }

    public struct MenuFunction
    {
        public MenuFunction(string name, int id, Action function, int priority = 0, List<string> allowed_states = null)
        {
            Priority = priority;
            Name = name;
            ID = id;
            Function = function;

            AllowedStates = new List<KeyValuePair<string, string>>();
            if (allowed_states != null)
            {
                foreach (var state in allowed_states)
                {
                    // Each entry is "key,value"; e.g. "mode,menu" becomes the pair (mode, menu),
                    // while entries with no comma or with extra commas are dropped.
                    string[] elements = state.Split(',');
                    if (elements.Length != 2) { continue; }

                    AllowedStates.Add(new KeyValuePair<string, string>(elements[0], elements[1]));
                }
            }
        }

        public int ID { get; private set; }
        public string Name { get; private set; }
        public Action Function { get; private set; }
        public int Priority { get; private set; }
        public List<KeyValuePair<string, string>> AllowedStates { get; private set; }
    }

    private int m_line_count = 0;



    //Tree Functions

    public void insert(string item_name, Action action_to_execute = null, int priority = -1, List<string> allowed_states = null)
    {
        // IDs start at 1 and only grow, so the display's highlight check (ID > 0) covers every
        // inserted line.
        ++m_line_count;
        if (action_to_execute == null) { action_to_execute = no_operation; }

        bool priority_provided = priority >= 0;
        // A line without a priority goes after explicit ones, in insertion order; e.g. the fourth
        // line gets 100003. The list is re-sorted only when a priority is given, and List.Sort may
        // reorder equal priorities.
        if (!priority_provided) { priority = FunctionList.Count + 100000; }

        FunctionList.Add(new MenuFunction(item_name, m_line_count, action_to_execute, priority, allowed_states));

        if (priority_provided)
        {
            FunctionList.Sort((MenuFunction a, MenuFunction b) => { return a.Priority.CompareTo(b.Priority); });
        }
    }

    private void no_operation() { }

    #endregion
    #endregion
}
