// Stand-in for Unity's immediate-mode GUI (UnityEngine.GUI, GUILayout, GUILayoutOption,
// GUILayoutUtility, GUIStyle, GUIStyleState, GUISkin, GUIContent, RectOffset, Event, EventType,
// TextAnchor, FontStyle). Nothing is drawn: one OnGUI pass is one Repaint event; controls return
// their input value unless the host queued a click or typing for them, and every label, button and
// toggle text drawn is kept in a list (the screen) the host and tests read.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum EventType { Repaint }

    public class Event
    {
        /// <summary>Set while OnGUI runs (a Repaint event), null otherwise.</summary>
        public static Event current;
        public EventType type;
    }

    public enum TextAnchor { UpperLeft, MiddleLeft, MiddleCenter }

    public enum FontStyle { Normal, Bold }

    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(),
            focused = new GUIStyleState(), onNormal = new GUIStyleState(), onHover = new GUIStyleState(),
            onActive = new GUIStyleState(), onFocused = new GUIStyleState();
        public RectOffset border = new RectOffset(0, 0, 0, 0), overflow = new RectOffset(0, 0, 0, 0),
            padding = new RectOffset(0, 0, 0, 0), margin = new RectOffset(0, 0, 0, 0);
        public Vector2 contentOffset;
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool wordWrap;
        public float fixedWidth, fixedHeight;

        public static GUIStyle none { get { return new GUIStyle(); } }

        public GUIStyle() { }

        /// <summary>A deep copy: edits to the copy's states and offsets never reach the original.</summary>
        public GUIStyle(GUIStyle other)
        {
            normal = Copy(other.normal); hover = Copy(other.hover); active = Copy(other.active); focused = Copy(other.focused);
            onNormal = Copy(other.onNormal); onHover = Copy(other.onHover); onActive = Copy(other.onActive); onFocused = Copy(other.onFocused);
            border = Copy(other.border); overflow = Copy(other.overflow); padding = Copy(other.padding); margin = Copy(other.margin);
            contentOffset = other.contentOffset; fontSize = other.fontSize; fontStyle = other.fontStyle;
            alignment = other.alignment; wordWrap = other.wordWrap; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
        }

        static GUIStyleState Copy(GUIStyleState s) { return new GUIStyleState { background = s.background, textColor = s.textColor }; }
        static RectOffset Copy(RectOffset o) { return new RectOffset(o.left, o.right, o.top, o.bottom); }

        /// <summary>A rough size: 0.6 font sizes per character of the longest line, 1.2 per line, plus padding.</summary>
        public Vector2 CalcSize(GUIContent content)
        {
            float size = fontSize > 0 ? fontSize : 12f;
            string[] lines = (content.text ?? "").Split('\n');
            int longest = 0;
            foreach (string l in lines) if (l.Length > longest) longest = l.Length;
            return new Vector2(longest * size * 0.6f + padding.left + padding.right,
                lines.Length * size * 1.2f + padding.top + padding.bottom);
        }
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle(), button = new GUIStyle(), toggle = new GUIStyle(), textField = new GUIStyle(),
            window = new GUIStyle(), horizontalSlider = new GUIStyle(), horizontalSliderThumb = new GUIStyle(),
            scrollView = new GUIStyle(), verticalScrollbar = new GUIStyle();
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
        public static GUIContent none { get { return new GUIContent(""); } }
    }

    public class GUILayoutOption
    {
        internal readonly string kind;
        internal readonly float value;
        internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        /// <summary>Set while OnGUI runs, null otherwise.</summary>
        public static GUISkin skin;
        public static Color color = Color.white;
        public static int depth;

        /// <summary>The skin GUI.skin is set to during OnGUI.</summary>
        public static readonly GUISkin DefaultSkin = new GUISkin();

        /// <summary>Texts of the labels, buttons and toggles drawn so far in this frame.</summary>
        public static List<string> Drawn = new List<string>();
        /// <summary>Host/test: the texts drawn in the last finished frame - the screen.</summary>
        public static List<string> LastFrame = new List<string>();
        /// <summary>GUI.Label calls of this frame, with their rects.</summary>
        public static List<(Rect rect, string text)> Labels = new List<(Rect rect, string text)>();
        /// <summary>Host/test: the GUI.Label calls of the last finished frame.</summary>
        public static List<(Rect rect, string text)> LastLabels = new List<(Rect rect, string text)>();
        /// <summary>Host/test: id and rect of the last GUI.Window drawn in the last frame; -1 if none.</summary>
        public static int LastWindowId = -1;
        public static Rect LastWindowRect;

        static readonly List<string> clicks = new List<string>();
        static readonly List<(string label, string text)> typing = new List<(string label, string text)>();
        static string lastCaption;

        /// <summary>Host call: the next frame's first button with this text returns true, or toggle with it flips.
        /// Texts match ignoring leading and trailing spaces.</summary>
        public static void QueueClick(string text) { clicks.Add(text); }

        /// <summary>Host call: the next frame's first TextField drawn after a label, toggle or button with
        /// text <paramref name="label"/> returns <paramref name="text"/>.</summary>
        public static void QueueTyping(string label, string text) { typing.Add((label, text)); }

        internal static void BeginFrame()
        {
            Event.current = new Event { type = EventType.Repaint };
            skin = DefaultSkin;
            Drawn = new List<string>();
            Labels = new List<(Rect rect, string text)>();
            LastWindowId = -1;
            LastWindowRect = new Rect();
            lastCaption = null;
        }

        internal static void EndFrame()
        {
            LastFrame = Drawn;
            LastLabels = Labels;
            Drawn = new List<string>();
            Labels = new List<(Rect rect, string text)>();
            clicks.Clear();
            typing.Clear();
            Event.current = null;
            skin = null;
        }

        /// <summary>Records a drawn text; true (once) if a click is queued for it.</summary>
        internal static bool Show(string text)
        {
            Drawn.Add(text);
            lastCaption = text;
            for (int i = 0; i < clicks.Count; i++)
                if (Same(clicks[i], text)) { clicks.RemoveAt(i); return true; }
            return false;
        }

        /// <summary>The queued typing for a text field after the last caption, else the field's text.</summary>
        internal static string Field(string text, int maxLength)
        {
            for (int i = 0; i < typing.Count; i++)
                if (lastCaption != null && Same(typing[i].label, lastCaption))
                {
                    text = typing[i].text ?? "";
                    typing.RemoveAt(i);
                    if (maxLength >= 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
                    break;
                }
            return text;
        }

        static bool Same(string a, string b) { return (a ?? "").Trim() == (b ?? "").Trim(); }

        public static void DrawTexture(Rect position, Texture image) { }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Show(text);
            Labels.Add((position, text));
        }

        public static bool Button(Rect position, string text, GUIStyle style) { return Show(text); }

        /// <summary>Records the window, runs its function and returns the rect unchanged.</summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content, GUIStyle style)
        {
            LastWindowId = id;
            LastWindowRect = clientRect;
            func(id);
            return clientRect;
        }

        public static void DragWindow(Rect position) { }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption("MinWidth", minWidth); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption("ExpandWidth", expand ? 1f : 0f); }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Show(text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Show(text); }
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.Show(text) ? !value : value;
        }
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Field(text, -1); }
        public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.Field(text, maxLength);
        }
        public static float HorizontalSlider(float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb) { return value; }

        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void BeginVertical(GUIStyle style) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical,
            GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, GUIStyle background) { return scrollPosition; }
        public static void EndScrollView() { }
    }

    public static class GUILayoutUtility
    {
        public static Rect GetRect(float width, float height, params GUILayoutOption[] options) { return new Rect(0f, 0f, width, height); }
    }
}
