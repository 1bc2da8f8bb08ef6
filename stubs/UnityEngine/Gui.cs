// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUIContent, GUISkin): records each pass, takes host clicks and typing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class GUIContent
    {
        public string text, tooltip;
        public GUIContent(string text, string tooltip = "") { this.text = text; this.tooltip = tooltip; }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
        public int fontSize;
        public TextAnchor alignment;
        public FontStyle fontStyle;

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            normal.textColor = other.normal.textColor;
            hover.textColor = other.hover.textColor;
            active.textColor = other.active.textColor;
            fontSize = other.fontSize;
            alignment = other.alignment;
            fontStyle = other.fontStyle;
        }
    }

    public class GUISkin
    {
        /// <summary>
        /// Only these four styles exist in this stub; Unity's default skin holds many more, so any
        /// other name asked of GetStyle here reaches the warning.
        /// </summary>
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase)
        {
            ["Label"] = new GUIStyle(), ["Button"] = new GUIStyle(), ["Box"] = new GUIStyle(), ["TextField"] = new GUIStyle()
        };

        public GUIStyle GetStyle(string name)
        {
            if (styles.TryGetValue(name, out GUIStyle s))
                return s;
            Debug.LogWarning("Unable to find style '" + name + "' in skin");
            return new GUIStyle();
        }
    }

    public class GUILayoutOption
    {
        public readonly string kind;
        public readonly float value;
        internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin { get; set; } = new GUISkin();
        public static string tooltip { get; set; } = "";

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            StandIn.Add("Window", text);
            func(id);
            return clientRect;
        }

        // No pointer drags in the stand-in, so a window never moves.
        public static void DragWindow(Rect position) { }

        public static bool Button(Rect position, string text) => StandIn.Button(new GUIContent(text));

        public static void Label(Rect position, string text, GUIStyle style) => StandIn.Add("Label", text);

        // What the host reads and drives. A pass is every GUI call of one frame (Time.frameCount).
        public static class StandIn
        {
            public sealed class Entry
            {
                public readonly string Kind, Text;
                public Entry(string kind, string text) { Kind = kind; Text = text; }
                public override string ToString() => Kind + ": " + Text;
            }

            public static readonly List<Entry> Entries = new List<Entry>();
            static readonly Dictionary<string, int> seen = new Dictionary<string, int>();
            static int frame = -1, fields;
            static string clickText, typed;
            static int clickIndex, typeField;
            static bool clickArmed, typeArmed;

            public static void Click(string text, int index = 0)
            {
                clickText = text;
                clickIndex = index;
                clickArmed = false;
            }

            public static void Type(int field, string text)
            {
                typeField = field;
                typed = text;
                typeArmed = false;
            }

            public static int Frame => frame;

            public static void Clear() => Entries.Clear();

            static void Begin()
            {
                frame = Time.frameCount;
                Entries.Clear();
                seen.Clear();
                fields = 0;
                tooltip = "";
                // A click or typing that a whole pass did not take is dropped.
                if (clickArmed)
                    clickText = null;
                clickArmed = clickText != null;
                if (typeArmed)
                    typed = null;
                typeArmed = typed != null;
            }

            internal static void Add(string kind, string text)
            {
                if (frame != Time.frameCount)
                    Begin();
                Entries.Add(new Entry(kind, text ?? ""));
            }

            static bool Hit(string text)
            {
                seen.TryGetValue(text ?? "", out int n);
                seen[text ?? ""] = n + 1;
                if (clickText == null || text != clickText || n != clickIndex)
                    return false;
                clickText = null;
                return true;
            }

            /// <summary>
            /// Unlike Unity, where a button returns true when the pointer is released over it, here
            /// it is true only for the host's pending Click with the same text whose per-pass
            /// occurrence index matches. Hit uses the click up, and Begin drops a click that a
            /// whole pass left untaken.
            /// </summary>
            internal static bool Button(GUIContent content)
            {
                Add("Button", content.text);
                if (!Hit(content.text))
                    return false;
                // Unity sets GUI.tooltip from the control under the pointer; this stub sets it
                // only from a clicked button.
                tooltip = content.tooltip;
                return true;
            }

            /// <summary>
            /// Unity's TextField returns the user's edit. Here the field whose zero-based position
            /// in the pass equals Type's field takes the typed text once, and other fields return
            /// their input unchanged.
            /// </summary>
            internal static string TextField(string text)
            {
                if (frame != Time.frameCount)
                    Begin();
                if (typed != null && fields == typeField)
                {
                    text = typed;
                    typed = null;
                }
                fields++;
                Add("TextField", text);
                return text;
            }

            internal static int Toolbar(int selected, string[] texts)
            {
                if (frame != Time.frameCount)
                    Begin();
                for (int i = 0; i < texts.Length; i++)
                    if (Hit(texts[i]))
                        selected = i;
                var shown = new string[texts.Length];
                for (int i = 0; i < texts.Length; i++)
                    shown[i] = i == selected ? "[" + texts[i] + "]" : texts[i];
                Add("Toolbar", string.Join(" | ", shown));
                return selected;
            }
        }
    }

    public static class GUILayout
    {
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(string style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }

        public static GUILayoutOption Width(float width) => new GUILayoutOption("Width", width);
        public static GUILayoutOption Height(float height) => new GUILayoutOption("Height", height);

        public static void Label(string text, params GUILayoutOption[] options) => GUI.StandIn.Add("Label", text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.StandIn.Add("Label", text);

        public static bool Button(string text, params GUILayoutOption[] options) => GUI.StandIn.Button(new GUIContent(text));
        public static bool Button(GUIContent content, params GUILayoutOption[] options) => GUI.StandIn.Button(content);
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) => GUI.StandIn.Button(content);

        public static string TextField(string text, params GUILayoutOption[] options) => GUI.StandIn.TextField(text);

        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) => GUI.StandIn.Toolbar(selected, texts);
    }
}
