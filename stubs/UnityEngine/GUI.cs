// Engine stand-in: IMGUI. Nothing is drawn; each frame's controls are recorded (text and rect) so a
// host can print the screen, and a host can press a control by its text for the next OnGUI pass.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum TextAnchor { MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6 }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; }
    }

    /// <summary>Measures text as a font of fontSize pixels would: glyphs half as wide as high, lines 1.2 high.</summary>
    public class GUIStyle
    {
        private const int DEFAULT_FONT_SIZE = 13;
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public bool richText { get; set; }
        public bool wordWrap { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }

        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
            alignment = other.alignment; fontSize = other.fontSize; richText = other.richText; wordWrap = other.wordWrap;
            fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
        }

        private float font { get { return fontSize > 0 ? fontSize : DEFAULT_FONT_SIZE; } }
        private string[] lines(GUIContent content)
        {
            string text = content.text ?? "";
            return (richText ? GUI.plain(text) : text).Split('\n');
        }

        public Vector2 CalcSize(GUIContent content)
        {
            var l = lines(content);
            int longest = 0;
            foreach (var line in l) { longest = Math.Max(longest, line.Length); }
            return new Vector2(fixedWidth > 0 ? fixedWidth : longest * font * 0.5f, fixedHeight > 0 ? fixedHeight : l.Length * font * 1.2f);
        }

        public float CalcHeight(GUIContent content, float width)
        {
            if (fixedHeight > 0) { return fixedHeight; }
            int count = 0;
            foreach (var line in lines(content))
            {
                count += wordWrap && width > 0 ? Math.Max(1, (int)Math.Ceiling(line.Length * font * 0.5f / width)) : 1;
            }
            return count * font * 1.2f;
        }
    }

    public class GUISkin : ScriptableObject
    {
        public GUIStyle button { get; } = new GUIStyle();
        public GUIStyle verticalScrollbar { get; } = new GUIStyle();
        public GUIStyle horizontalScrollbar { get; } = new GUIStyle();
        public GUIStyle verticalScrollbarThumb { get; set; } = new GUIStyle();
        public GUIStyle horizontalScrollbarThumb { get; set; } = new GUIStyle();
    }

    /// <summary>A control drawn in an OnGUI pass (stand-in only): kind, text, screen rect, enabled.</summary>
    public sealed class GUIControl
    {
        public string Kind;
        public string Text;
        public Rect Rect;
        public bool Enabled;
        public override string ToString() { return Kind + " \"" + Text + "\" " + Rect + (Enabled ? "" : " (disabled)"); }
    }

    public static partial class GUI
    {
        private static GUISkin s_skin;
        private static List<GUIControl> s_drawing = new List<GUIControl>();
        private static List<GUIControl> s_shown = new List<GUIControl>();
        private static string s_press;
        private static Vector2 s_scroll_offset;

        public static bool enabled { get; set; } = true;
        public static GUISkin skin
        {
            get { return s_skin ?? (s_skin = new GUISkin()); }
            set { s_skin = value; }
        }

        /// <summary>The controls of the last finished OnGUI pass, in drawing order (stand-in only).</summary>
        public static IReadOnlyList<GUIControl> Controls { get { return s_shown; } }

        /// <summary>Taps the first control showing this text (rich-text tags ignored) in the next OnGUI pass (stand-in only).</summary>
        public static void press(string text) { s_press = text; }

        /// <summary>The first control of the last pass showing this text, else null (stand-in only).</summary>
        public static GUIControl find(string text) { return s_shown.Find(c => matches(c.Text, text)); }

        public static bool Button(Rect position, string text, GUIStyle style) { return control("Button", position, text); }

        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return control("Toggle", position, text) ? !value : value; }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            s_scroll_offset = position.position - scrollPosition;
            return scrollPosition;
        }

        public static void EndScrollView() { s_scroll_offset = Vector2.zero; }

        internal static string plain(string text) { return Regex.Replace(text, "<[^>]*>", ""); }
        private static bool matches(string shown, string text) { return shown != null && (shown == text || plain(shown) == text); }

        private static bool control(string kind, Rect position, string text)
        {
            position.position += s_scroll_offset;
            s_drawing.Add(new GUIControl { Kind = kind, Text = text, Rect = position, Enabled = enabled });
            if (s_press == null || !matches(text, s_press)) { return false; }
            s_press = null;
            return enabled;
        }

        internal static void begin_frame()
        {
            s_drawing = new List<GUIControl>();
            enabled = true;
            s_scroll_offset = Vector2.zero;
        }

        /// <summary>A tap that hit no control is lost, as on a device; touches last one frame.</summary>
        internal static void end_frame()
        {
            s_shown = s_drawing;
            s_press = null;
            Input.end_frame();
        }
    }
}
