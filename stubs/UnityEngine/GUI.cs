// Stand-in for Unity's API: IMGUI (GUI, GUILayout, GUIStyle, GUISkin, GUIContent); nothing is drawn, the shown texts are recorded.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { MiddleLeft, MiddleCenter, MiddleRight }

    public static class GUI
    {
        // Hooks for the start: what this frame's OnGUI pass showed, and the button click it waits to hand out.
        internal static readonly List<string> StandInShown = new List<string>();
        internal static string StandInPendingClick;
        internal static bool StandInClicked;

        internal static void StandInFrameStart() { StandInShown.Clear(); }

        internal static void Show(string text)
        {
            if (!string.IsNullOrEmpty(text)) StandInShown.Add(text);
        }

        // A button shows its text without outer spaces, or its style's name when it has no text; it returns true once for the pending click.
        internal static bool Press(string text, GUIStyle style)
        {
            string key = string.IsNullOrEmpty(text) && style != null ? style.m_Name : text?.Trim();
            if (string.IsNullOrEmpty(key)) return false;
            StandInShown.Add("[" + key + "]");
            if (key != StandInPendingClick) return false;
            StandInPendingClick = null;
            StandInClicked = true;
            return true;
        }

        /// <summary>
        /// Stored only: nothing reads it here, whereas Unity applies this matrix to the drawing and
        /// input of every GUI control.
        /// </summary>
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static int depth { get; set; }

        /// <summary>
        /// Draws nothing and records nothing; Unity draws the texture in the given rectangle.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image) { }
        public static void Label(Rect position, string text, GUIStyle style) { Show(text); }
        public static void Label(Rect position, Texture image, GUIStyle style) { }
        public static bool Button(Rect position, string text, GUIStyle style) { return Press(text, style); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Press(content.text, style); }
    }

    public static class GUILayout
    {
        /// <summary>
        /// Layout groups do nothing here, so unmatched Begin and End calls pass silently, where
        /// Unity reports an error for them.
        /// </summary>
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void FlexibleSpace() { }
        public static void Space(float pixels) { }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Show(text); }
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUI.Show(content.text); }
        public static void Label(Texture image, params GUILayoutOption[] options) { }
        public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Show(text); }

        /// <summary>
        /// Returns the text it was given, so no edit ever comes back, unlike Unity, which returns
        /// the changed text after the user types.
        /// </summary>
        public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            GUI.Show(text);
            return text;
        }

        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Press(text, style); }
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Press(content.text, style); }
        public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return GUI.Press(null, style); }

        /// <summary>
        /// The size argument is dropped: these options hold nothing, and no layout reads them.
        /// </summary>
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }
        public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(); }
        public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(); }
        public static GUILayoutOption MaxHeight(float maxHeight) { return new GUILayoutOption(); }
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    public static class GUILayoutUtility
    {
        /// <summary>
        /// Always an empty rectangle here, while Unity gives the rectangle of the last control laid
        /// out.
        /// </summary>
        public static Rect GetLastRect() { return new Rect(); }
    }

    public sealed class GUIStyleState
    {
        public Texture2D background { get; set; }
    }

    public sealed class GUIStyle
    {
        static GUIStyle s_None;
        internal string m_Name = "";

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            m_Name = other.m_Name;
            normal = new GUIStyleState { background = other.normal.background };
            active = new GUIStyleState { background = other.active.background };
            margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
            padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
            alignment = other.alignment;
            contentOffset = other.contentOffset;
            fixedHeight = other.fixedHeight;
            font = other.font;
        }

        public static GUIStyle none { get { return s_None ?? (s_None = new GUIStyle()); } }

        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public RectOffset margin { get; set; } = new RectOffset();
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor alignment { get; set; }
        public Vector2 contentOffset { get; set; }
        public float fixedHeight { get; set; }
        public Font font { get; set; }
    }

    // A placeholder skin asset (Resources.Load names it): each style asked for is made once, named after the request.
    public sealed class GUISkin : Object
    {
        readonly Dictionary<string, GUIStyle> m_Styles = new Dictionary<string, GUIStyle>();

        /// <summary>
        /// Any name yields a style here; Unity warns when the skin has no style of that name and
        /// returns its error style.
        /// </summary>
        public GUIStyle GetStyle(string styleName)
        {
            if (!m_Styles.TryGetValue(styleName, out GUIStyle style)) m_Styles[styleName] = style = new GUIStyle { m_Name = styleName };
            return style;
        }
    }

    public class GUIContent
    {
        public GUIContent() { }

        public GUIContent(string text, Texture image)
        {
            this.text = text;
            this.image = image;
        }

        public static GUIContent none { get { return new GUIContent(); } }

        public string text { get; set; } = "";
        public Texture image { get; set; }
    }
}
