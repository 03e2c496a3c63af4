// Plain stand-in for XInputDotNetPure (gamepads through XInput). There is no device: a pad's state
// is set through the stand-in-only call SetState, disconnected by default, and the motor values
// sent with SetVibration are kept for GetVibration.
using System.Collections.Generic;

namespace XInputDotNetPure
{
    public enum PlayerIndex { One, Two, Three, Four }

    public enum ButtonState { Released, Pressed }

    public struct GamePadButtons
    {
        public ButtonState A, B, X, Y, Start, Back, LeftShoulder, RightShoulder, LeftStick, RightStick;
    }

    public struct GamePadDPad
    {
        public ButtonState Up, Down, Left, Right;
    }

    public struct StickValue
    {
        public float X, Y;
    }

    public struct GamePadThumbSticks
    {
        public StickValue Left, Right;
    }

    public struct GamePadTriggers
    {
        public float Left, Right;
    }

    public struct GamePadState
    {
        public bool IsConnected;
        public GamePadButtons Buttons;
        public GamePadDPad DPad;
        public GamePadThumbSticks ThumbSticks;
        public GamePadTriggers Triggers;
    }

    public static class GamePad
    {
        static readonly Dictionary<PlayerIndex, GamePadState> states = new Dictionary<PlayerIndex, GamePadState>();
        static readonly Dictionary<PlayerIndex, float[]> vibration = new Dictionary<PlayerIndex, float[]>();

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            GamePadState state;
            return states.TryGetValue(playerIndex, out state) ? state : new GamePadState();
        }

        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            vibration[playerIndex] = new[] { leftMotor, rightMotor };
        }

        // Stand-in only.
        public static void SetState(PlayerIndex playerIndex, GamePadState state) { states[playerIndex] = state; }

        // Stand-in only: the left and right motor values last sent.
        public static float[] GetVibration(PlayerIndex playerIndex)
        {
            float[] motors;
            return vibration.TryGetValue(playerIndex, out motors) ? motors : new float[2];
        }

        // Stand-in only: every pad disconnected and still.
        public static void Reset()
        {
            states.Clear();
            vibration.Clear();
        }
    }
}
