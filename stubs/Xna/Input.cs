// Stands in for Microsoft XNA Framework 3.1 (Microsoft.Xna.Framework.Input). There is no device:
// GetState returns the state the host last set for a pad or the keyboard, and SetVibration keeps
// the motor values.
using System;

namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState
    {
        Released,
        Pressed
    }

    /// <summary>
    /// Only these flags exist here, with the values XNA gives them. XNA's enum also has others,
    /// such as BigButton, LeftTrigger and the thumbstick directions.
    /// </summary>
    [Flags]
    public enum Buttons
    {
        DPadUp = 1,
        DPadDown = 2,
        DPadLeft = 4,
        DPadRight = 8,
        Start = 16,
        Back = 32,
        LeftStick = 64,
        RightStick = 128,
        LeftShoulder = 256,
        RightShoulder = 512,
        A = 4096,
        B = 8192,
        X = 16384,
        Y = 32768
    }

    public enum Keys
    {
        LeftControl = 162,
        RightControl = 163
    }

    public struct GamePadButtons
    {
        internal Buttons Held;

        private ButtonState Get(Buttons button)
        {
            return StateOf(Held, button);
        }

        internal static ButtonState StateOf(Buttons held, Buttons button)
        {
            return (held & button) != 0 ? ButtonState.Pressed : ButtonState.Released;
        }

        public ButtonState A { get { return Get(Buttons.A); } }
        public ButtonState B { get { return Get(Buttons.B); } }
        public ButtonState X { get { return Get(Buttons.X); } }
        public ButtonState Y { get { return Get(Buttons.Y); } }
        public ButtonState Start { get { return Get(Buttons.Start); } }
        public ButtonState Back { get { return Get(Buttons.Back); } }
        public ButtonState LeftStick { get { return Get(Buttons.LeftStick); } }
        public ButtonState RightStick { get { return Get(Buttons.RightStick); } }
        public ButtonState LeftShoulder { get { return Get(Buttons.LeftShoulder); } }
        public ButtonState RightShoulder { get { return Get(Buttons.RightShoulder); } }
    }

    public struct GamePadDPad
    {
        internal Buttons Held;

        public ButtonState Up { get { return GamePadButtons.StateOf(Held, Buttons.DPadUp); } }
        public ButtonState Down { get { return GamePadButtons.StateOf(Held, Buttons.DPadDown); } }
        public ButtonState Left { get { return GamePadButtons.StateOf(Held, Buttons.DPadLeft); } }
        public ButtonState Right { get { return GamePadButtons.StateOf(Held, Buttons.DPadRight); } }
    }

    public struct GamePadTriggers
    {
        public float Left;
        public float Right;
    }

    public struct GamePadThumbSticks
    {
        public Vector2 Left;
        public Vector2 Right;
    }

    /// <summary>
    /// A state built with the constructor is a connected pad; the default state is not connected
    /// and has nothing pressed.
    /// </summary>
    public struct GamePadState
    {
        public GamePadButtons Buttons;
        public GamePadDPad DPad;
        public GamePadTriggers Triggers;
        public GamePadThumbSticks ThumbSticks;
        public bool IsConnected;

        public GamePadState(Vector2 leftThumbStick, Vector2 rightThumbStick, float leftTrigger, float rightTrigger, params Buttons[] buttons)
        {
            Buttons Held = 0;
            foreach (Buttons Button in buttons)
                Held |= Button;
            Buttons = new GamePadButtons { Held = Held };
            DPad = new GamePadDPad { Held = Held };
            Triggers = new GamePadTriggers { Left = leftTrigger, Right = rightTrigger };
            ThumbSticks = new GamePadThumbSticks { Left = leftThumbStick, Right = rightThumbStick };
            IsConnected = true;
        }
    }

    public static class GamePad
    {
        private static GamePadState[] States = new GamePadState[4];
        internal static Vector2[] Vibration = new Vector2[4];

        /// <summary>
        /// No dead zone is applied, so stick values come back exactly as they were set. XNA's
        /// GetState(PlayerIndex) applies its independent-axes dead zone.
        /// </summary>
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return States[(int)playerIndex];
        }

        /// <summary>
        /// Not in XNA: the host sets what the pad reports from now on.
        /// </summary>
        public static void SetState(PlayerIndex playerIndex, GamePadState state)
        {
            States[(int)playerIndex] = state;
        }

        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            Vibration[(int)playerIndex] = new Vector2(leftMotor, rightMotor);
            return States[(int)playerIndex].IsConnected;
        }
    }

    public struct KeyboardState
    {
        private Keys[] Down;

        public KeyboardState(params Keys[] keys)
        {
            Down = keys;
        }

        public bool IsKeyDown(Keys key)
        {
            return Down != null && Array.IndexOf(Down, key) >= 0;
        }

        public bool IsKeyUp(Keys key)
        {
            return !IsKeyDown(key);
        }
    }

    public static class Keyboard
    {
        private static KeyboardState State;

        public static KeyboardState GetState()
        {
            return State;
        }

        /// <summary>
        /// Not in XNA: the host sets what the keyboard reports from now on.
        /// </summary>
        public static void SetState(KeyboardState state)
        {
            State = state;
        }
    }
}
