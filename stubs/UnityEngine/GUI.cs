// Stand-in for the Unity engine: the immediate-mode debug GUI. Nothing is drawn: each frame's OnGUI pass records the
// text of its controls by the object that drew them, and a control pressed by its text answers on the next pass.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public GUIStyleState()
        {
            textColor = Color.black;
        }

        public Color textColor { get; set; }
    }

    public class GUIContent
    {
        public GUIContent()
        {
            text = string.Empty;
        }

        public GUIContent(string text)
        {
            this.text = text ?? string.Empty;
        }

        public string text { get; set; }
    }

    public class GUIStyle
    {
        /// <summary>The size used when fontSize is 0.</summary>
        private const int DefaultFontSize = 13;

        public GUIStyle()
        {
            normal = new GUIStyleState();
        }

        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public GUIStyleState normal { get; set; }

        /// <summary>Size of the text in pixels, counting every character at 0.6 of the font size and each line at 1.2.</summary>
        public Vector2 CalcSize(GUIContent content)
        {
            int size = fontSize > 0 ? fontSize : DefaultFontSize;
            string[] lines = (content != null ? content.text : string.Empty).Split('\n');
            int longest = 0;
            foreach (string line in lines)
            {
                if (line.Length > longest)
                {
                    longest = line.Length;
                }
            }
            return new Vector2(Mathf.Ceil(longest * size * 0.6f), Mathf.Ceil(lines.Length * size * 1.2f));
        }
    }

    /// <summary>A width or height asked of a layout call.</summary>
    public sealed class GUILayoutOption
    {
        internal GUILayoutOption(string kind, float value)
        {
            Kind = kind;
            Value = value;
        }

        internal string Kind { get; private set; }
        internal float Value { get; private set; }
    }

    public static class GUI
    {
        /// <summary>What the last OnGUI pass drew: each object's control texts.</summary>
        internal static Dictionary<GameObject, List<string>> Drawn = new Dictionary<GameObject, List<string>>();
        static Dictionary<GameObject, List<string>> drawing = new Dictionary<GameObject, List<string>>();
        /// <summary>The object whose OnGUI runs now.</summary>
        internal static GameObject Owner;
        /// <summary>The text of the control to press on the next pass.</summary>
        internal static string Pressed;

        internal static void EndPass()
        {
            Drawn = drawing;
            drawing = new Dictionary<GameObject, List<string>>();
            Pressed = null;
        }

        /// <summary>Records a control's text; true when it is the one pressed.</summary>
        internal static bool Draw(string text)
        {
            List<string> texts;
            if (!drawing.TryGetValue(Owner, out texts))
            {
                drawing[Owner] = texts = new List<string>();
            }
            texts.Add(text ?? string.Empty);
            return Pressed != null && Pressed == text;
        }

        public static void Box(Rect position, string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                Draw(text);
            }
        }

        public static void Label(Rect position, string text)
        {
            Draw(text);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Draw(text);
        }

        /// <summary>Pressed, the value turns over.</summary>
        public static bool Toggle(Rect position, bool value, string text)
        {
            return Draw(text) ? !value : value;
        }
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return GUI.Draw(text);
        }

        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption("Width", width);
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption("Height", height);
        }
    }

    /// <summary>Editor scene-view drawing: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }

        public static void DrawIcon(Vector3 center, string name)
        {
        }
    }
}
