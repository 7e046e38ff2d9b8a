// Stand-in for Unity's Input: the host feeds the pointer, keys, touches and typed text before a
// frame; the scripts read them during it. The mouse position's origin is the bottom left.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None, Escape, Home, Menu, J, Backspace }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        private static bool button, buttonDown, buttonUp;
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        private static Touch? touch;
        internal static string typed = string.Empty;
        internal static Vector3 pressPosition;

        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButtonDown(int b) => b == 0 && buttonDown;
        public static bool GetMouseButtonUp(int b) => b == 0 && buttonUp;
        public static bool GetMouseButton(int b) => b == 0 && button;
        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static int touchCount => touch.HasValue ? 1 : 0;
        public static Touch GetTouch(int index) => touch.Value;

        // The host's side: what the next frame sees.
        public static void MoveMouse(float x, float y) => mousePosition = new Vector3(x, y, 0);
        public static void PressMouse() { button = buttonDown = true; pressPosition = mousePosition; }
        public static void ReleaseMouse() { button = false; buttonUp = true; }
        public static void PressKey(KeyCode k) { held.Add(k); down.Add(k); }
        public static void ReleaseKey(KeyCode k) => held.Remove(k);
        public static void SetTouch(float x, float y, TouchPhase phase) => touch = new Touch { position = new Vector2(x, y), phase = phase };
        public static void Type(string text) => typed += text;

        internal static void Reset()
        {
            button = buttonDown = buttonUp = false;
            held.Clear(); down.Clear(); touch = null; typed = string.Empty;
            mousePosition = Vector3.zero;
        }

        /// <summary>A press over a 3D collider sends OnMouseDown to its object.</summary>
        internal static void MouseEvents()
        {
            if (!buttonDown || Camera.main == null) return;
            Vector3 p = Camera.main.ScreenToWorldPoint(mousePosition);
            var hit = Physics.Colliders().Where(c => c.Contains(p)).OrderBy(c => c.transform.position.z).FirstOrDefault();
            if (hit != null) hit.gameObject.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Edges last one frame; a touch that ended is lifted.</summary>
        internal static void EndFrame()
        {
            buttonDown = buttonUp = false;
            down.Clear();
            typed = string.Empty;
            if (touch?.phase == TouchPhase.Ended) touch = null;
        }
    }
}
