// Plain stand-in for UnityEngine (the Unity engine): keyboard, axes and joysticks. There is no
// device: the keys held in a frame, the axis values and the joystick names are set through the
// stand-in-only calls Hold, SetAxis and SetJoystickNames.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static string[] joysticks = new string[0];

        // Stand-in only: the keys held from the next frame on, in place of those held before.
        public static void Hold(params KeyCode[] keys)
        {
            held.Clear();
            held.UnionWith(keys);
        }

        // Stand-in only.
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        // Stand-in only.
        public static void SetJoystickNames(params string[] names) { joysticks = names; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        // True in the frame the key went down.
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static string[] GetJoystickNames() { return joysticks; }

        internal static void BeginFrame()
        {
            down.Clear();
            foreach (KeyCode key in held)
            {
                if (!heldLastFrame.Contains(key)) down.Add(key);
            }
        }

        internal static void EndFrame()
        {
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(held);
        }

        internal static void Reset()
        {
            held.Clear();
            heldLastFrame.Clear();
            down.Clear();
            axes.Clear();
            joysticks = new string[0];
        }
    }

    public enum KeyCode
    {
        None, Tab, Return, Escape, Space, Semicolon, Comma, Period, Backslash,
        Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift,
        JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
        JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
        Joystick1Button0, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4,
        Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9,
        Joystick2Button0, Joystick2Button1, Joystick2Button2, Joystick2Button3, Joystick2Button4,
        Joystick2Button5, Joystick2Button6, Joystick2Button7, Joystick2Button8, Joystick2Button9,
        Joystick3Button0, Joystick3Button1, Joystick3Button2, Joystick3Button3, Joystick3Button4,
        Joystick3Button5, Joystick3Button6, Joystick3Button7, Joystick3Button8, Joystick3Button9,
        Joystick4Button0, Joystick4Button1, Joystick4Button2, Joystick4Button3, Joystick4Button4,
        Joystick4Button5, Joystick4Button6, Joystick4Button7, Joystick4Button8, Joystick4Button9
    }
}
