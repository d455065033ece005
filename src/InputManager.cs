using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A receiver of the screen's touches. Returning true lets the touches pass on to the next layer.
/// </summary>
public interface IInputLayer
{
    bool should_continue_processing(List<TouchResult> touches);
}

/// <summary>
/// A touch as the input layers see it: its screen position (from the bottom left) and its phase.
/// </summary>
public struct TouchResult
{
    public TouchResult(Vector2 screen_touch_position, TouchPhase phase)
    {
        ScreenTouchPosition = screen_touch_position;
        Phase = phase;
    }

    public Vector2 ScreenTouchPosition { get; private set; }
    public TouchPhase Phase { get; private set; }
}

/// <summary>
/// Offers the engine's touches each frame to the input layers in the order they were added, until
/// one consumes them. Touches on the on-screen tools (the invalid bounds, GUI rects measured from
/// the top left) are kept from the layers.
/// </summary>
public class InputManager : MonoBehaviour
{
    private static InputManager s_instance = null;

    private readonly Dictionary<string, Rect> m_invalid_rects = new Dictionary<string, Rect>();
    private readonly List<IInputLayer> m_input_layers = new List<IInputLayer>();

    public static InputManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject persistent_object = new GameObject("InputManager");
                s_instance = persistent_object.AddComponent<InputManager>();
                DontDestroyOnLoad(persistent_object);
            }
            return s_instance;
        }
    }

    public static void add_input_layer(IInputLayer layer)
    {
        if (!Instance.m_input_layers.Contains(layer)) { Instance.m_input_layers.Add(layer); }
    }

    public static void remove_input_layer(IInputLayer layer)
    {
        Instance.m_input_layers.Remove(layer);
    }

    public void set_invalid_bounds(string id, Rect bounds)
    {
        m_invalid_rects[id] = bounds;
    }

    public void set_invalid_bounds(string id, Vector2 lower_corner, Vector2 higher_corner)
    {
        set_invalid_bounds(id, new Rect(Mathf.Min(lower_corner.x, higher_corner.x), Mathf.Min(lower_corner.y, higher_corner.y),
            Mathf.Abs(higher_corner.x - lower_corner.x), Mathf.Abs(higher_corner.y - lower_corner.y)));
    }

    public void remove_invalid_rect(string id)
    {
        m_invalid_rects.Remove(id);
    }

    private void Update()
    {
        List<TouchResult> touches = new List<TouchResult>();
        foreach (Touch touch in Input.touches)
        {
            Vector2 gui_position = new Vector2(touch.position.x, Screen.height - touch.position.y);
            bool on_tool = false;
            foreach (Rect bounds in m_invalid_rects.Values) { on_tool |= bounds.Contains(gui_position); }
            if (!on_tool) { touches.Add(new TouchResult(touch.position, touch.phase)); }
        }
        if (touches.Count == 0) { return; }

        foreach (IInputLayer layer in m_input_layers.ToArray())
        {
            if (!layer.should_continue_processing(touches)) { break; }
        }
    }
}
