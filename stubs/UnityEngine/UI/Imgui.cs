// Stand-in for Unity's immediate-mode GUI: each label, button, toggle and window drawn in a frame becomes a line of the screen printout.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
{
    /// <summary>
    /// Nothing is laid out or drawn: each control adds a text line, and a button or toggle answers
    /// clicked only through a pending `gui LABEL` command, where Unity answers to the mouse.
    /// </summary>
    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public int fontSize;
        public float fixedWidth;
        public float fixedHeight;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
        public GUIStyle button = new GUIStyle();
        public GUIStyle toggle = new GUIStyle();
        public GUIStyle verticalScrollbar = new GUIStyle();
        public GUIStyle verticalScrollbarThumb = new GUIStyle();
        public GUIStyle horizontalScrollbar = new GUIStyle();
        public GUIStyle horizontalScrollbarThumb = new GUIStyle();
    }

    public class GUIContent
    {
        public string text;

        /// <summary>
        /// The tooltip is dropped; Unity's GUIContent keeps it.
        /// </summary>
        public GUIContent(string text, string tooltip)
        {
            this.text = text;
        }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin = new GUISkin();
    }

    public static class GUILayout
    {
        // This frame's lines (the last frame's between frames) and the labels of pending `gui LABEL` clicks.
        internal static readonly List<string> Lines = new List<string>();
        internal static readonly List<string> Pending = new List<string>();
        internal static readonly List<string> Clickable = new List<string>();
        private static int s_Depth;

        internal static void Begin()
        {
            Lines.Clear();
            Clickable.Clear();
            s_Depth = 0;
        }

        private static void Add(string kind, string text)
        {
            text = (text ?? "").TrimEnd().Replace("\n", " | ");
            Lines.Add(new string(' ', s_Depth * 2) + "gui " + kind + ": " + text);
        }

        // A pending click on this label is used up and answers true once.
        private static bool Clicked(string label)
        {
            return Pending.Remove(label ?? "");
        }

        public static void Label(string text)
        {
            Add("label", text);
        }

        public static void Label(string text, GUIStyle style)
        {
            Add("label", text);
        }

        public static bool Button(string text)
        {
            Add("button", text);
            Clickable.Add(text);
            return Clicked(text);
        }

        public static bool Button(GUIContent content)
        {
            return Button(content.text);
        }

        public static bool Toggle(bool value, GUIContent content)
        {
            if (Clicked(content.text))
            {
                value = !value;
            }
            Add("toggle", content.text + (value ? " on" : " off"));
            Clickable.Add(content.text);
            return value;
        }

        /// <summary>
        /// Runs func at once and returns rect unchanged; Unity may move or resize the window.
        /// </summary>
        public static Rect Window(int id, Rect rect, GUI.WindowFunction func, string title)
        {
            Add("window", title);
            s_Depth++;
            try
            {
                func(id);
            }
            finally
            {
                s_Depth--;
            }
            return rect;
        }

        public static void BeginVertical()
        {
        }

        public static void EndVertical()
        {
        }

        public static void BeginHorizontal()
        {
        }

        public static void EndHorizontal()
        {
        }

        /// <summary>
        /// Returns the position as given; Unity's returns the scrolled one.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }
    }
}
