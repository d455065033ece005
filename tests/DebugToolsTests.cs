/*
 * Covers the debug quick button, the input manager's invalid rects and layer order, the UI root
 * size picked per screen shape, and the language popup. Touches go in through Input.touch in
 * coordinates counted from the bottom of the screen, while GUI rects count from the top, so the
 * tests flip y with Screen.height. RecordingLayer stands in for a game input layer and records
 * each touch it is offered.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DebugToolsTests : EngineTest
{
    private sealed class RecordingLayer : IInputLayer
    {
        public readonly List<TouchResult> Seen = new List<TouchResult>();
        /// <summary>
        /// Returning false keeps a touch from the layers after this one, which the test checks with
        /// a second layer that sees nothing.
        /// </summary>
        public bool should_continue_processing(List<TouchResult> touches) { Seen.AddRange(touches); return false; }
    }

    [Fact]
    public void the_quick_button_runs_its_action_and_clears()
    {
        int runs = 0;
        DebugMenuQuickContextButton.Instance.set_quick_button_action("Skip level", () => runs++);
        EngineLoop.run_frame();
        Assert.NotNull(GUI.find("Skip level"));
        GUI.press("Skip level");
        EngineLoop.run_frame();
        Assert.Equal(1, runs);

        DebugMenuQuickContextButton.Instance.clear_quick_button();
        EngineLoop.run_frame();
        Assert.Null(GUI.find("Skip level"));
    }

    [Fact]
    public void a_touch_on_an_invalid_rect_is_not_offered_to_the_layers()
    {
        var first = new RecordingLayer();
        var second = new RecordingLayer();
        InputManager.add_input_layer(first);
        InputManager.add_input_layer(second);
        // GUI rects count from the top: this one covers the top left corner.
        InputManager.Instance.set_invalid_bounds("tool", new Rect(0, 0, 100, 100));

        // On a 720-pixel-high screen this touch is 670 up from the bottom, or 50 down from the
        // top. It therefore falls inside the invalid rect, and no layer is offered it.
        Input.touch(new Vector2(50, Screen.height - 50), TouchPhase.Ended);
        EngineLoop.run_frame();
        Assert.Empty(first.Seen);

        // At 50 up from the bottom it is 670 down from the top, far outside the rect, so the first
        // layer gets it with its position unchanged.
        Input.touch(new Vector2(50, 50), TouchPhase.Ended);
        EngineLoop.run_frame();
        Assert.Equal(new Vector2(50, 50), Assert.Single(first.Seen).ScreenTouchPosition);
        Assert.Empty(second.Seen);

        InputManager.Instance.remove_invalid_rect("tool");
        // With the rect removed, the same top-left touch reaches the layer, making two touches
        // seen.
        Input.touch(new Vector2(50, Screen.height - 50), TouchPhase.Began);
        EngineLoop.run_frame();
        Assert.Equal(2, first.Seen.Count);
    }

    [Fact]
    public void the_open_debug_menu_keeps_touches_from_the_layers_until_it_closes()
    {
        var layer = new RecordingLayer();
        InputManager.add_input_layer(layer);
        start_services();
        GUI.press("Debug");
        EngineLoop.run_frames(2);
        Vector2 on_line = GUI.find("[CyleBex]").Rect.center;
        // The GUI rect's centre is flipped into touch coordinates so that the touch lands on the
        // open menu.
        Vector2 touch = new Vector2(on_line.x, Screen.height - on_line.y);

        Input.touch(touch, TouchPhase.Ended);
        EngineLoop.run_frame();
        // While the menu is open the touch never reaches the layer; after close_menu the same
        // touch does.
        Assert.Empty(layer.Seen);

        DebugMenuDisplay.Instance.close_menu();
        EngineLoop.run_frame();
        Input.touch(touch, TouchPhase.Ended);
        EngineLoop.run_frame();
        Assert.Single(layer.Seen);
    }
}

public class ScreenHelperTests : EngineTest
{
    [Fact]
    public void the_ui_root_takes_the_size_set_for_the_screen_shape()
    {
        Screen.width = 640;
        Screen.height = 960;
        try
        {
            Assert.Equal(MPTKAspectRatio.a_2_x_3, AspectRatios.GetAspectRatio());
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            var go = new GameObject("UI Root");
            var root = go.AddComponent<UIRoot>();
            var adjustor = go.AddComponent<UIRootAdjustor>();
            // The two lists are read in pairs, entry i with entry i: the expected heights, 960 and
            // 1024, are the y values of the 2x3 and Default specs.
            adjustor.OverrideAspects = new List<UIRootAdjustor.AspectRatio> { UIRootAdjustor.AspectRatio.a_9_x_16, UIRootAdjustor.AspectRatio.a_2_x_3, UIRootAdjustor.AspectRatio.Default };
            adjustor.OverrideSpecs = new List<Vector2> { new Vector2(720, 1280), new Vector2(640, 960), new Vector2(768, 1024) };
            // Turning the adjustor off and on sends OnDisable then OnEnable, which makes it work
            // out the size again for the current screen.
            adjustor.enabled = false;
            adjustor.enabled = true;
            Assert.Equal(960, root.manualHeight);

            // At 1000 by 960 the screen matches neither listed shape, so the Default entry's 1024
            // is expected.
            Screen.width = 1000;
            adjustor.enabled = false;
            adjustor.enabled = true;
            Assert.Equal(1024, root.manualHeight);
        }
        finally
        {
            // Puts back the 1280 by 720 screen the other tests run on.
            Screen.width = 1280;
            Screen.height = 720;
        }
    }

    [Fact]
    public void language_selection_lists_the_known_languages_and_sets_the_chosen_one()
    {
        Localization.knownLanguages = new[] { "English", "French" };
        var go = new GameObject("Languages");
        var list = go.AddComponent<UIPopupList>();
        go.AddComponent<LanguageSelection>();
        // One frame lets the selection fill the popup with the known languages and pick the first.
        EngineLoop.run_frame();
        Assert.Equal(new[] { "English", "French" }, list.items);
        Assert.Equal("English", list.value);

        // Setting the popup's value changes Localization.language with no frame run in between.
        list.value = "French";
        Assert.Equal("French", Localization.language);
    }
}
