// Stand-in for Unity's immediate-mode GUI: GUI, GUIStyle, GUISkin and GUIUtility. Each call is
// recorded for the text screen (TextScreen) in screen pixels; Button and TextField read the
// pointer through the inverse of GUI.matrix.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.white;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
        public int fontSize;
        public static GUIStyle none { get; } = new GUIStyle();
    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle();
    }

    /// <summary>One thing a frame's OnGUI drew.</summary>
    public sealed class GUIDraw
    {
        public string Kind, Texture, Text;
        public Rect Screen;
        public float Alpha, Rotation;
        public bool Enabled;
        public int Depth;
    }

    public static class GUI
    {
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static Color color = Color.white;
        public static bool enabled = true;
        public static int depth;
        public static GUISkin skin;

        internal static List<GUIDraw> current = new List<GUIDraw>();
        /// <summary>What the last complete frame drew.</summary>
        public static List<GUIDraw> LastFrame { get; private set; } = new List<GUIDraw>();
        private static Rect? focused;
        /// <summary>A click is used by the first control that takes it, as Unity's event is.</summary>
        private static bool clickUsed;

        internal static void Reset() { current = new List<GUIDraw>(); LastFrame = current; focused = null; }
        internal static void BeginFrame() { LastFrame = current = new List<GUIDraw>(); clickUsed = false; }

        /// <summary>Each script's OnGUI starts from the identity matrix, white, enabled.</summary>
        internal static void Run(MonoBehaviour mb, Action onGUI)
        {
            matrix = Matrix4x4.identity; color = Color.white; enabled = true; skin = null;
            onGUI();
        }

        private static Rect ToScreen(Rect r, out float rotation)
        {
            Vector3 a = matrix.MultiplyPoint(new Vector3(r.x, r.y, 0));
            float sx = new Vector2(matrix[0, 0], matrix[1, 0]).magnitude, sy = new Vector2(matrix[0, 1], matrix[1, 1]).magnitude;
            rotation = (float)Math.Round(Math.Atan2(matrix[1, 0], matrix[0, 0]) * Mathf.Rad2Deg, 2);
            return new Rect(a.x, a.y, r.width * sx, r.height * sy);
        }

        private static void Record(string kind, Rect r, Texture2D texture, string text)
        {
            var s = ToScreen(r, out float rot);
            current.Add(new GUIDraw { Kind = kind, Screen = s, Rotation = rot, Texture = texture?.name, Text = text, Alpha = color.a, Enabled = enabled, Depth = depth });
        }

        /// <summary>Whether a pointer position (bottom-left origin) falls in the rect under the current matrix.</summary>
        private static bool Hits(Rect r, Vector3 pointer)
        {
            Vector3 p = matrix.inverse.MultiplyPoint(new Vector3(pointer.x, UnityEngine.Screen.height - pointer.y, 0));
            return r.Contains(p);
        }

        private static bool Clicked(Rect r)
        {
            if (clickUsed || !enabled || !Input.GetMouseButtonUp(0) || !Hits(r, Input.mousePosition) || !Hits(r, Input.pressPosition)) return false;
            return clickUsed = true;
        }

        public static bool Button(Rect r, string text, GUIStyle style)
        {
            Record("Button", r, style?.normal.background, text);
            return Clicked(r);
        }

        public static bool Button(Rect r, Texture2D image, GUIStyle style)
        {
            Record("Button", r, image, null);
            return Clicked(r);
        }

        public static bool Button(Rect r, string text) => Button(r, text, null);

        public static void Label(Rect r, string text, GUIStyle style) => Record("Label", r, style?.normal.background, text);
        public static void Label(Rect r, string text) => Label(r, text, skin?.label);
        public static void DrawTexture(Rect r, Texture2D image) => Record("Texture", r, image, null);

        /// <summary>A click focuses the field; typed text goes to the focused one, up to maxLength; Backspace takes a letter off.</summary>
        public static string TextField(Rect r, string text, int maxLength, GUIStyle style)
        {
            var s = ToScreen(r, out _);
            if (Clicked(r)) focused = s;
            if (enabled && focused.Equals(s) && Input.GetKeyDown(KeyCode.Backspace) && text.Length > 0) text = text.Substring(0, text.Length - 1);
            if (enabled && focused.Equals(s) && Input.typed.Length > 0)
            {
                text += Input.typed;
                if (text.Length > maxLength) text = text.Substring(0, maxLength);
            }
            Record("TextField", r, style?.normal.background, text);
            return text;
        }
    }

    public static class GUIUtility
    {
        /// <summary>Rotates GUI.matrix about a point given in screen pixels.</summary>
        public static void RotateAroundPivot(float angle, Vector2 pivot)
        {
            GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.identity, Vector3.one) * Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 0, angle), Vector3.one)
                * Matrix4x4.TRS(-(Vector3)pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
    }
}
