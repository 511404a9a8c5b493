// Stand-in for the game engine's immediate-mode GUI (UnityEngine.GUI), not the engine itself:
// nothing is painted; every control drawn in a frame is recorded in order, and a button reports a
// click when the host's pending click names it, by its text or its number among the frame's buttons.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>One recorded control: its kind, what it shows, and whether GUI.enabled was on.</summary>
    public class DrawnControl
    {
        public string kind;
        public string text;
        public bool enabled;
        public int button;
    }

    public static class GUI
    {
        private static List<DrawnControl> drawing = new List<DrawnControl>();
        private static string click;
        private static int buttons;
        private static GUISkin defaultSkin = new GUISkin();

        /// <summary>The controls of the last frame.</summary>
        public static List<DrawnControl> drawn { get; private set; } = new List<DrawnControl>();
        public static GUISkin skin { get; set; }
        public static int depth { get; set; }
        public static bool enabled { get; set; } = true;

        /// <summary>The host's click for the next frame's buttons: a button's text or number.</summary>
        public static void Click(string button) { click = button; }

        internal static void Reset() { click = null; drawn = new List<DrawnControl>(); defaultSkin = new GUISkin(); }
        internal static void Begin() { drawing = new List<DrawnControl>(); buttons = 0; skin = defaultSkin; enabled = true; }
        internal static void End() { drawn = drawing; click = null; }

        internal static bool Record(string kind, string text, GUIStyle style)
        {
            if (string.IsNullOrEmpty(text))
            {
                Texture2D background = style == null ? null : style.normal.background;
                text = (style == null ? string.Empty : style.name) + (background == null ? string.Empty : ":" + background.name);
            }
            var control = new DrawnControl { kind = kind, text = text, enabled = enabled };
            drawing.Add(control);
            if (kind != "Button") return false;
            control.button = ++buttons;
            bool named = click != null && (click == text || click == buttons.ToString());
            if (!named || !enabled) return false;
            click = null;
            return true;
        }

        private static GUISkin Skin() { return skin ?? defaultSkin; }

        public static void Box(Rect position, string text) { Record("Box", text, Skin().box); }
        public static void Box(Rect position, string text, GUIStyle style) { Record("Box", text, style); }
        public static void Label(Rect position, string text) { Record("Label", text, Skin().label); }
        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", text, style); }
        public static bool Button(Rect position, string text) { return Record("Button", text, Skin().button); }
        /// <summary>
        /// Always returns the text it was given, so typing never changes the field, unlike the
        /// engine, whose TextField returns the edited string.
        /// </summary>
        public static string TextField(Rect position, string text) { Record("TextField", text, null); return text; }

        internal static bool Button(string text, GUIStyle style) { return Record("Button", text, style ?? Skin().button); }
        internal static void Label(string text, GUIStyle style) { Record("Label", text, style ?? Skin().label); }
        internal static void Box(string text, GUIStyle style) { Record("Box", text, style ?? Skin().box); }
    }

    /// <summary>Layout calls only nest; the controls are recorded as GUI's are.</summary>
    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static void Space(float pixels) { }
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, string text) { }
        public static void BeginArea(Rect screenRect, string text, GUIStyle style) { }
        public static void EndArea() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style) { return scrollPosition; }
        public static void EndScrollView() { }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(text, null); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Button(text, style); }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(text, null); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(text, style); }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Box(text, style); }
    }

    public sealed class GUILayoutOption { }

    /// <summary>Leaves the current OnGUI at once; the engine catches it.</summary>
    public sealed class ExitGUIException : Exception { }

    public static class GUIUtility
    {
        public static void ExitGUI() { throw new ExitGUIException(); }
    }

    public enum EventType { Layout, Repaint }

    /// <summary>The GUI event being handled: the host runs OnGUI once a frame, as its repaint.</summary>
    public class Event
    {
        public static Event current { get; } = new Event();
        /// <summary>
        /// Always Repaint, unlike the engine, where Event.current also reports Layout and input
        /// events.
        /// </summary>
        public EventType type { get { return EventType.Repaint; } }
    }

    [Serializable]
    public class GUIStyleState
    {
        public Texture2D background;
    }

    [Serializable]
    public class GUIStyle
    {
        public string name = string.Empty;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();
        public GUIStyleState focused = new GUIStyleState();

        /// <summary>
        /// Makes a new style carrying only the name, unlike the engine, which looks the name up in
        /// the current skin.
        /// </summary>
        public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
    }

    public class GUISkin : Object
    {
        public GUIStyle button = new GUIStyle { name = "button" };
        public GUIStyle label = new GUIStyle { name = "label" };
        public GUIStyle box = new GUIStyle { name = "box" };
    }
}
