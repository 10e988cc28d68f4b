// Stand-in for the engine's input, screen and camera: input is set by a host (keys, mouse, touches, scroll),
// and an orthographic Camera maps screen points to the world.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Members here are numbered from 0 in the order listed, not with Unity's values (there
    /// Backspace is 8 and A is 97), so casts between KeyCode and int differ.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0, Mouse1, Mouse2
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Touch(int fingerId, TouchPhase phase, Vector2 position)
        {
            this.fingerId = fingerId;
            this.phase = phase;
            this.position = position;
        }

        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly bool[] buttons = new bool[3];
        static readonly HashSet<int> buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>();
        static Vector3 pointer;
        static Vector2 scroll;
        static Touch[] current = new Touch[0];

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static bool GetMouseButton(int button) => button >= 0 && button < buttons.Length && buttons[button];

        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);

        public static bool GetMouseButtonUp(int button) => buttonsUp.Contains(button);

        public static Vector3 mousePosition => pointer;

        public static Vector2 mouseScrollDelta => scroll;

        public static Touch GetTouch(int index) => current[index];

        public static Touch[] touches => (Touch[])current.Clone();

        // Host-facing: what the player does. Down/up events and the scroll last until the end of the next frame.
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        public static void SetMouseButton(int button, bool down)
        {
            if (buttons[button] == down) return;
            buttons[button] = down;
            (down ? buttonsDown : buttonsUp).Add(button);
        }

        public static void SetMousePosition(Vector3 position) => pointer = position;

        public static void SetScrollDelta(Vector2 delta) => scroll = delta;

        // The touches stay until changed; after a frame, Began and Moved become Stationary and ended ones go.
        public static void SetTouches(params Touch[] touches) => current = (Touch[])touches.Clone();

        internal static void EndFrame()
        {
            keysDown.Clear();
            buttonsDown.Clear();
            buttonsUp.Clear();
            scroll = Vector2.zero;
            current = current.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                .Select(t => new Touch(t.fingerId, TouchPhase.Stationary, t.position)).ToArray();
        }

        internal static void Reset()
        {
            EndFrame();
            for (int i = 0; i < buttons.Length; i++) buttons[i] = false;
            pointer = Vector3.zero;
            current = new Touch[0];
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is a fixed 1920 by 1080, where Unity reports the real window size. Height is
        /// also internal here but public in Unity.
        /// </summary>
        public static int width => 1920;

        internal static int height => 1080;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        float? fixedAspect;

        public float aspect
        {
            get { return fixedAspect ?? (float)Screen.width / Screen.height; }
            set { fixedAspect = value; }
        }

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
            => Engine.FindAll(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(
                c.x + (position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                c.y + (position.y / Screen.height - 0.5f) * 2f * orthographicSize,
                c.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(
                (position.x - c.x) / (2f * orthographicSize * aspect) + 0.5f,
                (position.y - c.y) / (2f * orthographicSize) + 0.5f,
                position.z - c.z);
        }
    }
}
